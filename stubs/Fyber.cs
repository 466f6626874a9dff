// Stand-in for the Fyber ad SDK (FyberPlugin): requests answer on a later frame with an ad of that
// format; a rewarded video starts, then finishes on a later frame; the banner prints its state.
// Not Fyber's code; no ad network is reached.
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat
    {
        REWARDED_VIDEO,
        BANNER
    }

    public enum AdMobNetworkBannerSizes
    {
        SMART_BANNER
    }

    public interface Callback
    {
        void OnRequestError(RequestError error);
    }

    public interface RequestCallback : Callback
    {
        void OnAdAvailable(Ad ad);
        void OnAdNotAvailable(AdFormat adFormat);
    }

    public interface AdCallback
    {
        void OnAdStarted(Ad ad);
        void OnAdFinished(AdResult result);
    }

    public class RequestError
    {
        public string Description { get; set; }
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; set; }
        public string Message { get; set; }
    }

    public class Ad
    {
        /// <summary>How the next video ends; a test may set another message.</summary>
        public static string videoResult = "CLOSE_FINISHED";
        AdCallback callback;
        public AdFormat AdFormat { get; internal set; }

        public Ad WithCallback(AdCallback callback)
        {
            this.callback = callback;
            return this;
        }

        public virtual void Start()
        {
            Engine.Print("video started");
            callback.OnAdStarted(this);
            Engine.Later(() =>
            {
                Engine.Print("video ended " + videoResult);
                callback.OnAdFinished(new AdResult { AdFormat = AdFormat, Message = videoResult });
            });
        }
    }

    public class BannerAd : Ad
    {
        public override void Start()
        {
            Engine.Print("banner shown");
        }

        public void Show()
        {
            Engine.Print("banner shown");
        }

        public void Hide()
        {
            Engine.Print("banner hidden");
        }
    }

    public class Fyber
    {
        public static Fyber With(string appId)
        {
            return new Fyber();
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public void Start()
        {
        }
    }

    public static class User
    {
        public static void SetGdprConsent(bool consent)
        {
        }
    }

    public class RewardedVideoRequester
    {
        RequestCallback callback;

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        public RewardedVideoRequester WithCallback(RequestCallback callback)
        {
            this.callback = callback;
            return this;
        }

        public RewardedVideoRequester NotifyUserOnCompletion(bool notify)
        {
            return this;
        }

        public void Request()
        {
            Engine.Later(() => callback.OnAdAvailable(new Ad { AdFormat = AdFormat.REWARDED_VIDEO }));
        }
    }

    public class BannerRequester
    {
        RequestCallback callback;

        public static BannerRequester Create()
        {
            return new BannerRequester();
        }

        public BannerRequester WithNetworkSize(AdMobNetworkBannerSizes size)
        {
            return this;
        }

        public BannerRequester WithCallback(RequestCallback callback)
        {
            this.callback = callback;
            return this;
        }

        public void Request()
        {
            Engine.Later(() => callback.OnAdAvailable(new BannerAd { AdFormat = AdFormat.BANNER }));
        }
    }

    public static class IntegrationAnalyzer
    {
        public static void ShowTestSuite()
        {
            Engine.Print("ad test suite: rewarded video, banner");
        }
    }
}
