using UnityEngine;

/// <summary>
/// The window that removes a mountain with dynamite. Each use wears the tile; at four uses it turns
/// to grass and its cell joins the map. The dynamite then needs a cooldown.
/// </summary>
public class RemoveObstaclesWindow : MonoBehaviour
{
    public static RemoveObstaclesWindow Instance;

    /// <summary>Uses per cell, offset by 60 as MountainsTile keeps them; -1 = never seen.</summary>
    public int[,] obstaclesPos;
    /// <summary>Seconds until the tool is ready again.</summary>
    public float dynamiteTimer, axeTimer;
    public float dynamiteCooldown = 120;
    public GameObject mountainsWindow;

    private Vector3 tilePos;
    private GameObject tile;

    private void Awake()
    {
        Instance = this;
        obstaclesPos = GameData.data.obstaclesPos ?? GameData.Filled(-1);
        dynamiteTimer = GameData.data.dynamiteTimer;
        axeTimer = GameData.data.axeTimer;
    }

    private void Update()
    {
        dynamiteTimer = Mathf.Max(0, dynamiteTimer - Time.deltaTime);
        axeTimer = Mathf.Max(0, axeTimer - Time.deltaTime);
    }

    public void ShowMountainsWindow(Vector3 tilePos, GameObject tile, Vector3 position)
    {
        this.tilePos = tilePos;
        this.tile = tile;
        mountainsWindow.SetActive(true);
    }

    public void CloseMountainsWindow()
    {
        mountainsWindow.SetActive(false);
    }

    /// <summary>
    /// The dynamite button: does nothing while cooling down.
    /// </summary>
    public void UseDynamite()
    {
        if (dynamiteTimer > 0 || !tile)
            return;

        // The same cell index as MountainsTile.Start computes from the tile's centre.
        int x = ((int)tilePos.x + 16) / 32 + 60;
        int y = ((int)tilePos.y + 16) / 32 + 60;
        obstaclesPos[x, y]++;
        dynamiteTimer = dynamiteCooldown;

        if (obstaclesPos[x, y] >= 4)
        {
            Instantiate(Resources.Load("Grass_Tile"), tilePos, Quaternion.identity);
            if (!Grid.Instance.map.Contains(new Vector2(x - 60, y - 60)))
                Grid.Instance.map.Add(new Vector2(x - 60, y - 60));
            Destroy(tile);
            CloseMountainsWindow();
        }
        else
        {
            tile.GetComponent<MountainsTile>().UpdateLifeBar();
        }
    }
}
