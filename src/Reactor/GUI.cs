/*
 * Drives the game's HUD as a scene singleton. Awake caches panel animators and canvas scalers.
 * Start builds the counter text lookup, starts a once-per-second gain coroutine and opens either
 * the offline-earnings (chrono) panel or the help panel. Each panel method toggles a public open
 * flag together with Show/Hide animator triggers and hides or shows the HUD and ad banner, and
 * SomePanelOpen ORs those flags for other scripts. Every number on screen passes through
 * IntegerSystem and HinduDigits, and the language-change handler reformats the counters and the
 * prestige text.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Reactor
{
    public class GUI : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so other scripts can use it from their Start on; HideBannerOnEnable
        /// checks it for null before reading SomePanelOpen.
        /// </summary>
        public static GUI Instance;
        /// <summary>
        /// True for five seconds after a rewarded video is requested in DoubleOfflineIncome, then
        /// cleared by a delayed Invoke whether or not the reward arrives.
        /// </summary>
        [HideInInspector] public bool DoubleOfflineIncomeActive = false;
        /// <summary>
        /// True while any of the flags below is set, including build and delete mode;
        /// StatsManager's chrono flag is not part of it. HideBannerOnEnable uses it to decide
        /// whether to restore the banner.
        /// </summary>
        public bool SomePanelOpen
        {
            get
            {
                return buildPanelOpen || buildMode || deleteMode || upgradePanelOpen || researchPanelOpen || helpPanelOpen || morePanelOpen || statsPanelOpen || giftPanelOpen || ratePanelOpen || prestidgePanelOpen || teslaPanelOpen || crossPromoOpen || iapPropositionPanelOpen;
            }
        }

        /// <summary>
        /// Each flag is flipped by its toggle method in the same step as its Show/Hide trigger, so
        /// flag and animation stay in step only while panels are opened and closed through these
        /// methods.
        /// </summary>
        public bool buildPanelOpen, buildMode, deleteMode, upgradePanelOpen, researchPanelOpen, helpPanelOpen, morePanelOpen, statsPanelOpen, giftPanelOpen, ratePanelOpen, prestidgePanelOpen, teslaPanelOpen, crossPromoOpen, iapPropositionPanelOpen;
        /// <summary>
        /// Tracks the ShowAndHideButtons toggle only; the HUD Show/Hide triggers fired by panel
        /// methods do not change it.
        /// </summary>
        public bool buttonsActive = true;
        public Button DoubleIncomeButton;
        /// <summary>
        /// Badge shown in place of the double-income button once the doubled amounts are displayed.
        /// </summary>
        public GameObject x2;

        /// <summary>
        /// LoadingText and AdImage swap on the double-income button: DoubleIncomeButtonCoroutine
        /// shows the animated text while the rewarded ad loads and the image once it is ready.
        /// </summary>
        public TextMeshProUGUI LoadingText;
        public GameObject AdImage;

        #region GameObjects
        public GameObject buildingsList_Panel, buildModeButton, ResearchButton, UpgradeButton, DeleteButton, helpButton, moreButton, exitDeleteModeButton, exitBuildModeButton, statsButton;
        public GameObject upgradePanel, researchPanel, buildConfirmPanel, helpPanel, chronoPanel, morePanel, statsPanel;
        public GameObject restorePurchasesButton, showButtonsButton, buttons, sellButton, giftPanel, tutorialCanvas, soundIcon;
        public GameObject destroyWarningPanel;
        public GameObject hudCanvas;
        public GameObject rateUsPanel;
        public GameObject prestigePanel;
        public GameObject infoWindowCanvas;
        public GameObject iapPropositionPanel;
        public GameObject contactPanel;
        #endregion

        /// <summary>
        /// tempDouble is scratch for IntegerSystem; the last* values are the totals sampled one
        /// second earlier by UpdateGainTexts, and the current* values are the per-second
        /// differences it last computed.
        /// </summary>
        public double tempDouble, lastMoney, lastPower, lastResearch, currentMoneyGain, currentPowerGain, currentResearchGain;

        /// <summary>
        /// Suffix chosen by IntegerSystem for the number being formatted; reset to empty on every
        /// call.
        /// </summary>
        private string textToDisplay;

        #region Texts
        public TextMeshProUGUI powerGainTxt, researchGainTxt, moneyGainTxt, messageText, moreProductionTimerText, chronoTimeText, chronoMoneyText, chronoResText, chronoSpecialText, tutorialText;
        #endregion

        #region StartRetainingTextVariables

        /// <summary>
        /// Each line of this asset, split on '\n', becomes one entry of startTextList, from which
        /// UpdateChronoPanelTexts picks a random line for the chrono panel.
        /// </summary>
        public TextAsset TextFile;

        private List<string> startTextList;

        #endregion

        #region ImagesAndSprites

        /// <summary>
        /// Found in Awake among showButtonsButton's children; its sprite flips between showSprite
        /// and hideSprite together with the buttons container.
        /// </summary>
        Image showButtonsImage;
        public Sprite showSprite, hideSprite;

        #endregion

        #region PanelsAnimators
        /// <summary>
        /// Filled from the panels' own Animator components in Awake, which is why they are hidden
        /// from the Inspector.
        /// </summary>
        [HideInInspector] public Animator statsPanelAnim, morePanelAnim, helpPanelAnim, researchPanelAnim, upgradePanelAnim, buildPanelAnim, hudCanvasAnim, destroyPanelAnim, rateUsPanelAnim, prestigePanelAnim, iapPropositionPanelAnim;
        #endregion

        #region OtherTexts
        public TextMeshProUGUI moreButtonPrestidgeText;
        /// <summary>
        /// Localized format string with a {0} slot for the prestige bonus; uppercasing leaves the
        /// placeholder intact. Read in Start and again on each language change.
        /// </summary>
        string PRESTIGE_BONUS_TEXT;
        #endregion

        public Canvas canvasM, actionCanvas, destroyCanvas;

        /// <summary>
        /// StatsPanel component on this same GameObject, asked to recount buildings each time the
        /// stats panel opens.
        /// </summary>
        StatsPanel statsPanelScript;

        /// <summary>
        /// Scalers of the three canvases adjusted by the narrow-screen check in Awake;
        /// HUDCanvasScaler is not touched in this class.
        /// </summary>
        CanvasScaler canvasM_Scaler, actionCanvas_Scaler, destroycanvas_Scaler;
        public CanvasScaler HUDCanvasScaler;

        public const string appstoreLink = "https://play.google.com/store/apps/details?id=com.caldevio.reactor";

        private void Awake()
        {
            Instance = this;

            #region Cache
            // Every panel reference below must be assigned in the Inspector; an unassigned one
            // throws here, and a panel without an Animator leaves a null that fails on its first
            // trigger.
            showButtonsImage = showButtonsButton.GetComponentInChildren<Image>();

            statsPanelAnim = statsPanel.GetComponent<Animator>();
            morePanelAnim = morePanel.GetComponent<Animator>();
            helpPanelAnim = helpPanel.GetComponent<Animator>();
            researchPanelAnim = researchPanel.GetComponent<Animator>();
            upgradePanelAnim = upgradePanel.GetComponent<Animator>();
            buildPanelAnim = buildingsList_Panel.GetComponent<Animator>();
            hudCanvasAnim = hudCanvas.GetComponent<Animator>();
            destroyPanelAnim = destroyWarningPanel.GetComponent<Animator>();
            rateUsPanelAnim = rateUsPanel.GetComponent<Animator>();
            prestigePanelAnim = prestigePanel.GetComponent<Animator>();
            iapPropositionPanelAnim = iapPropositionPanel.GetComponent<Animator>();


            statsPanelScript = GetComponent<StatsPanel>();

            canvasM_Scaler = canvasM.GetComponent<CanvasScaler>();
            actionCanvas_Scaler = actionCanvas.GetComponent<CanvasScaler>();
            destroycanvas_Scaler = destroyCanvas.GetComponent<CanvasScaler>();

            #endregion

            #region WideScreenFix

            // An aspect below 0.5 means the screen is less than half as wide as it is tall, e.g.
            // 1080×2400 gives 0.45; a match value of 0 makes these canvases scale by width alone
            // so the layout fits the narrow width. Other aspects keep the scaler settings from the
            // scene.
            if (Camera.main.aspect < 0.5f)
            {
                canvasM_Scaler.matchWidthOrHeight = 0;
                actionCanvas_Scaler.matchWidthOrHeight = 0;
                destroycanvas_Scaler.matchWidthOrHeight = 0;
            }
            #endregion
        }

        void Start()
        {
            // Starts hidden; BuildMode and DeleteMode show it with their own instruction text.
            tutorialCanvas.SetActive(false);

            // Dictionary and list are created and filled here, so UpdateTexts, ChangeTextColor and
            // UpdateChronoPanelTexts must not run before Start.
            uiTexts = new Dictionary<string, TextMeshProUGUI>();
            startTextList = new List<string>();

            readTextFileLines();
            AddTextsToDictionary();

            UpdateTexts("PowerText");
            UpdateTexts("MoneyText");
            UpdateTexts("ResearchText");

            // The first pass runs immediately with every last* value at zero, so the first gains
            // shown equal the whole current totals; true per-second values follow a second later.
            StartCoroutine(UpdateGainTexts());

            messageText.gameObject.SetActive(false);
            showButtonsImage.sprite = showSprite;

            #region ChronoPanelOpen
            // A positive offline time from StatsManager opens the chrono panel; otherwise, with
            // prestidgeMultiplier at zero, the help panel opens and the HUD and banner are hidden.
            if (StatsManager.Instance.secondsDifference > 0)
            {
                StatsManager.Instance.chronoPanelOpen = true;
                StatsManager.Instance.chronoPanelAnim.SetTrigger("Open");
            }
            else
            {
                StatsManager.Instance.chronoPanelOpen = false;

                if (StatsManager.Instance.prestidgeMultiplier == 0)
                {
                    helpPanelAnim.SetTrigger("Show");
                    helpPanelOpen = true;
                    HideButtons();
                }
            }
            #endregion

            #region SetMuteIcon

            // Icon visibility mirrors the saved mute state, the same rule MuteSound applies after
            // each toggle.
            if (StatsManager.Instance.soundMuted)
                soundIcon.SetActive(false);
            else
                soundIcon.SetActive(true);
            #endregion

            // Runs whether or not the chrono panel opened; its coroutine stops on its first loop
            // check if the panel is closed while the ad is not ready.
            UpdateChronoPanelTexts();
            RestorePurchasesButtonActive();

            // The subscription is removed in OnDestroy, so a destroyed GUI stops receiving
            // language changes.
            if (SmartLocalization.LanguageManager.HasInstance)
            {
                SmartLocalization.LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
            }
            // Must be set before MorePanel first runs, because string.Format throws on a null
            // format string.
            PRESTIGE_BONUS_TEXT = StatsManager.languageManager.GetTextValue("STRING_PRESTIGE_BUTTON_2").ToUpper();
        }
        /// <summary>
        /// Resets the button to its not-yet-doubled state and starts a new loading coroutine on
        /// every call, then fills the chrono texts from StatsManager's last offline gains.
        /// </summary>
        public void UpdateChronoPanelTexts()
        {
            DoubleIncomeButton.gameObject.SetActive(true);
            x2.SetActive(false);

            StartCoroutine(DoubleIncomeButtonCoroutine());
            #region ChronoPanelData
            // The research amount is shown only when lastgameResearchGain is non-negative;
            // otherwise a fixed error text replaces it.
            if (StatsManager.Instance.lastgameResearchGain >= 0)
            {
                chronoResText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineResearch, true);
            }
            else
            {
                chronoResText.text = "FCK! ERROR...";
            }

            // Formatted with two decimals, e.g. an offline gain of 1500 shows as "1.50k".
            chronoMoneyText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineMoney, true);

            // Each TimeSpan component is printed separately after the localized uppercase prefix,
            // e.g. 1 day 2 h 3 min 4 s gives "... 1d 2h 3m 4s".
            chronoTimeText.text = StatsManager.languageManager.GetTextValue("STRING_CHRONO_YOU_WERE_OFFLINE").ToUpper() + " " +
                                  StatsManager.Instance.normalTimeDifference.Days.ToString() + "d " +
                                  StatsManager.Instance.normalTimeDifference.Hours.ToString() + "h " +
                                  StatsManager.Instance.normalTimeDifference.Minutes.ToString() + "m " +
                                  StatsManager.Instance.normalTimeDifference.Seconds.ToString() + "s";

            // Picks a random line read from TextFile in Start; the shown text is prefixed with
            // "... ".
            int nextStartTextID = UnityEngine.Random.Range(0, startTextList.Count - 1);

            if (startTextList[nextStartTextID] != null)
                chronoSpecialText.text = "... " + startTextList[nextStartTextID];
            #endregion
        }

        public void DoubleOfflineIncome()
        {
            // StatsManager's DoubleOfflineIncome is handed to the ad layer as the reward action;
            // the button is disabled at once so a second tap cannot request another video.
            FyberAds.Instance.ShowRewardedVideo(StatsManager.Instance.DoubleOfflineIncome);
            DoubleIncomeButton.interactable = false;
            DoubleOfflineIncomeActive = true;
            // nameof keeps this delayed call valid if the target method is renamed.
            Invoke(nameof(DisableOfflineIncomeActive), 5f);
        }

        void DisableOfflineIncomeActive()
        {
            DoubleOfflineIncomeActive = false;
        }

        /// <summary>
        /// Shows the doubled amounts on the chrono panel, e.g. an offline money gain of 1500
        /// displays as "3.00k", and replaces the button with the x2 badge. Only the displayed
        /// values are doubled here.
        /// </summary>
        public void DoubleOfflineIncomeCallback()
        {
            DoubleIncomeButton.gameObject.SetActive(false);
            x2.SetActive(true);
            if (StatsManager.Instance.lastgameResearchGain >= 0)
            {
                chronoResText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineResearch * 2, true);
            }
            else
            {
                chronoResText.text = "FCK! ERROR...";
            }
            chronoMoneyText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineMoney * 2, true);
        }
        /// <summary>
        /// Keeps the double-income button disabled and shows an animated loading label until the
        /// rewarded ad reports ready, checking every 0.2 seconds. If the chrono panel closes first,
        /// the coroutine ends with the button still disabled and the label still showing.
        /// </summary>
        IEnumerator DoubleIncomeButtonCoroutine()
        {
            DoubleIncomeButton.interactable = false;
            AdImage.SetActive(false);
            LoadingText.gameObject.SetActive(true);

            // Four frames at 0.2 s each make the dots cycle once every 0.8 s.
            string[] texts = new string[4] { "LOADING", "LOADING .", "LOADING ..", "LOADING ..." };
            int currentText = 0;
            // One WaitForSeconds instance is reused for every loop pass instead of allocating a
            // new one each time.
            var wait = new WaitForSeconds(0.2f);
            while (!FyberAds.Instance.IsRewardedReady())
            {
                if (!StatsManager.Instance.chronoPanelOpen)
                {
                    Debug.Log("Chrono Panel Closed");
                    yield break;
                }

                // Wraps the index from 4 back to 0 before it is used.
                if (currentText >= texts.Length)
                    currentText = 0;

                LoadingText.text = texts[currentText];
                currentText++;
                yield return wait;
            }
            AdImage.SetActive(true);
            LoadingText.gameObject.SetActive(false);
            Debug.Log("Ad Ready");
            DoubleIncomeButton.interactable = true;
        }
        /// <summary>
        /// Rewrites the production-timer label every frame from StatsManager.moreProductionTimer
        /// seconds, e.g. 3725 gives "1h 2m 5s".
        /// </summary>
        void Update()
        {
            #region CurrentProductionGainTimer
            TimeSpan interval = TimeSpan.FromSeconds(StatsManager.Instance.moreProductionTimer);

            moreProductionTimerText.text = interval.Hours.ToString() + "h " + interval.Minutes.ToString() + "m " + interval.Seconds.ToString() + "s";

            #endregion
        } //-- only moreProduction timer text
        /// <summary>
        /// Samples the three totals once a second and shows each difference from the previous
        /// sample as a rate; money and power use StatsManager's static values, research uses
        /// researchPoints directly. Loops until this GameObject is deactivated or destroyed.
        /// </summary>
        IEnumerator UpdateGainTexts()
        {
            while (true)
            {
                // The difference is taken before lastMoney is overwritten; swapping these steps
                // would always show zero.
                currentMoneyGain = StatsManager.Instance.staticMoney - lastMoney;
                moneyGainTxt.text = "+" + IntegerSystem(currentMoneyGain, true) + "/s";

                lastMoney = StatsManager.Instance.staticMoney;

                currentPowerGain = StatsManager.Instance.staticPower - lastPower;
                powerGainTxt.text = "+" + IntegerSystem(currentPowerGain, true) + "/s";

                lastPower = StatsManager.Instance.staticPower;

                currentResearchGain = StatsManager.Instance.researchPoints - lastResearch;
                researchGainTxt.text = "+" + IntegerSystem(currentResearchGain, true) + "/s";

                lastResearch = StatsManager.Instance.researchPoints;

                yield return new WaitForSeconds(1.0f);
            }
        } //-- gainTexts

        /// <summary>
        /// Adds 1e37 money, which IntegerSystem shows as "10.00AH", and sets research to 5.5e21,
        /// shown as "5.50AC"; the counters are not redrawn here.
        /// </summary>
        public void AddMoney()
        {
            StatsManager.Instance.money += 1e37;
            StatsManager.Instance.researchPoints = 5.5e21;
        }

        /// <summary>
        /// Adds 1e37 money and overwrites research with 5.5e21 without redrawing the counters.
        /// </summary>
        public void AddRes()
        {
            StatsManager.Instance.money += 1e37;
            StatsManager.Instance.researchPoints = 5.5e21;
        }
        /// <summary>
        /// Unlike the two methods above, it redraws all three counters after zeroing, so the
        /// display changes at once.
        /// </summary>
        public void ResetMoneyAndRes()
        {
            StatsManager.Instance.money = 0;
            StatsManager.Instance.researchPoints = 0;
            UpdateTexts("PowerText");
            UpdateTexts("MoneyText");
            UpdateTexts("ResearchText");
        }


        /// <summary>
        /// Hiding swaps in hideSprite and showing restores showSprite; the flag flips last, so each
        /// call reverses the previous one.
        /// </summary>
        public void ShowAndHideButtons()
        {
            if (buttonsActive)
            {
                buttons.SetActive(false);
                showButtonsImage.sprite = hideSprite;
            }
            else
            {
                showButtonsImage.sprite = showSprite;
                buttons.SetActive(true);
            }

            buttonsActive = !buttonsActive;
        }

        /// <summary>
        /// Three cases. With nothing open it opens the building list, hides the banner, info window
        /// and HUD build controls and shows the build tutorial. With the list open it closes it and
        /// restores them. Once buildMode is true (nothing in this class sets it), it only leaves
        /// build mode and restores the HUD and banner.
        /// </summary>
        public void BuildMode()
        {
            if (!buildPanelOpen && !buildMode)
            {
                FyberAds.Instance.HideBanner();
                buildPanelAnim.SetTrigger("Show");
                buildPanelOpen = true;
                infoWindowCanvas.SetActive(false);
                hudCanvasAnim.SetTrigger("HideBMode");
                tutorialText.text = StatsManager.languageManager.GetTextValue("STRING_TUTORIAL_BUILD").ToUpper();
                tutorialCanvas.SetActive(true);
            }

            else if (buildPanelOpen && !buildMode)
            {
                buildPanelAnim.SetTrigger("Hide");
                buildMode = false;
                buildPanelOpen = false;
                FyberAds.Instance.ShowBanner();
                hudCanvasAnim.SetTrigger("ShowBMode");
                tutorialCanvas.SetActive(false);
            }
            else if (buildMode)
            {
                buildMode = false;
                FyberAds.Instance.ShowBanner();
                hudCanvasAnim.SetTrigger("ShowBMode");
                tutorialCanvas.SetActive(false);
            }
        }
        /// <summary>
        /// Removes pending frames through BuildingSystem before clearing the flag, then restores
        /// HUD and banner; buildPanelOpen is left unchanged.
        /// </summary>
        public void CancelBuild()
        {
            BuildingSystem.Instance.DeleteFramesIfExitBuildMode();
            buildMode = false;
            tutorialCanvas.SetActive(false);
            ShowButtons();
        }
        /// <summary>
        /// Flips deleteMode; entering hides the banner, info window and HUD delete controls and
        /// shows the delete tutorial, leaving restores banner and HUD and hides the tutorial.
        /// </summary>
        public void DeleteMode()
        {
            if (!deleteMode)
            {
                deleteMode = !deleteMode;
                FyberAds.Instance.HideBanner();
                infoWindowCanvas.SetActive(false);
                hudCanvasAnim.SetTrigger("HideDMode");
                tutorialText.text = StatsManager.languageManager.GetTextValue("STRING_TUTORIAL_DELETE").ToUpper();
                tutorialCanvas.SetActive(true);
            }
            else
            {
                deleteMode = !deleteMode;
                FyberAds.Instance.ShowBanner();
                hudCanvasAnim.SetTrigger("ShowDMode");
                tutorialCanvas.SetActive(false);
            }
        }
        /// <summary>
        /// Like CancelBuild, clears BuildingSystem's frames first, then leaves delete mode and
        /// restores the HUD.
        /// </summary>
        public void CancelDelete()
        {
            BuildingSystem.Instance.DeleteFramesIfExitDeleteMode();
            deleteMode = false;
            tutorialCanvas.SetActive(false);
            ShowButtons();
        }
        /// <summary>
        /// Build mode takes precedence when both flags are set; unlike the Cancel methods, it does
        /// not ask BuildingSystem to remove frames.
        /// </summary>
        public void ExitBuildOrDeleteMode()
        {
            if (buildMode)
            {
                BuildMode();
            }
            else if (deleteMode)
            {
                DeleteMode();
            }
        }
        /// <summary>
        /// Same pattern as the other panel toggles: opening hides HUD and banner, plays Show, hides
        /// the info window, sets the flag and refreshes the panel's content; closing clears the
        /// flag, plays Hide and brings HUD and banner back.
        /// </summary>
        public void UpgradePanel()
        {
            if (!upgradePanelOpen)
            {
                HideButtons();
                upgradePanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                upgradePanelOpen = true;
                UpgradeGUI.Instance.UpgradeTexts();
            }
            else
            {
                upgradePanelOpen = false;
                upgradePanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }
        public void ResearchPanel()
        {
            if (!researchPanelOpen)
            {
                HideButtons();
                researchPanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                researchPanelOpen = true;
                // The research panel's purchase text is refreshed through ResearchGUI each time it
                // opens.
                ResearchGUI.Instance.UpdateIAPText();
            }
            else
            {
                researchPanelOpen = false;
                researchPanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }
        /// <summary>
        /// Start also opens this panel directly when there is no offline time and
        /// prestidgeMultiplier is zero.
        /// </summary>
        public void HelpPanel()
        {
            if (!helpPanelOpen)
            {
                HideButtons();
                helpPanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                helpPanelOpen = true;
            }
            else
            {
                helpPanelOpen = false;
                helpPanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }
        public void MorePanel()
        {
            if (!morePanelOpen)
            {
                // The bonus is 4 to the power of the saved prestidge count plus one, formatted
                // without decimals: a count of 2 gives 64, a count of 5 gives 4096, shown as "4k".
                moreButtonPrestidgeText.text = string.Format(PRESTIGE_BONUS_TEXT, IntegerSystem(System.Math.Pow(4, PlayerPrefs.GetInt("prestidge", 0) + 1), false));
                HideButtons();
                morePanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                morePanelOpen = true;
            }
            else
            {
                morePanelOpen = false;
                morePanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }
        /// <summary>
        /// Plays the more panel's Hide animation under the contact panel while morePanelOpen stays
        /// true.
        /// </summary>
        public void ContactButton()
        {
            contactPanel.SetActive(true);
            morePanelAnim.SetTrigger("Hide");
        }
        public void ContactCloseButton()
        {
            // Invoke by string name: renaming HideContactPaneel would silently stop the delayed
            // hide. The one-second wait keeps the contact panel active while the more panel
            // animates back in.
            Invoke("HideContactPaneel", 1f);
            morePanelAnim.SetTrigger("Show");
        }
        void HideContactPaneel()
        {
            contactPanel.SetActive(false);
        }
        public void StatsPanel()
        {
            if (!statsPanelOpen)
            {
                HideButtons();
                statsPanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                // Building counts are refreshed before the panel is marked open.
                statsPanelScript.UpdateBuildingsAmount();
                statsPanelOpen = true;
            }
            else
            {
                statsPanelOpen = false;
                statsPanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }
        /// <summary>
        /// Opening leaves the banner alone, but closing through RateUsPanelHide shows it.
        /// </summary>
        public void RateUsPanelShow()
        {
            rateUsPanelAnim.SetTrigger("Show");
            ratePanelOpen = true;
        }
        public void RateUsPanelHide()
        {
            ratePanelOpen = false;
            rateUsPanelAnim.SetTrigger("Hide");
            FyberAds.Instance.ShowBanner();
        }
        /// <summary>
        /// Opening leaves the banner alone, but closing through PrestigePanelHide shows it.
        /// </summary>
        public void PrestigePanelShow()
        {
            prestigePanelAnim.SetTrigger("Show");
            prestidgePanelOpen = true;
        }
        public void PrestigePanelHide()
        {
            prestidgePanelOpen = false;
            prestigePanelAnim.SetTrigger("Hide");
            FyberAds.Instance.ShowBanner();
        }

        /// <summary>
        /// Changes only its flag and animation, leaving banner and HUD as they are.
        /// </summary>
        public void ShowIAPPropositionPanel()
        {
            iapPropositionPanelOpen = true;
            iapPropositionPanelAnim.SetTrigger("Show");
        }
        public void HideIAPPropositionPanel()
        {
            iapPropositionPanelOpen = false;
            iapPropositionPanelAnim.SetTrigger("Hide");
        }

        /// <summary>
        /// HUD and banner move together: both helpers change the ad banner and fire the matching
        /// HUD canvas trigger.
        /// </summary>
        void HideButtons()
        {
            FyberAds.Instance.HideBanner();
            hudCanvasAnim.SetTrigger("Hide");
        }
        public void ShowButtons()
        {
            FyberAds.Instance.ShowBanner();
            hudCanvasAnim.SetTrigger("Show");
        }
        /// <summary>
        /// Flips the mute flag on StatsManager and hides the icon while muted, the same rule Start
        /// applies.
        /// </summary>
        public void MuteSound()
        {
            StatsManager.Instance.soundMuted = !StatsManager.Instance.soundMuted;

            if (StatsManager.Instance.soundMuted)
                soundIcon.SetActive(false);
            else
                soundIcon.SetActive(true);
        }
        /// <summary>
        /// Clears StatsManager.destroyWarning and plays the warning panel's Hide animation.
        /// </summary>
        public void DestroyWarningPanel()
        {
            StatsManager.Instance.destroyWarning = false;
            destroyPanelAnim.SetTrigger("Hide");
        }
        /// <summary>
        /// Opens the device's mail client through a mailto URL.
        /// </summary>
        public void MailAZ()
        {
            Application.OpenURL("mailto:contact@ralranix.example");
        }
        public void TwitterAZ()
        {
            Application.OpenURL("http://twitter.com/MirozaJalvazo");
        }
        public void TwitterLORVIVIO()
        {
            Application.OpenURL("https://twitter.com/CaldeVio");
        }
        /// <summary>
        /// Opens the store page held in appstoreLink.
        /// </summary>
        public void Rate()
        {
            Application.OpenURL(appstoreLink);
        }

        #region UpdateTextOnUI

        public TextMeshProUGUI powerText, moneyText, researchText;

        /// <summary>
        /// Keys are "PowerText", "MoneyText" and "ResearchText"; ChangeTextColor with any other key
        /// throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, TextMeshProUGUI> uiTexts;
        void AddTextsToDictionary()
        {
            uiTexts.Add("PowerText", powerText);
            uiTexts.Add("MoneyText", moneyText);
            uiTexts.Add("ResearchText", researchText);
        }
        /// <summary>
        /// A name matching no case changes nothing.
        /// </summary>
        public void UpdateTexts(string textName)
        {
            switch (textName)
            {
                case "PowerText":
                    // Power shows as amount over capacity, e.g. 1500 of 2000000 gives
                    // "1.50k/2.00M".
                    uiTexts[textName].text = IntegerSystem(StatsManager.Instance.power, true) + "/" + IntegerSystem(StatsManager.Instance.pwrCapacitance, true);
                    break;

                case "MoneyText":
                    uiTexts[textName].text = IntegerSystem(StatsManager.Instance.money, true);
                    break;

                case "ResearchText":
                    uiTexts[textName].text = IntegerSystem(StatsManager.Instance.researchPoints, true);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Lets other scripts tint one counter, using the same keys as UpdateTexts.
        /// </summary>
        public void ChangeTextColor(string textName, Color color)
        {
            uiTexts[textName].color = color;
        }

        /// <summary>
        /// Picks the largest power of 1000 not above the number, divides by it and appends that
        /// tier's suffix, then formats with two decimals when round is true or none when false, and
        /// converts digits through HinduDigits. Example: 1234567 falls in the 1e6 tier, becomes
        /// 1.234567 and prints "1.23M". ToString follows the current culture, so the decimal
        /// separator can be a comma.
        /// </summary>
        public string IntegerSystem(double number, bool round)
        {
            tempDouble = number;
            textToDisplay = string.Empty;

            // Anything under 1000, including every negative value, is printed without scaling or
            // suffix, e.g. -2500 gives "-2500.00".
            if (number < 1000)
            {
                tempDouble = number;
            }
            else
            {
                // Each nested level raises the bound by a factor of 1000 and divides by the
                // previous bound.
                if (number < 1e6)
                {
                    tempDouble = number / 1000;
                    textToDisplay = "k";
                }
                else
                {
                    if (number < 1e9)
                    {
                        tempDouble = number / 1e6;
                        textToDisplay = "M";
                    }
                    else
                    {
                        if (number < 1e12)
                        {
                            tempDouble = number / 1e9;
                            textToDisplay = "B";
                        }
                        else
                        {
                            if (number < 1e15)
                            {
                                tempDouble = number / 1e12;
                                textToDisplay = "T";
                            }
                            else
                            {
                                if (number < 1e18)
                                {
                                    tempDouble = number / 1e15;
                                    textToDisplay = "AA";
                                }
                                else
                                {
                                    if (number < 1e21)
                                    {
                                        tempDouble = number / 1e18;
                                        textToDisplay = "AB";
                                    }
                                    else
                                    {
                                        if (number < 1e24)
                                        {
                                            tempDouble = number / 1e21;
                                            textToDisplay = "AC";
                                        }
                                        else
                                        {
                                            if (number < 1e27)
                                            {
                                                tempDouble = number / 1e24;
                                                textToDisplay = "AD";
                                            }
                                            else
                                            {
                                                if (number < 1e30)
                                                {
                                                    tempDouble = number / 1e27;
                                                    textToDisplay = "AE";
                                                }
                                                else
                                                {
                                                    if (number < 1e33)
                                                    {
                                                        tempDouble = number / 1e30;
                                                        textToDisplay = "AF";
                                                    }
                                                    else
                                                    {
                                                        if (number < 1e36)
                                                        {
                                                            tempDouble = number / 1e33;
                                                            textToDisplay = "AG";
                                                        }
                                                        else
                                                        {
                                                            if (number < 1e39)
                                                            {
                                                                tempDouble = number / 1e36;
                                                                textToDisplay = "AH";
                                                            }
                                                            else
                                                            {
                                                                if (number < 1e42)
                                                                {
                                                                    tempDouble = number / 1e39;
                                                                    textToDisplay = "AI";
                                                                }
                                                                else
                                                                {
                                                                    if (number < 1e45)
                                                                    {
                                                                        tempDouble = number / 1e42;
                                                                        textToDisplay = "AJ";
                                                                    }
                                                                    else
                                                                    {
                                                                        if (number < 1e48)
                                                                        {
                                                                            tempDouble = number / 1e45;
                                                                            textToDisplay = "AK";
                                                                        }
                                                                        else
                                                                        {
                                                                            if (number < 1e51)
                                                                            {
                                                                                tempDouble = number / 1e48;
                                                                                textToDisplay = "AL";
                                                                            }
                                                                            else
                                                                            {
                                                                                if (number < 1e54)
                                                                                {
                                                                                    tempDouble = number / 1e51;
                                                                                    textToDisplay = "AM";
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (number < 1e57)
                                                                                    {
                                                                                        tempDouble = number / 1e54;
                                                                                        textToDisplay = "AN";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (number < 1e60)
                                                                                        {
                                                                                            tempDouble = number / 1e57;
                                                                                            textToDisplay = "AO";
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (number < 1e63)
                                                                                            {
                                                                                                tempDouble = number / 1e60;
                                                                                                textToDisplay = "AP";
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (number < 1e66)
                                                                                                {
                                                                                                    tempDouble = number / 1e63;
                                                                                                    textToDisplay = "AQ";
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (number < 1e69)
                                                                                                    {
                                                                                                        tempDouble = number / 1e66;
                                                                                                        textToDisplay = "AR";
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if (number < 1e72)
                                                                                                        {
                                                                                                            tempDouble = number / 1e69;
                                                                                                            textToDisplay = "AS";
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (number < 1e75)
                                                                                                            {
                                                                                                                tempDouble = number / 1e72;
                                                                                                                textToDisplay = "AT";
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if (number < 1e78)
                                                                                                                {
                                                                                                                    tempDouble = number / 1e75;
                                                                                                                    textToDisplay = "AU";
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if (number < 1e81)
                                                                                                                    {
                                                                                                                        tempDouble = number / 1e78;
                                                                                                                        textToDisplay = "AV";
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if (number < 1e84)
                                                                                                                        {
                                                                                                                            tempDouble = number / 1e81;
                                                                                                                            textToDisplay = "AX";
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            if (number < 1e87)
                                                                                                                            {
                                                                                                                                tempDouble = number / 1e84;
                                                                                                                                textToDisplay = "AY";
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                if (number < 1e90)
                                                                                                                                {
                                                                                                                                    tempDouble = number / 1e87;
                                                                                                                                    textToDisplay = "AZ";
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    // Everything from 1e90 up is divided by 1e90 and
                                                                                                                                    // keeps this last suffix, so the shown figure keeps
                                                                                                                                    // growing past 1000, e.g. 5e93 gives "5000.00" plus
                                                                                                                                    // the suffix.
                                                                                                                                    tempDouble = number / 1e90;
                                                                                                                                    textToDisplay = "A?";
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // F0 rounds to the nearest whole number, e.g. 4.7 prints as "5".
            if (round)
            {
                return HinduDigits(tempDouble.ToString("F2") + textToDisplay);
            }
            else
            {
                return HinduDigits(tempDouble.ToString("F0") + textToDisplay);
            }
        }

        /// <summary>
        /// While Arabic is loaded and HinduNumeralsButton's setting is on, the digits 0-9 read as the
        /// Hindu digits U+0660-U+0669.
        /// </summary>
        string HinduDigits(string text)
        {
            // Both checks run on every call, so changing the setting or the language affects the
            // next formatted number with no extra state. Each digit is shifted by its offset from
            // '0', e.g. '7' becomes U+0667; separators and suffix letters are left as they are.
            if (HinduNumeralsButton.hinduNumerals && StatsManager.languageCode == "ar")
            {
                for (char digit = '0'; digit <= '9'; digit++)
                {
                    text = text.Replace(digit, (char)(digit - '0' + '\u0660'));
                }
            }
            return text;
        }

        /// <summary>
        /// Callers must start this with StartCoroutine. If a second message starts within three
        /// seconds, the first one's timer still hides the label when its own wait ends.
        /// </summary>
        public IEnumerator ShowMessage(string text)
        {
            Sound.Instance.MailSound();
            messageText.gameObject.SetActive(true);
            messageText.text = text;
            yield return new WaitForSeconds(3);
            messageText.gameObject.SetActive(false);
        }
        /// <summary>
        /// Every piece of the split, including empty ones from blank or trailing lines, is added,
        /// so the list is never empty after Start.
        /// </summary>
        private void readTextFileLines()
        {
            string fileData = TextFile.text;
            string[] lines = fileData.Split('\n');

            foreach (string line in lines)
            {
                startTextList.Add(line);
            }
        }
        /// <summary>
        /// Hides the restore-purchases button each time Start runs.
        /// </summary>
        void RestorePurchasesButtonActive()
        {
            restorePurchasesButton.SetActive(false);
        }
        /// <summary>
        /// Delegates to the Purchaser singleton.
        /// </summary>
        public void RestorePurchases()
        {
            Purchaser.Instance.RestorePurchases();
        }
        public void HeyzapAdsTestPanel()
        {
        }

        /// <summary>
        /// Undoes the Start subscription, guarded by HasInstance the same way.
        /// </summary>
        void OnDestroy()
        {
            if (SmartLocalization.LanguageManager.HasInstance)
            {
                SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        /// <summary>
        /// Reloads the localized prestige format and redraws the more-panel text and the three
        /// counters, so a new language or a changed Hindu-digit setting reaches them at once; gain
        /// rates catch up on the next second, and the chrono panel texts are not redrawn.
        /// </summary>
        void OnChangeLanguage(SmartLocalization.LanguageManager languageManager)
        {
            PRESTIGE_BONUS_TEXT = StatsManager.languageManager.GetTextValue("STRING_PRESTIGE_BUTTON_2").ToUpper();
            moreButtonPrestidgeText.text = string.Format(PRESTIGE_BONUS_TEXT, IntegerSystem(System.Math.Pow(4, PlayerPrefs.GetInt("prestidge", 0) + 1), false));
            UpdateTexts("PowerText");
            UpdateTexts("MoneyText");
            UpdateTexts("ResearchText");
        }

        /// <summary>
        /// Asks the ad singleton to show its test panel.
        /// </summary>
        public void ShowAdTestingPanel()
        {
            FyberAds.Instance.ShowTestPanel();
        }

    }
}
