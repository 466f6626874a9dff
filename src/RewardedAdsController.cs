/*
 * Runs the Tesla rewarded-ad offer. A coroutine counts the shared StatsManager.teslaTimer down by
 * one each second. It then waits until tech 2 is unlocked and a rewarded video is ready, sets the
 * reward and panel text, and posts a notification. TeslaPanelShow opens the panel, resets the
 * timer and starts the next countdown. Yes plays the video and its callback pays the reward; No
 * pushes the timer further out. The banner is hidden while the panel is open and shown again when
 * it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class RewardedAdsController : MonoBehaviour
{
    public static RewardedAdsController Instance;

    public GameObject teslaPanel;
    public TextMeshProUGUI teslaPanelText;
    public double teslaReward;
    public Animator teslaPanelAnim;
    
    private void Awake()
    {
        Instance = this;

        // Requires teslaPanel to be assigned in the inspector and to carry an Animator.
        teslaPanelAnim = teslaPanel.GetComponent<Animator>();
    }

    private void Start()
    {
        // The first offer comes 60 to 90 seconds after start.
        StatsManager.Instance.teslaTimer = UnityEngine.Random.Range(60f, 90f);
        StartCoroutine(TeslaBonusCoroutine());
    }

    public void TeslaPanelShow()
    {
        teslaPanelAnim.SetTrigger("Show");

        Reactor.GUI.Instance.teslaPanelOpen = true;
        FyberAds.Instance.HideBanner();

        // The next countdown, 160 to 200 seconds, starts as soon as the panel opens rather than
        // when it closes.
        StatsManager.Instance.teslaTimer = UnityEngine.Random.Range(160f, 200f);

        StartCoroutine(TeslaBonusCoroutine());
    }

    public void TeslaPanelYes()
    {
        FyberAds.Instance.ShowRewardedVideo(TeslaAdCallback);
    }

    private void TeslaAdCallback()
    {
        // The reward is paid only when the video callback fires, using the amount the coroutine
        // computed last.
        StatsManager.Instance.money += Instance.teslaReward;

        Instance.teslaPanelAnim.SetTrigger("Hide");

        Reactor.GUI.Instance.teslaPanelOpen = false;
        FyberAds.Instance.ShowBanner();
        StartCoroutine(Reactor.GUI.Instance.ShowMessage("+ " + Reactor.GUI.Instance.IntegerSystem(Instance.teslaReward, true)));
    }

    public void TeslaPanelNo()
    {
        // Declining sets the timer to 200 to 300 seconds and saves it. The countdown started when
        // the panel opened reads the same timer, so the offer is delayed.
        StatsManager.Instance.teslaTimer = UnityEngine.Random.Range(200f, 300f);
        SavingScript.Instance.SaveAllData(false);
        teslaPanelAnim.SetTrigger("Hide");
        Reactor.GUI.Instance.teslaPanelOpen = false;

        FyberAds.Instance.ShowBanner();
    }

    public IEnumerator TeslaBonusCoroutine()
    {
        while (StatsManager.Instance.teslaTimer > 0)
        {
            yield return new WaitForSeconds(1.0f);
            StatsManager.Instance.teslaTimer--;
        }

        // Checks every 10 seconds until both conditions hold.
        while (ResearchGUI.Instance.unlockedTech[2] != 1 || !FyberAds.Instance.IsRewardedReady())
        {
            yield return new WaitForSeconds(10.0f);
        }

        // With tech 3 unlocked and a positive gain, the reward is the gain times 500; for example,
        // a gain of 12 gives 6000. Otherwise the reward is a flat 500.
        if (ResearchGUI.Instance.unlockedTech[3] == 1 && Reactor.GUI.Instance.currentMoneyGain * 500 > 0)
        {
            teslaReward = Reactor.GUI.Instance.currentMoneyGain * 500;
            // The localized format string is upper-cased, filled with the formatted reward, and
            // the result is upper-cased again.
            teslaPanelText.text = string.Format(StatsManager.languageManager.GetTextValue("STRING_ACTION_TESLA_TEXT").ToUpper(), Reactor.GUI.Instance.IntegerSystem(teslaReward, true)).ToUpper();

            NotifySystem.instance.ShowNotification(NotifySystem.NotifyType.RewardedAd);
        }
        else
        {
            teslaReward = 500.0f;
            teslaPanelText.text = String.Format(StatsManager.languageManager.GetTextValue("STRING_ACTION_TESLA_TEXT").ToUpper(), Reactor.GUI.Instance.IntegerSystem(teslaReward, true)).ToUpper();

            NotifySystem.instance.ShowNotification(NotifySystem.NotifyType.RewardedAd);
        }
    }
}
