// Stand-in for Area730 Android local notifications (Area730.Notifications): nothing reaches a
// device. scheduleNotification records the notification in AndroidNotifications.Scheduled and logs
// "Notification scheduled: <id> <title>: <message> (in <seconds> s)"; cancelAll/clearAll empty the
// list (an engine reset does too).
using System.Collections.Generic;

namespace Area730.Notifications
{
    public class Notification
    {
        public int Id;
        public string Title;
        public string Message;
        /// <summary>Delay from scheduling, in milliseconds (as given to setDelay).</summary>
        public long Delay;
    }

    public class NotificationBuilder
    {
        private readonly Notification _notification;

        public NotificationBuilder(int id, string title, string body)
        {
            _notification = new Notification { Id = id, Title = title, Message = body };
        }

        public NotificationBuilder setTicker(string ticker) { return this; }
        public NotificationBuilder setDefaults(int defaults) { return this; }
        public NotificationBuilder setAlertOnlyOnce(bool alertOnlyOnce) { return this; }
        public NotificationBuilder setRepeating(bool repeating) { return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { return this; }
        public NotificationBuilder setColor(string color) { return this; }
        public NotificationBuilder setSmallIcon(string smallIcon) { return this; }
        public NotificationBuilder setLargeIcon(string largeIcon) { return this; }

        public NotificationBuilder setDelay(long delayMilliseconds)
        {
            _notification.Delay = delayMilliseconds;
            return this;
        }

        public Notification build()
        {
            return _notification;
        }
    }

    public static class AndroidNotifications
    {
        /// <summary>The notifications scheduled and not yet cancelled.</summary>
        public static readonly List<Notification> Scheduled = new List<Notification>();

        static AndroidNotifications()
        {
            Standin.Hooks.Resetting += () => Scheduled.Clear();
        }

        public static void scheduleNotification(Notification notification)
        {
            Scheduled.Add(notification);
            UnityEngine.Debug.Log("Notification scheduled: " + notification.Id + " " + notification.Title + ": " + notification.Message
                + " (in " + notification.Delay / 1000 + " s)");
        }

        public static void cancelAll()
        {
            Scheduled.Clear();
            UnityEngine.Debug.Log("Notifications cancelled");
        }

        public static void clearAll()
        {
            Scheduled.Clear();
            UnityEngine.Debug.Log("Notifications cleared");
        }
    }
}
