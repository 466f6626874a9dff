/*
 * Keeps the player's money, power and research and raises them once a second from the live
 * building list in GameData. Awake copies the saved totals out of GameData.data, so the save must
 * already be loaded, then credits the gap since the save time at the per-second gains the save
 * recorded. ProductionCoroutine looks up each Building's buildingType in a table of per-type
 * yields, adds battery capacity to the power cap and refreshes the three HUD texts through
 * Reactor.GUI. UpgradeGUI's level and the banner bonus scale money only, not power or research.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// Holds the player's money, power and research, the price and yields of each building type, and
/// the offline earnings computed at start. Production runs here, once a second.
/// </summary>
public class StatsManager : MonoBehaviour
{
    public static StatsManager Instance;
    /// <summary>
    /// Shared so other scripts can fetch localized strings, as ResearchGUI and UpgradeGUI do for
    /// their messages.
    /// </summary>
    public static LanguageManager languageManager;
    public static string languageCode;

    /// <summary>
    /// Price and per-second yields of one building type. capacity raises the power cap.
    /// </summary>
    [Serializable]
    public class BuildingStats
    {
        public double price, power, money, research, capacity;

        public BuildingStats(double price, double power, double money, double research, double capacity)
        {
            this.price = price;
            this.power = power;
            this.money = money;
            this.research = research;
            this.capacity = capacity;
        }
    }

    /// <summary>
    /// pwrCapacitance is the current power cap; production rebuilds it from basePwrCapacitance on
    /// each tick.
    /// </summary>
    public double money, researchPoints, power, pwrCapacitance;
    /// <summary>All money and power ever earned; spending does not lower them.</summary>
    public double staticMoney, staticPower;
    public double basePwrCapacitance = 1000;
    public bool soundMuted;

    public BuildingStats windTurbine = new BuildingStats(10, 1, 1, 0, 0);
    public BuildingStats office1 = new BuildingStats(50, 0, 5, 0, 0);
    public BuildingStats office2 = new BuildingStats(200, 0, 20, 0, 0);
    public BuildingStats office3 = new BuildingStats(1000, 0, 100, 0, 0);
    public BuildingStats office4 = new BuildingStats(5000, 0, 500, 0, 0);
    public BuildingStats office5 = new BuildingStats(20000, 0, 2000, 0, 0);
    public BuildingStats smallResearchCenter = new BuildingStats(100, 0, 0, 1, 0);
    public BuildingStats bigResearchCenter = new BuildingStats(1000, 0, 0, 10, 0);
    public BuildingStats battery = new BuildingStats(100, 0, 0, 0, 1000);
    public BuildingStats coalMine = new BuildingStats(100, 0, 10, 0, 0);
    public BuildingStats coalBurner = new BuildingStats(200, 20, 20, 0, 0);
    public BuildingStats gasTank = new BuildingStats(500, 0, 50, 0, 0);
    public BuildingStats gasBurner = new BuildingStats(1000, 100, 100, 0, 0);
    public BuildingStats smallGenerator = new BuildingStats(2000, 200, 200, 0, 0);
    public BuildingStats mediumGenerator = new BuildingStats(5000, 500, 500, 0, 0);
    public BuildingStats bigGenerator = new BuildingStats(10000, 1000, 1000, 0, 0);
    public BuildingStats nuclearReactor = new BuildingStats(50000, 5000, 5000, 0, 0);
    public BuildingStats thermoNuclear = new BuildingStats(100000, 10000, 10000, 0, 0);
    public BuildingStats fusionReactor = new BuildingStats(500000, 50000, 50000, 0, 0);
    public BuildingStats tokamak = new BuildingStats(1e6, 1e5, 1e5, 0, 0);
    public BuildingStats stellarator = new BuildingStats(5e6, 5e5, 5e5, 0, 0);
    public BuildingStats solarPanel = new BuildingStats(50, 5, 5, 0, 0);
    public BuildingStats office6 = new BuildingStats(1e5, 0, 1e4, 0, 0);
    public BuildingStats office7 = new BuildingStats(1e6, 0, 1e5, 0, 0);
    public BuildingStats theBiggestGenerator = new BuildingStats(1e7, 1e6, 1e6, 0, 0);
    public BuildingStats ufoReactor = new BuildingStats(5e7, 5e6, 5e6, 0, 0);
    public BuildingStats arcReactor = new BuildingStats(1e8, 1e7, 1e7, 0, 0);
    public BuildingStats theBiggestResearchCenter = new BuildingStats(1e5, 0, 0, 100, 0);
    public BuildingStats cosmicRadiationReactor = new BuildingStats(5e8, 5e7, 5e7, 0, 0);
    public BuildingStats geoThermalReactor = new BuildingStats(1e9, 1e8, 1e8, 0, 0);
    public BuildingStats teslaReactor = new BuildingStats(5e9, 5e8, 5e8, 0, 0);
    public BuildingStats ultraGenerator = new BuildingStats(1e10, 1e9, 1e9, 0, 0);
    public BuildingStats office8 = new BuildingStats(1e7, 0, 1e6, 0, 0);
    public BuildingStats darkEnergyReactor = new BuildingStats(1e11, 1e10, 1e10, 0, 0);
    /// <summary>The entries by building type, in the order of BuildingSystem.AddPricesToList.</summary>
    private BuildingStats[] buildingStats;

    #region Offline
    public double secondsDifference;
    public TimeSpan normalTimeDifference;
    /// <summary>GUI's money and research gains per second at the last save.</summary>
    public double lastgameMoneyGain, lastgameResearchGain;
    public double lastAddedOfflineMoney, lastAddedOfflineResearch;
    public bool chronoPanelOpen;
    public Animator chronoPanelAnim;
    #endregion

    public int prestidgeMultiplier;
    public float teslaTimer;
    public int bannerBonus;
    public float moreProductionTimer;
    public bool destroyWarning;
    public string SCREENSHOTFILENAME;

    private void Awake()
    {
        Instance = this;

        languageManager = LanguageManager.Instance;
        languageCode = languageManager.CurrentlyLoadedCulture.languageCode;
        // Keeps languageCode current after any switch, so NextLanguage can find the loaded
        // language.
        languageManager.OnChangeLanguage += manager => languageCode = manager.CurrentlyLoadedCulture.languageCode;

        // Index i must hold the stats of building type i, because production looks entries up by
        // Building.buildingType; a type outside the array throws there.
        buildingStats = new[] { windTurbine, office1, office2, office3, office4, office5, smallResearchCenter, bigResearchCenter, battery, coalMine, coalBurner, gasTank, gasBurner, smallGenerator, mediumGenerator, bigGenerator, nuclearReactor, thermoNuclear, fusionReactor, tokamak, stellarator, solarPanel, office6, office7, theBiggestGenerator, ufoReactor, arcReactor, theBiggestResearchCenter, cosmicRadiationReactor, geoThermalReactor, teslaReactor, ultraGenerator, office8, darkEnergyReactor };

        GameData data = GameData.data;
        money = data.money;
        researchPoints = data.researchPoints;
        power = data.power;
        // Starts at the base cap; batteries are counted only from the first production tick on.
        pwrCapacitance = basePwrCapacitance;
        soundMuted = data.soundMuted;
        destroyWarning = data.destroyWarning;
        // The prestige multiplier lives under its own PlayerPrefs key, outside GameData, and is 0
        // when that key is absent.
        prestidgeMultiplier = PlayerPrefs.GetInt("prestidge", 0);

        // A save time of its default value means no save yet, and one ahead of the clock no
        // positive gap, so there is no offline gap.
        if (data.saveTime != default(DateTime) && data.saveTime < DateTime.Now)
        {
            normalTimeDifference = DateTime.Now - data.saveTime;
            secondsDifference = normalTimeDifference.TotalSeconds;
            lastgameMoneyGain = data.moneyGain;
            lastgameResearchGain = data.researchGain;
            // Example: a saved money gain of 5 per second and a gap of 3600 seconds credit 18000
            // money.
            lastAddedOfflineMoney = lastgameMoneyGain * secondsDifference;
            // A negative research gain credits nothing and leaves lastAddedOfflineResearch at
            // zero, while money is credited whatever the sign of its gain.
            if (lastgameResearchGain >= 0)
                lastAddedOfflineResearch = lastgameResearchGain * secondsDifference;
            money += lastAddedOfflineMoney;
            researchPoints += lastAddedOfflineResearch;
        }
    }

    private void Start()
    {
        StartCoroutine(ProductionCoroutine());
    }

    /// <summary>
    /// Once a second, each standing building adds its yields. Power stays within the capacity,
    /// money grows with the banner bonus and the upgrade level.
    /// </summary>
    IEnumerator ProductionCoroutine()
    {
        var wait = new WaitForSeconds(1f);
        while (true)
        {
            // Waiting first means the first yields arrive one second after Start; the single
            // WaitForSeconds is reused on every loop.
            yield return wait;

            // The cap is recounted from the base on each tick, so a removed battery lowers it on
            // the next tick.
            double capacity = basePwrCapacitance;
            // Example: bannerBonus 0 and upgrade level 2 give 1 × 1.2 = 1.2, so each wind turbine
            // adds 1.2 money and 1 power a second.
            double moneyMultiplier = (1 + bannerBonus) * (1 + UpgradeGUI.Instance.level * 0.1);
            foreach (Building building in GameData.data.buildingsScripts)
            {
                BuildingStats stats = buildingStats[building.buildingType];
                capacity += stats.capacity;
                power += stats.power;
                staticPower += stats.power;
                money += stats.money * moneyMultiplier;
                staticMoney += stats.money * moneyMultiplier;
                researchPoints += stats.research;
            }
            pwrCapacitance = capacity;
            // Clamped only after all yields are added, so staticPower still counts the power
            // produced above the cap.
            power = Math.Min(power, pwrCapacitance);

            // All three texts are refreshed on every tick, even when no building stands and
            // nothing changed.
            Reactor.GUI.Instance.UpdateTexts("PowerText");
            Reactor.GUI.Instance.UpdateTexts("MoneyText");
            Reactor.GUI.Instance.UpdateTexts("ResearchText");
        }
    }

    /// <summary>
    /// The rewarded-video callback: adds the offline earnings a second time.
    /// </summary>
    public void DoubleOfflineIncome()
    {
        // Adds the same amounts Awake credited; with no offline gap both are zero and nothing
        // changes.
        money += lastAddedOfflineMoney;
        researchPoints += lastAddedOfflineResearch;
        Reactor.GUI.Instance.DoubleOfflineIncomeCallback();
    }

    /// <summary>
    /// The offline panel's close button.
    /// </summary>
    public void CloseChronoPanel()
    {
        chronoPanelOpen = false;
        chronoPanelAnim.SetTrigger("Close");
    }

    /// <summary>
    /// Switches to the next language; after the last comes the first.
    /// </summary>
    public void NextLanguage()
    {
        List<SmartCultureInfo> languages = languageManager.GetSupportedLanguages();
        // FindIndex gives -1 when the current code is not in the list, so the step below then
        // picks the first language.
        int current = languages.FindIndex(culture => culture.languageCode == languageCode);
        // Example: with three languages and the current one at index 2, (2 + 1) % 3 = 0 wraps to
        // the first.
        languageManager.ChangeLanguage(languages[(current + 1) % languages.Count].languageCode);
    }
}
