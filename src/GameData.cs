using System;
using System.Collections.Generic;
using PrefsSerializer;
using UnityEngine;

/// <summary>
/// The saved game, kept under the PlayerPrefs key "newData". SavingScript loads it first and
/// gathers the other scripts' values into it before each save.
/// </summary>
[Serializable]
public class GameData
{
    public static GameData data;

    [Serializable]
    public class NewData
    {
        public List<BuildingSerializable> buildingsSerializable = new List<BuildingSerializable>();
    }

    public NewData newData = new NewData();
    /// <summary>The live building scripts; the save keeps newData instead.</summary>
    [NonSerialized] public List<Building> buildingsScripts = new List<Building>();
    /// <summary>The legacy save: a prefab index per tile (-1 empty) and its lifetime.</summary>
    [NonSerialized] public int[,] buildingPos;
    [NonSerialized] public double[,] buildingLifeTime;

    public double money = 100, researchPoints, power;
    public bool soundMuted;
    public bool destroyWarning = true;
    public int offersInt;
    public bool bannerShow = true;
    public int[] unlockedTech = new int[5];
    public int upgradeLevel;
    public int[,] obstaclesPos;
    public float dynamiteTimer, axeTimer;
    public DateTime saveTime;
    public double moneyGain, researchGain;

    public static void Load()
    {
        data = Serializer.LoadfromPlayerPrefs<GameData>("newData") ?? new GameData();
        data.buildingPos = Serializer.LoadfromPlayerPrefs<int[,]>("buildingPos") ?? Filled(-1);
        data.buildingLifeTime = Serializer.LoadfromPlayerPrefs<double[,]>("buildingLifeTime") ?? new double[120, 120];
    }

    public void NewSave()
    {
        Serializer.SavetoPlayerPrefs("newData", this);
    }

    /// <summary>A 120 by 120 tile array holding one value everywhere.</summary>
    public static int[,] Filled(int value)
    {
        var array = new int[120, 120];
        for (int i = 0; i < 120; i++)
            for (int j = 0; j < 120; j++)
                array[i, j] = value;
        return array;
    }
}
