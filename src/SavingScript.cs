using System;
using UnityEngine;

/// <summary>
/// Loads the save before any other script wakes, and writes it on request, on pause and on quit.
/// </summary>
public class SavingScript : MonoBehaviour
{
    public static SavingScript Instance;

    private void Awake()
    {
        Instance = this;
        GameData.Load();
    }

    /// <summary>
    /// Gathers every script's saved values into GameData, then writes it with the buildings.
    /// </summary>
    /// <param name="showMessage">Every caller passes false; nothing is shown.</param>
    public void SaveAllData(bool showMessage)
    {
        GameData data = GameData.data;
        data.money = StatsManager.Instance.money;
        data.researchPoints = StatsManager.Instance.researchPoints;
        data.power = StatsManager.Instance.power;
        data.soundMuted = StatsManager.Instance.soundMuted;
        data.destroyWarning = StatsManager.Instance.destroyWarning;
        data.moneyGain = Reactor.GUI.Instance.currentMoneyGain;
        data.researchGain = Reactor.GUI.Instance.currentResearchGain;
        data.unlockedTech = ResearchGUI.Instance.unlockedTech;
        data.upgradeLevel = UpgradeGUI.Instance.level;
        data.obstaclesPos = RemoveObstaclesWindow.Instance.obstaclesPos;
        data.dynamiteTimer = RemoveObstaclesWindow.Instance.dynamiteTimer;
        data.axeTimer = RemoveObstaclesWindow.Instance.axeTimer;
        data.saveTime = DateTime.Now;

        MapUnlockSystem.Instance.Save();
        BuildingSystem.Instance.Save();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            SaveAllData(false);
    }

    private void OnApplicationQuit()
    {
        SaveAllData(false);
    }
}
