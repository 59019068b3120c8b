/*
 * Schedules Android local notifications through a singleton that persists across scenes. The first
 * instance calls the plugin's cancelAll and clearAll, then maps each notification type to a fixed
 * id. Later instances destroy their own object. CreateNotification builds a notification from the
 * type's id, the product name as title, a localized body and ticker, and fixed icon names, then
 * schedules it to fire after the given delay.
 */
using System;
using System.Collections.Generic;
using Velnotia.Notifications;
using I2.Loc;
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    public static LocalNotificationManager Instance;

    private const string NOTI_FULL_ENERGY = "full_energy";
    private const string SMALL_ICON = "ic_plane";
    private const string LARGE_ICON = "ic_launcher";
    Dictionary<string, int> notiIDs;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            OnCreated();
        }
        else if (Instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    void OnCreated()
    {
        Clear();
        notiIDs = new Dictionary<string, int>();
        // Each type has a fixed id, so every FullEnergy notification is scheduled with id 1.
        notiIDs[NOTI_FULL_ENERGY] = 1;
    }

    public void Clear()
    {
        AndroidNotifications.cancelAll();
        AndroidNotifications.clearAll();
    }

    public void CreateNotification(NotiType type, TimeSpan delay)
    {
        NotificationBuilder builder = new NotificationBuilder(GetNotiId(type), GetNotiTitle(type), GetNotiBody(type));
        builder.setDelay(delay);
        builder.setAutoCancel(true);
        builder.setTicker(GetNotiTicker(type));
        builder.setSmallIcon(SMALL_ICON);
        builder.setLargeIcon(LARGE_ICON);
        AndroidNotifications.scheduleNotification(builder.build());
    }


    int GetNotiId(NotiType type)
    {
        switch (type)
        {
            case NotiType.FullEnergy:
                return notiIDs[NOTI_FULL_ENERGY];
            default: break;
        }
        // Types without a case get -1 here, and their body and ticker fall back to empty strings
        // in the same way.
        return -1;
    }

    string GetNotiTitle(NotiType type)
    {
        // The title is the same for every type.
        return Application.productName;
    }

    string GetNotiBody(NotiType type)
    {
        switch (type)
        {
            case NotiType.FullEnergy:
                return ScriptLocalization.noti_full_energy;
            default: break;
        }
        return string.Empty;
    }

    string GetNotiTicker(NotiType type)
    {
        switch (type)
        {
            case NotiType.FullEnergy:
                return ScriptLocalization.noti_full_energy;
            default: break;
        }
        return string.Empty;
    }
}
