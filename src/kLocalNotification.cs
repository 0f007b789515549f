/// <summary>
/// Holds two icon name strings for local notifications.
/// </summary>
public class kLocalNotification
{
    public const string SmallIconName = "ic_stat_sheep";
    public const string LargeIconName = "ic_launcher";
}
