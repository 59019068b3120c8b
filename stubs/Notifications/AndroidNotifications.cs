// Stand-in for the Android local-notifications plugin (namespace Velnotia.Notifications): scheduled notifications kept in a list and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Velnotia.Notifications
{
    public class Notification
    {
        public int id;
        public string title;
        public string body;
        public TimeSpan delay;
        public bool autoCancel;
        public string ticker;
        public string smallIcon;
        public string largeIcon;

        public override string ToString()
        {
            return "#" + id + " \"" + title + "\": " + body + " in " + delay;
        }
    }

    public class NotificationBuilder
    {
        readonly Notification notification = new Notification();

        public NotificationBuilder(int id, string title, string body)
        {
            notification.id = id;
            notification.title = title;
            notification.body = body;
        }

        public NotificationBuilder setDelay(TimeSpan delay) { notification.delay = delay; return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { notification.autoCancel = autoCancel; return this; }
        public NotificationBuilder setTicker(string ticker) { notification.ticker = ticker; return this; }
        public NotificationBuilder setSmallIcon(string icon) { notification.smallIcon = icon; return this; }
        public NotificationBuilder setLargeIcon(string icon) { notification.largeIcon = icon; return this; }

        public Notification build()
        {
            return notification;
        }
    }

    public static class AndroidNotifications
    {
        // Scheduled (and not cancelled or cleared) notifications, in order; tests read it.
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void scheduleNotification(Notification notification)
        {
            // A notification with the same id replaces the earlier one, as on Android.
            Scheduled.RemoveAll(n => n.id == notification.id);
            Scheduled.Add(notification);
            Debug.Log("[Notifications] scheduled " + notification);
        }

        public static void cancelAll()
        {
            Scheduled.Clear();
            Debug.Log("[Notifications] cancelled all");
        }

        public static void clearAll()
        {
            Scheduled.Clear();
            Debug.Log("[Notifications] cleared all");
        }
    }

    [Serializable]
    public class NotificationInstance
    {
        public string name;
        public int id;
        public string title;
        public string body;
        public long delayMs;

        public void Print()
        {
            Debug.Log("[Notifications] instance " + name + " #" + id + " \"" + title + "\": " + body + " in " + delayMs + " ms");
        }
    }
}
