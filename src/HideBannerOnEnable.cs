/*
 * Hides the ad banner while this object is enabled and brings it back on disable unless a GUI
 * panel is open; both handlers skip the first ten frames and a missing ad singleton.
 */
using UnityEngine;

public class HideBannerOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        if (Time.frameCount < 10) return;
        if (FyberAds.Instance == null) return;
        FyberAds.Instance.HideBanner();
    }

    private void OnDisable()
    {
        if (Time.frameCount < 10) return;
        if (FyberAds.Instance == null) return;
        if (Reactor.GUI.Instance != null)
        {
            if (Reactor.GUI.Instance.SomePanelOpen)
                return;
            else
                FyberAds.Instance.ShowBanner();
        }
    }
}
