using UnityEngine;

/// <summary>
/// The build list: its buttons pick the building to place and enter build mode.
/// </summary>
public class BuildGUI : MonoBehaviour
{
    public static BuildGUI Instance;
    public int buildingNumber;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A button of the build list: hides the list and starts placing that building.
    /// </summary>
    public void SelectBuilding(int number)
    {
        buildingNumber = number;
        Reactor.GUI.Instance.buildPanelAnim.SetTrigger("Hide");
        Reactor.GUI.Instance.buildPanelOpen = false;
        Reactor.GUI.Instance.buildMode = true;
        Reactor.GUI.Instance.exitBuildModeButton.SetActive(true);
    }
}
