using PrefsSerializer;
using UnityEngine;

/// <summary>
/// The nine areas around the starting area that purchases unlock. An unlocked area's tiles join
/// Grid.map.
/// </summary>
public class MapUnlockSystem : MonoBehaviour
{
    public static MapUnlockSystem Instance;
    public int[] unlockedAreas = new int[9];
    public Animator unlockAreaPanelAnim;
    public Animator specialMPanelAnim;

    // Each area is a block of 10 by 10 tiles; these are the blocks' offsets from the starting
    // area, the last one being the special map.
    private static readonly int[] areaX = { 1, -1, 0, 0, 1, -1, 1, -1, 2 };
    private static readonly int[] areaY = { 0, 0, 1, -1, 1, 1, -1, -1, 0 };

    private void Awake()
    {
        Instance = this;
        unlockedAreas = Serializer.LoadfromPlayerPrefs<int[]>("unlockedAreas") ?? new int[9];
    }

    private void Start()
    {
        CheckUnlockedAreas();
    }

    public void ExitUnlockAreaPanel()
    {
        unlockAreaPanelAnim.SetTrigger("Hide");
    }

    /// <summary>
    /// Adds each unlocked area's tiles to Grid.map, each tile once.
    /// </summary>
    public void CheckUnlockedAreas()
    {
        for (int area = 0; area < unlockedAreas.Length; area++)
        {
            if (unlockedAreas[area] != 1)
                continue;
            for (int x = -4; x <= 5; x++)
            {
                for (int y = -4; y <= 5; y++)
                {
                    Vector2 tile = new Vector2(areaX[area] * 10 + x, areaY[area] * 10 + y);
                    if (!Grid.Instance.map.Contains(tile))
                        Grid.Instance.map.Add(tile);
                }
            }
        }
    }

    public void Save()
    {
        Serializer.SavetoPlayerPrefs("unlockedAreas", unlockedAreas);
        Serializer.SavetoPlayerPrefs("maps", Purchaser.Instance.purchasedMaps);
    }
}
