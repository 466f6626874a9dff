using TMPro;
using UnityEngine;

/// <summary>
/// The research panel: techs bought with research points. Tech 2 enables the Tesla bonus and tech 3
/// raises its reward.
/// </summary>
public class ResearchGUI : MonoBehaviour
{
    public static ResearchGUI Instance;
    public int[] unlockedTech;
    public double[] techPrices = { 10, 50, 100, 500, 1000 };
    /// <summary>Research points that one purchase gives.</summary>
    public double resPointsIAP = 1000;
    public TextMeshProUGUI iapText;

    private void Awake()
    {
        Instance = this;
        unlockedTech = GameData.data.unlockedTech;
    }

    /// <summary>
    /// A tech's button: pays its research price and unlocks it, or says the research is short.
    /// </summary>
    public void UnlockTech(int tech)
    {
        if (unlockedTech[tech] == 1)
            return;

        if (StatsManager.Instance.researchPoints >= techPrices[tech])
        {
            StatsManager.Instance.researchPoints -= techPrices[tech];
            unlockedTech[tech] = 1;
            Reactor.GUI.Instance.UpdateTexts("ResearchText");
        }
        else
        {
            StartCoroutine(Reactor.GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHRESEARCH").ToUpper()));
        }
    }

    public void UpdateIAPText()
    {
        iapText.text = "+" + Reactor.GUI.Instance.IntegerSystem(resPointsIAP, false) + " " + Purchaser.Instance.LocalizedPrize("resPointsPurchase");
    }
}
