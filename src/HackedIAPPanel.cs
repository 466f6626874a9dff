using UnityEngine;

/// <summary>
/// Tells the player that a purchase did not come from the store.
/// </summary>
public class HackedIAPPanel : MonoBehaviour
{
    public static HackedIAPPanel Instance;
    public GameObject hackedPanel;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowPanel()
    {
        hackedPanel.SetActive(true);
    }

    public void HidePanel()
    {
        hackedPanel.SetActive(false);
    }
}
