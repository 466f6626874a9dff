using UnityEngine;

/// <summary>
/// The bonus offer's character; haveNewOffer is set while an offer waits.
/// </summary>
public class Octopus : MonoBehaviour
{
    public static Octopus Instance;
    public bool haveNewOffer;

    private void Awake()
    {
        Instance = this;
    }
}
