public enum AnimationType
{
    TopToBottom,
    BottomToTop,
    LeftToRight,
    RightToLeft
}
