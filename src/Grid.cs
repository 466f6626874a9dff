using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tiles that can be built on. It starts with the starting area; MapUnlockSystem and cleared
/// obstacles add more.
/// </summary>
public class Grid : MonoBehaviour
{
    public static Grid Instance;
    public List<Vector2> map;

    private void Awake()
    {
        Instance = this;
        map = new List<Vector2>();
        for (int x = -4; x <= 5; x++)
            for (int y = -4; y <= 5; y++)
                map.Add(new Vector2(x, y));
    }
}
