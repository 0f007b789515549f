/// <summary>
/// Animation kinds; TopToBottom is the only value.
/// </summary>
public enum AnimationType
{
    TopToBottom
}
