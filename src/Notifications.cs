/*
 * Schedules local reminders through EasyMobile when the app goes to the background, and clears
 * them when it comes back. Pausing calls RequestNotifications, which builds a localized title and
 * queues two fixed reminders. It also queues reminders that the axe and the dynamite are ready,
 * when their timers still have more than a minute to run. Start-up and resuming cancel pending
 * notifications and clear delivered ones, so reminders from an earlier pause do not pile up. Awake
 * sets a static Instance so other code can request the reminders directly.
 */
using EasyMobile;
using UnityEngine;

public class Notifications : MonoBehaviour
{
    public static Notifications Instance;

    private void Awake()
    {
        // Each new instance overwrites the reference, so the one that woke last is used.
        Instance = this;
    }

    //===========================================================================================================================
    private void Start()
    {
        // Clears reminders left from the previous session, because the app is now in the
        // foreground.
        CancelNotifications();
    }
    //===========================================================================================================================
    private void OnApplicationPause(bool pauseStatus)
    {
        // True means the app is going to the background, so reminders are queued; false means it
        // is returning, so they are removed.
        if (pauseStatus)
            RequestNotifications();
        else
            CancelNotifications();
    }
    //===========================================================================================================================
    public void RequestNotifications()
    {
        string title = StatsManager.languageManager.GetTextValue("STRING_OTHERS_TITLE");
        // Falls back to a fixed title when the localized lookup returns null or an empty string.
        if (string.IsNullOrEmpty(title))
            title = "Reactor";

        // Both reminders use the same text key, one 23 hours and one 71 hours after the pause.
        SheduleNotification(title, StatsManager.languageManager.GetTextValue("NOTIFICATIONS_1"), System.TimeSpan.FromHours(23));
        SheduleNotification(title, StatsManager.languageManager.GetTextValue("NOTIFICATIONS_1"), System.TimeSpan.FromHours(71));
        // The timer is read as seconds and only scheduled when more than 60 remain. For example,
        // an axeTimer of 300 gives a reminder five minutes after the pause, while 45 gives none.
        if (RemoveObstaclesWindow.Instance.axeTimer > 60)
        {
            string message = StatsManager.languageManager.GetTextValue("OBSTACLES_REMOVE_TREES") + ". " + StatsManager.languageManager.GetTextValue("OBSTACLES_AXE_READY") + "!";
            SheduleNotification(title, message, System.TimeSpan.FromSeconds(RemoveObstaclesWindow.Instance.axeTimer));
        }
        if (RemoveObstaclesWindow.Instance.dynamiteTimer > 60)
        {
            string message = StatsManager.languageManager.GetTextValue("OBSTACLES_REMOVE_MOUNTAINS") + ". " + StatsManager.languageManager.GetTextValue("OBSTACLES_TNT_READY") + "!";
            SheduleNotification(title, message, System.TimeSpan.FromSeconds(RemoveObstaclesWindow.Instance.dynamiteTimer));
        }
    }
    //===========================================================================================================================
    private void SheduleNotification(string title, string body, System.TimeSpan timeSpan)
    {
        var notification = new NotificationContent();
        notification.title = title;
        notification.body = body;
        // The time span is a delay counted from the moment of scheduling.
        EasyMobile.Notifications.ScheduleLocalNotification(timeSpan, notification);
    }
    //===========================================================================================================================
    private void CancelNotifications()
    {
        // Removes both the reminders not yet shown and those already delivered to the notification
        // tray.
        EasyMobile.Notifications.CancelAllPendingLocalNotifications();
        EasyMobile.Notifications.ClearAllDeliveredNotifications();
    }
    //===========================================================================================================================
}
