/*
 * Keeps one persistent ad manager that starts the Fyber SDK, fetches rewarded videos and banners
 * on repeating timers, and shows them on request. Two coroutines started in Awake issue the
 * requests, and the SDK answers through the callback interfaces, which store or clear the held ad
 * for each format. A rewarded video pauses game time while it plays and runs the caller's action
 * only on a completed view. Banners are started once, then only shown or hidden, gated by the
 * banner setting, open panels and the tutorial.
 */
using System.Collections;
using UnityEngine;
using FyberPlugin;

public class FyberAds : MonoBehaviour, RequestCallback, AdCallback, Callback {
    public static FyberAds Instance;
    private const string AppId = "YOUR_FYBER_APP_ID";
    private const string SecurityToken = "YOUR_FYBER_SECURITY_TOKEN";

    private Ad _rewardedVideoAd;
    /// <summary>
    /// Real time of the last rewarded request; the requester coroutine re-requests once it is more
    /// than 300 seconds old.
    /// </summary>
    private float _lastRewardedRequest;

    private float _lastBannerRequest;
    private BannerAd _bannerAd;
    /// <summary>
    /// _bannerActive tracks current visibility so Show and Hide are not repeated; _bannerStarted
    /// records whether Start has already been called on the banner.
    /// </summary>
    private bool _bannerActive;
    private bool _bannerStarted;

    private System.Action _rewardedResultCallback;

    bool _showBanner = true;

	void Update () 
    {
        // Game data and the stats manager may not be there yet in early frames.
        if (GameData.data == null || StatsManager.Instance == null)
            return;

        _showBanner = GameData.data.bannerShow;
        // Banner bonus is 0 while banners are shown and 1 when they are turned off.
        StatsManager.Instance.bannerBonus = _showBanner ? 0 : 1;
    }


   #region UNITY_STUFF
    void Awake() {
        // A second instance destroys itself, so only the first, kept across scene loads, receives
        // SDK callbacks.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // On first run only, stores a consent flag and reports GDPR consent as given; later runs
        // skip this.
        if (!PlayerPrefs.HasKey("consent"))
        {
            PlayerPrefs.SetInt("consent", 1);
            User.SetGdprConsent(true);
        }

        Fyber.With(AppId).WithSecurityToken(SecurityToken).Start();

        StartCoroutine(RewardedRequesterCoroutine());
        StartCoroutine(BannerRequesterCoroutine());
    }
	#endregion


    #region REWARDED
    private void RequestRewardedVideo() 
    {
        Debug.Log("Request rewarded video");

        RewardedVideoRequester.Create().WithCallback(this).NotifyUserOnCompletion(false).Request();

        _lastRewardedRequest = Time.realtimeSinceStartup;
    }

    public bool IsRewardedReady()
    {
        return _rewardedVideoAd != null;
    }

    public void ShowRewardedVideo(System.Action callback) 
    {
        // Does nothing when no video is held. The held ad is cleared right after Start, so each ad
        // plays once and IsRewardedReady stays false until OnAdAvailable supplies another.
        if (IsRewardedReady()) 
        {
            _rewardedResultCallback = callback;
            _rewardedVideoAd.WithCallback(this).Start();
            _rewardedVideoAd = null;
        }
    }

    private void RewardedResponse(bool success) 
    {
        if (_rewardedResultCallback == null) 
        {
            Debug.Log("Rewarded response with null callback");
            return;
        }

        if(!success)
        {
            StartCoroutine(Reactor.GUI.Instance.ShowMessage("ERROR, I CAN'T GIVE YOU A REWARD"));
        }    
        else
        {
            Debug.Log("Rewarded callback: " + _rewardedResultCallback);
            _rewardedResultCallback();
        }

        // Cleared on both outcomes, so one show invokes the caller's action at most once.
        _rewardedResultCallback = null;
    }
    #endregion


