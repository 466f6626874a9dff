using System.Text;
using EasyMobile;
using UnityEngine;

/// <summary>
/// Keeps a copy of the save in the signed-in player's cloud slot.
/// </summary>
public class CloudSaver : MonoBehaviour
{
    public static CloudSaver Instance;
    private const string SlotName = "reactor_save";

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// After sign-in: saves, then writes the save to the cloud slot.
    /// </summary>
    public void AuthenticatedCallback()
    {
        SavingScript.Instance.SaveAllData(false);
        GameServices.SavedGames.WriteSavedGameData(SlotName, Encoding.UTF8.GetBytes(PlayerPrefs.GetString("newData")), error =>
        {
            if (error != null)
                Debug.Log("Cloud save failed: " + error);
        });
    }
}
