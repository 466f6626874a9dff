/*
 * Obstacle tile that reads its clearing progress from a shared grid, turns into grass at progress
 * 4, otherwise shows a shrinking life bar; tapping opens the removal window.
 */
using UnityEngine;

public class MountainsTile : MonoBehaviour {

    private int actualPosX;
    private int actualPosY;
    public int usage;
    private Vector3 tilePos = new Vector3(0, 0, 0);
    public GameObject lifeBar;
    private Vector2 barPosition;
    private Vector2 barScale;
	
    void Awake () 
    {
        TouchEvents.OnTouch += OnTouch;
    }
    
    private void Start()
    {
        Vector2 position = transform.position;

        // Snaps to the 32-unit cell center; e.g. x = 70 gives 80, then (80+16)/32 = 3 and, with
        // the offset, index 63.
        tilePos = new Vector3(
                Mathf.Floor(position.x / 32) * 32 + 16,
                Mathf.Floor(position.y / 32) * 32 + 16, 0);

        actualPosX = ((int)tilePos.x + 16) / 32;
        actualPosY = ((int)tilePos.y + 16) / 32;

        // The offset of 60 keeps cells below the origin at nonnegative indexes: x = -10 gives
        // center -16, then 0/32 = 0, index 60.
        actualPosX += 60;
        actualPosY += 60;

        if (RemoveObstaclesWindow.Instance.obstaclesPos[actualPosX, actualPosY] == -1)
        {
            RemoveObstaclesWindow.Instance.obstaclesPos[actualPosX, actualPosY] = 0;
            usage = RemoveObstaclesWindow.Instance.obstaclesPos[actualPosX, actualPosY];
        }

        // Progress 4 or more means cleared: grass replaces this tile and the unoffset cell joins
        // the map once.
        if (RemoveObstaclesWindow.Instance.obstaclesPos[actualPosX, actualPosY] >= 4)
        {
            usage = RemoveObstaclesWindow.Instance.obstaclesPos[actualPosX, actualPosY];
            Instantiate(Resources.Load("Grass_Tile"), tilePos, Quaternion.identity);
            if (!Grid.Instance.map.Contains(new Vector2(actualPosX-60, actualPosY-60)))
            {
                Grid.Instance.map.Add(new Vector2(actualPosX-60, actualPosY-60));
            }
            
            Destroy(gameObject);
        }

        UpdateLifeBar();

    }
    void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended && canTouch)
        {
            // Opens the window only for a tap that ended on this collider without dragging,
            // outside build and delete mode.
            if (hit && hit == this.gameObject.GetComponent<Collider2D>() && touchMoved == false && !Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode)
            {
                RemoveObstaclesWindow.Instance.ShowMountainsWindow(tilePos, this.gameObject, this.transform.position);
            }
        }        
    }
    void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }

    public void UpdateLifeBar()
    {
        if (lifeBar != null && RemoveObstaclesWindow.Instance.obstaclesPos[actualPosX, actualPosY] >= 1)
        {
            lifeBar.SetActive(true);
            // E.g. progress 1 gives lerp 0.75: scale 0.75, x = -3.125. Hidden at progress 0.
            float lerp = (4 - RemoveObstaclesWindow.Instance.obstaclesPos[actualPosX, actualPosY]) / 4f;
            barPosition = Vector2.Lerp(new Vector2(- 12.5f, -12.8f), new Vector2(0, -12.8f), lerp);
            barScale = Vector2.Lerp(new Vector2(0, 1f), new Vector2(1, 1f), lerp);
            lifeBar.transform.localPosition = barPosition;
            lifeBar.transform.localScale = barScale;
        }
    }
}