    #region BANNER
    private void RequestBanner() {
        Debug.Log("Request banner");

        BannerRequester.Create().WithNetworkSize(AdMobNetworkBannerSizes.SMART_BANNER).WithCallback(this).Request();

        _lastBannerRequest = Time.realtimeSinceStartup;
    }

    public void ShowBanner() 
    {
        StartCoroutine("ShowBannerCoroutine");
    }

    IEnumerator ShowBannerCoroutine()
    {
        yield return new WaitForSeconds(.5f);

        if (!_showBanner || Reactor.GUI.Instance.SomePanelOpen || TutorialManager.tutorialActive)
            yield break;

        if (_bannerAd != null && !_bannerActive) {
            
            if (!_bannerStarted) 
            {
                Debug.Log("Start Banner");
                _bannerAd.Start();
                _bannerStarted = true;
                _bannerActive = true;
            } 
            else 
            {
                Debug.Log("Show Banner");
                _bannerAd.Show();
                _bannerActive = true;
            }
        }
    }

    public void HideBanner() {
        if (_bannerAd != null && _bannerActive) {
            Debug.Log("Hide Banner");
            _bannerAd.Hide();
            _bannerActive = false;
        }
    }
    #endregion


    #region DIAGNOSTIC
    public void ShowTestPanel() {
        IntegrationAnalyzer.ShowTestSuite();
    }
    #endregion


    #region CALLBACKS
    public void OnRequestError(RequestError error) {
        Debug.Log("OnRequestError: " + error.Description);
    }

    public void OnAdAvailable(Ad ad) {
        switch (ad.AdFormat) {
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("Rewarded available");
                _rewardedVideoAd = ad;
                break;
            case AdFormat.BANNER:
                Debug.Log("Banner available");
                _bannerAd = ad as BannerAd;
                break;
        }
    }

    public void OnAdNotAvailable(AdFormat adFormat) {
        switch (adFormat) {
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("Rewarded NOT available");
                _rewardedVideoAd = null;
                break;
            case AdFormat.BANNER:
                Debug.Log("Banner NOT available");
                _bannerAd = null;
                break;
        }
    }

    public void OnAdStarted(Ad ad) {

        if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
        {
            Debug.Log("OnAdStarted. Ad " + ad.AdFormat + " has started");
            // Game time is frozen while the rewarded video plays and is restored to 1 in
            // OnAdFinished.
            Time.timeScale = 0;
        }
           
    }

    public void OnAdFinished(AdResult result) {
        Debug.Log("Ad" + result.AdFormat + " message: " + result.Message);

        if (result.AdFormat == AdFormat.REWARDED_VIDEO) {
            Time.timeScale = 1;
            // Only the message CLOSE_FINISHED counts as a completed view; any other message shows
            // the error text.
            RewardedResponse(result.Message == "CLOSE_FINISHED");
        }
        // A new rewarded request follows every finished ad, whatever its format.
        RequestRewardedVideo();
    }
    #endregion


    private IEnumerator RewardedRequesterCoroutine() {
        WaitForSeconds wait = new WaitForSeconds(1);

        while (StatsManager.Instance == null)
        {
            yield return null;
        }

        RequestRewardedVideo();

        while (true)
        {
            // Checked once per second; for example, a request at 10 s triggers the next one after
            // 310 s of real time.
            if (_lastRewardedRequest + 5 * 60 < Time.realtimeSinceStartup)
            {
                RequestRewardedVideo();
            }
            yield return wait;
        }
    }

    private IEnumerator BannerRequesterCoroutine() {
        WaitForSeconds wait = new WaitForSeconds(1);

        yield return new WaitForSeconds(10);

        RequestBanner();

        while (true) {
            // The first request comes 10 s after startup; afterwards it re-requests only while no
            // banner is held and the last request is over 60 s old, e.g. last at 40 s, next after
            // 100 s.
            if (_bannerAd == null && _lastBannerRequest + 1 * 60 < Time.realtimeSinceStartup) {
                RequestBanner();
            }
            yield return wait;
        }
    }
}
