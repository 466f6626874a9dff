using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The stats panel's text: how many buildings of each type stand.
/// </summary>
public class StatsPanel : MonoBehaviour
{
    public TextMeshProUGUI buildingsAmountText;

    public void UpdateBuildingsAmount()
    {
        buildingsAmountText.text = string.Join(", ", GameData.data.buildingsScripts
            .GroupBy(building => building.buildingType)
            .OrderBy(group => group.Key)
            .Select(group => BuildingSystem.Instance.object_prefabs[group.Key].name + ": " + group.Count()));
    }
}
