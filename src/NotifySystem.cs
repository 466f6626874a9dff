using UnityEngine;

/// <summary>
/// The notification icon on the HUD; tapping it opens what it announces.
/// </summary>
public class NotifySystem : MonoBehaviour
{
    public static NotifySystem instance;

    public enum NotifyType
    {
        RewardedAd
    }

    public GameObject notificationIcon;

    private void Awake()
    {
        instance = this;
    }

    public void ShowNotification(NotifyType type)
    {
        notificationIcon.SetActive(true);
    }

    /// <summary>
    /// The icon's button: hides the icon and opens the Tesla panel.
    /// </summary>
    public void NotificationClick()
    {
        notificationIcon.SetActive(false);
        RewardedAdsController.Instance.TeslaPanelShow();
    }
}
