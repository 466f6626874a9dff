using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The upgrade panel: each level adds a tenth to the money production, its price doubling.
/// </summary>
public class UpgradeGUI : MonoBehaviour
{
    public static UpgradeGUI Instance;
    public int level;
    public double basePrice = 100;
    public TextMeshProUGUI upgradeText;

    private void Awake()
    {
        Instance = this;
        level = GameData.data.upgradeLevel;
    }

    private double NextPrice()
    {
        return basePrice * Math.Pow(2, level);
    }

    public void UpgradeTexts()
    {
        upgradeText.text = string.Format(StatsManager.languageManager.GetTextValue("STRING_UPGRADE_PRODUCTION").ToUpper(), level, Reactor.GUI.Instance.IntegerSystem(NextPrice(), true));
    }

    /// <summary>
    /// The upgrade button: pays the next price and raises the level, or says the money is short.
    /// </summary>
    public void Upgrade()
    {
        if (StatsManager.Instance.money >= NextPrice())
        {
            StatsManager.Instance.money -= NextPrice();
            level++;
            UpgradeTexts();
            Reactor.GUI.Instance.UpdateTexts("MoneyText");
        }
        else
        {
            StartCoroutine(Reactor.GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }
}
