/*
 * Lets the player mark grid tiles with frames, either by tapping or by holding and then dragging,
 * and then turns the marked tiles into buildings or removes the buildings standing on them; it
 * also restores and saves the placed buildings. Start fills a 120 by 120 tile table and builds a
 * price list indexed by building number. It then loads from either the newer serialized list or
 * the older per-tile arrays in GameData. While build or delete mode is on, Update sends the first
 * touch to PlaceFrame or PlaceDeleteFrame, which add or remove entries in framesDict, and shows
 * the cost of the marked tiles. The confirm and cancel actions run coroutines that spend money,
 * create or destroy buildings, keep buildingsPos and GameData.data.buildingsScripts in step, and
 * clear framesDict.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using Random = UnityEngine.Random;
using UnityEngine.UI;

/// <summary>
/// Tile keys are whole numbers from -60 to 59 on each axis. Tile (x, y) has its centre at world
/// (x*32-16, y*32-16), so each tile is 32 world units wide and tile 0 covers world coordinates from
/// -32 up to 0.
/// </summary>
public class BuildingSystem : MonoBehaviour
{
    // Singleton
    public static BuildingSystem Instance = null;
    /// <summary>
    /// Set to true at the end of Load or NewLoad, whichever Start chose. It never goes back to
    /// false in this class.
    /// </summary>
    public static bool BUILDINGS_SYSTEM_LOADED;

    /// <summary>
    /// Marker instantiated on a tile chosen for building; framesDict tracks each live copy.
    /// </summary>
    public GameObject frame_prefab;
    public GameObject errorFrame_prefab;
    /// <summary>
    /// Marker instantiated on an occupied tile chosen for removal; it shares framesDict with the
    /// build markers.
    /// </summary>
    public GameObject deleteFrame_prefab;
    public GameObject confirmBuildPanel;
    public GameObject confirmDeletePanel;
    public GameObject exitBuildModeButton;
    public GameObject gridGO;
    public GameObject tutorialCanvas;
    public GameObject actionIcon;
    /// <summary>
    /// While true, the next frame placed also shows the confirm panel and hides the HUD button.
    /// Every path that clears framesDict sets it back to true, so this happens once per selection.
    /// </summary>
    private bool firstFrame = true;

    /// <summary>
    /// Indexed by building number. BuildGUI.Instance.buildingNumber, the buildingType of saved
    /// entries and the values in the older buildingPos array all select a prefab from this list.
    /// </summary>
    public List<GameObject> object_prefabs;

    /// <summary>
    /// Filled by AddPricesToList and read with BuildGUI.Instance.buildingNumber, so position n
    /// holds the price of the building at object_prefabs[n].
    /// </summary>
    private List<double> buildingsPrices;

    /// <summary>
    /// Tile index of the touch being handled, worked out as floor(world / 32) + 1 on each axis.
    /// </summary>
    private int actualBuildPositionX;
    private int actualBuildPositionY;

    /// <summary>
    /// Last frame instantiated; framesDict, not this field, is used to find frames later.
    /// </summary>
    private GameObject frame;

    /// <summary>
    /// Start gives every in-range tile a key whose value is null, so an in-range lookup by indexer
    /// finds a key and means no building when the value is null. A tile outside -60..59 has no key,
    /// so indexing it throws KeyNotFoundException.
    /// </summary>
    public Dictionary<Vector2, Building> buildingsPos;
    /// <summary>
    /// Tiles marked in the current mode, each mapped to its frame object. Update multiplies its
    /// count by the selected price to get the displayed cost.
    /// </summary>
    public Dictionary<Vector2, GameObject> framesDict;
    public TextMeshProUGUI buildCostText;

    /// <summary>
    /// Screen-space positions where the touch began and where it was last read. Their distance
    /// separates a tap or a pan from a held edit.
    /// </summary>
    private Vector3 cameraStartPoint;
    private Vector3 cameraEndPoint;

    private int goType;
    /// <summary>
    /// Written by GetLifeTime.
    /// </summary>
    private double currentLifeTime;
    /// <summary>
    /// Recomputed by Update on every frame a mode is on. PlaceBuildingsCoroutine checks the money
    /// against the last value computed.
    /// </summary>
    private double buildCost;

    /// <summary>
    /// Hold counter that grows while the finger stays still. Reaching touchTimerTime turns later
    /// movement into painting or erasing frames instead of panning.
    /// </summary>
    private float touchTimer;
    private float touchTimerTime = 0.5f;

    /// <summary>
    /// Decided when a touch begins. When it is false, the hold and tap handling for that touch is
    /// skipped.
    /// </summary>
    private bool canTouch;

    private Animator confirmBuildPanelAnim;
    private Animator confirmDeletePanelAnim;

    /// <summary>
    /// Chosen when a touch begins: if the starting tile already has a frame, the gesture erases
    /// frames, and otherwise it adds them. So one gesture never both adds and removes.
    /// </summary>
    public bool eraseFrames;
    public bool addFrames;
    /// <summary>
    /// Set to true while a held drag is editing frames. Set back to false when the hold ends, when
    /// an early move travels far, or when a selection finishes.
    /// </summary>
    public bool blockCamera;

    /// <summary>
    /// Pixel distance between cameraStartPoint and cameraEndPoint, compared with a tenth of the
    /// screen width.
    /// </summary>
    private float touchDistance;

    public Sprite plusSprite;
    public Sprite minusSprite;
    /// <summary>
    /// Shows plusSprite when frames are being added and minusSprite when they are being removed.
    /// </summary>
    private SpriteRenderer actionIconRender;

    private List<Vector2> keys;
    private string newstr;

    /// <summary>
    /// Runs before Start, so the dictionaries, the price list and the animators exist before
    /// loading or touch handling uses them.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        framesDict = new Dictionary<Vector2, GameObject>();
        buildingsPos = new Dictionary<Vector2, Building>();
        buildingsPrices = new List<double>();
        confirmBuildPanelAnim = confirmBuildPanel.GetComponent<Animator>();
        confirmDeletePanelAnim = confirmDeletePanel.GetComponent<Animator>();
        actionIconRender = actionIcon.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // 120 values per axis, from -60 to 59, giving 14,400 empty tiles. The loaders and the
        // touch code index this table directly.
        for (int i = -60; i < 60; i++)
        {
            for (int j = -60; j < 60; j++)
            {
                buildingsPos.Add(new Vector2(i, j), null);
            }
        }
        // Prices must be in place before the first Update computes a cost.
        AddPricesToList();

        // A stored newData key selects the serialized list format; without it, the older per-tile
        // arrays are read.
        if (PlayerPrefs.HasKey("newData"))
        {
            NewLoad();
        }
        else
        {
            Load();
        }

    }

    /// <summary>
    /// Copies a saved lifetime onto the component that matches the prefab name with the clone
    /// suffix removed. Names not listed keep their prefab default. Only the wind turbine also
    /// refreshes its life bar here.
    /// </summary>
    void ChangeObjectLifeTime(string name, GameObject gobject, double currentLifeTime)
    {
        switch (name)
        {
            case "WindPlant_Tile":
                gobject.GetComponent<WindTurbine>().lifetime = currentLifeTime;
                gobject.GetComponent<WindTurbine>().UpdateLifeBar();
                break;
            case "CoalPlant_Tile":
                gobject.GetComponent<CoalBurner>().lifetime = currentLifeTime;
                break;
            case "GasPlant_Tile":
                gobject.GetComponent<GasBurner>().lifetime = currentLifeTime;
                break;
            case "NuclearReactor_Tile":
                gobject.GetComponent<NuclearReactor>().lifetime = currentLifeTime;
                break;
            case "ThermoNuclearReactor_Tile":
                gobject.GetComponent<ThermoNuclear>().lifetime = currentLifeTime;
                break;
            case "FusionReactor_Tile 1":
                gobject.GetComponent<FusionReactor>().lifetime = currentLifeTime;
                break;
            case "Tokamak_Tile":
                gobject.GetComponent<Tokamak>().lifetime = currentLifeTime;
                break;
            case "Stellarator_Tile":
                gobject.GetComponent<Stellerator>().lifetime = currentLifeTime;
                break;
            case "SolarPlant_Tile":
                gobject.GetComponent<SolarPanel>().lifetime = currentLifeTime;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the serialized list from scratch out of GameData.data.buildingsScripts, so only
    /// buildings registered there get saved. Each entry keeps the lifetime, the type and the tile
    /// coordinates, and NewSave then writes the data.
    /// </summary>
    public void Save()
    {
        GameData.data.newData.buildingsSerializable.Clear();
        foreach (Building value in GameData.data.buildingsScripts)
        {
            GameData.data.newData.buildingsSerializable.Add(new BuildingSerializable() { lifetime = value.lifetime, buildingType = value.buildingType, x = value.x, y = value.y });
        }
        GameData.data.NewSave();
    }


    /// <summary>
    /// Reads the older format: arrays indexed by tile plus 60, so tile (-60, -60) is [0, 0]. A
    /// value of 0 or more is a prefab index, and a negative value means the tile is empty.
    /// </summary>
    public void Load()
    {
        // The keys are copied because the loop removes and re-adds table entries, which would
        // break enumeration of the live key collection.
        List<Vector2> keys = new List<Vector2>(buildingsPos.Keys);
        foreach (Vector2 key in keys)
        {
            if (GameData.data.buildingPos[(int)key.x + 60, (int)key.y + 60] >= 0)
            {
                // Tile centre; for example, tile (3, -2) lands at world (80, -80), the same point
                // a frame on that tile uses.
                Vector2 pos = new Vector2(key.x * 32 - 16, key.y * 32 - 16);
                GameObject newBuilding = Instantiate(object_prefabs[GameData.data.buildingPos[(int)key.x + 60, (int)key.y + 60]], pos, Quaternion.identity);
                // Removing and then adding under the same key replaces the null placeholder with
                // the new building.
                buildingsPos.Remove(key);
                Building building = newBuilding.GetComponent<Building>();
                building.x = (int)key.x;
                building.y = (int)key.y;
                buildingsPos.Add(key, building);
                GameData.data.buildingsScripts.Add(building);
                string name = newBuilding.name;
                // Instantiate names the copy after its prefab with "(Clone)" appended, which is
                // seven characters. This step recovers the prefab name that ChangeObjectLifeTime
                // switches on.
                name = name.Remove(name.Length - 7);
                ChangeObjectLifeTime(name, newBuilding, GameData.data.buildingLifeTime[(int)key.x + 60, (int)key.y + 60]);
            }
        }
        BUILDINGS_SYSTEM_LOADED = true;
    }

    /// <summary>
    /// Clears the registry first so it ends up holding only the loaded buildings. Each Building is
    /// set up with its saved lifetime, type and tile before it goes into the table. The loaded flag
    /// is set even when no newData key exists.
    /// </summary>
    public void NewLoad()
    {
        if (PlayerPrefs.HasKey("newData"))
        {
            GameData.data.buildingsScripts.Clear();
            foreach (BuildingSerializable value in GameData.data.newData.buildingsSerializable)
            {
                Vector2 position = new Vector2(value.x * 32 - 16, value.y * 32 - 16);
                GameObject newBuilding = Instantiate(object_prefabs[value.buildingType], position, Quaternion.identity);
                Building building = newBuilding.GetComponent<Building>();
                building.SetUp(value.lifetime, value.buildingType, value.x, value.y);
                // Removing a missing key does nothing, so a saved tile outside the grid is simply
                // added as a new key.
                buildingsPos.Remove(new Vector2(value.x, value.y));
                buildingsPos.Add(new Vector2(value.x, value.y), building);
                GameData.data.buildingsScripts.Add(building);
            }
        }
        BUILDINGS_SYSTEM_LOADED = true;
    }
    // Update is called once per frame
    void Update()
    {
        // Outside both modes nothing runs, so framesDict and the cost text change only while a
        // mode is on.
        if (!Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode)
        {
            return;
        }

        if (Reactor.GUI.Instance.buildMode)
        {
            PlaceFrame();
        }
        else if (Reactor.GUI.Instance.deleteMode)
        {
            PlaceDeleteFrame();
        }

        // For example, a price of 500 with 12 marked tiles gives 6,000; with no marks the cost is
        // 0.
        buildCost = buildingsPrices[BuildGUI.Instance.buildingNumber] * framesDict.Count;

        // The 0.01 margin lets a cost that equals the money within rounding count as affordable;
        // PlaceBuildingsCoroutine uses the same test.
        if (buildCost > StatsManager.Instance.money + 0.01f)
        {
            buildCostText.color = Color.red;
        }
        else
        {
            buildCostText.color = Color.white;
        }

        buildCostText.text = string.Format("{0}: {1}",
            StatsManager.languageManager.GetTextValue("STRING_BUILD_BUILDCOST").ToUpper(),
            Reactor.GUI.Instance.IntegerSystem(buildCost, true));
    }

    /// <summary>
    /// Handles the first touch in build mode. A short tap toggles one tile. Holding still until
    /// touchTimer reaches touchTimerTime and then dragging adds or erases a frame on every tile
    /// passed over. A long move before the hold completes resets the hold and leaves blockCamera
    /// false.
    /// </summary>
    void PlaceFrame()
    {

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && Reactor.GUI.Instance.buildMode)
            {
                cameraStartPoint = Input.GetTouch(0).position;
                // A touch that starts over UI gets canTouch false, so it cannot tap or hold-edit
                // tiles.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    canTouch = false;
                }
                else
                {
                    canTouch = true;
                }

                Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Snaps to the centre of the 32-unit cell, and the next two lines turn that centre
                // into a tile index. For example, world x 40 gives centre 48 and tile 2, and world
                // x -40 gives centre -48 and tile -1.
                Vector3 StartBuildPosition = new Vector3(Mathf.Floor(position.x / 32) * 32 + 16, Mathf.Floor(position.y / 32) * 32 + 16, 0);

                actualBuildPositionX = ((int)StartBuildPosition.x + 16) / 32;
                actualBuildPositionY = ((int)StartBuildPosition.y + 16) / 32;

                // The gesture mode depends only on the tile under the finger when the touch
                // starts.
                if (!framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)))
                {
                    addFrames = true;
                    eraseFrames = false;
                }
                else
                {
                    addFrames = false;
                    eraseFrames = true;
                }
            }
        }

        if (Input.touchCount > 0 && Reactor.GUI.Instance.buildMode)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) //Pokud se hráč zrovna hýbe prstem po obrazovce
            {
                // Editing starts only once this touch has passed the hold threshold.
                if (canTouch && touchTimer >= touchTimerTime)
                {
                    blockCamera = true; //Nastavím pohyb kamery na false (nemůže se hýbat)
                    cameraEndPoint = Input.GetTouch(0).position; //Vezmu pozici myši z toho místa kliknutí
                    touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 StartBuildPosition = new Vector3(Mathf.Floor(position.x / 32) * 32 + 16, Mathf.Floor(position.y / 32) * 32 + 16, 0);
                    actualBuildPositionX = ((int)StartBuildPosition.x + 16) / 32;
                    actualBuildPositionY = ((int)StartBuildPosition.y + 16) / 32;

                    actionIcon.SetActive(true);
                    actionIcon.transform.position = position + new Vector2(-40, 20);

                    // The buildingsPos lookup comes first, so the tile must have a table key. A
                    // frame is added only to an empty, unmarked tile that Grid.Instance.map lists,
                    // and only in an adding gesture.
                    if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] == null
                        && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                        && Grid.Instance.map.Contains(new Vector2(actualBuildPositionX, actualBuildPositionY))
                        && addFrames)
                    {
                        if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            actionIconRender.sprite = plusSprite;
                            frame = Instantiate(frame_prefab, StartBuildPosition, Quaternion.identity);
                            framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                            // The confirm panel and the HUD change fire only for the first frame
                            // since the last clear.
                            if (firstFrame)
                            {
                                confirmBuildPanelAnim.SetTrigger("Show");
                                Reactor.GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                            }
                            firstFrame = false;

                            exitBuildModeButton.SetActive(false);

                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                    }
                    else if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                    {
                        // Removing both the object and the entry keeps the framesDict count, and
                        // so the shown cost, equal to the visible frames.
                        if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            actionIconRender.sprite = minusSprite;
                            Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                            framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                    }
                }
                else if (touchDistance > Screen.width / 10) // Pokud je vzdálenost dvou pozic kliknutí větší než 1/10 obrazovky tak mi canMove
                {
                    // When the finger has moved far without completing a hold, the touch counts as
                    // a pan: the hold count resets and the icon hides.
                    touchTimer = 0;
                    blockCamera = false;
                    actionIcon.SetActive(false);
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Stationary && canTouch)
            {
                // Grows by 0.1 for each frame the finger stays still, so the 0.5 threshold counts
                // frames rather than seconds: about five still frames are enough to start editing.
                touchTimer += 0.1f;

                if (touchTimer >= touchTimerTime)
                {
                    // Once the hold is reached, the icon follows the finger and shows whether this
                    // gesture adds or erases.
                    actionIcon.SetActive(true);
                    actionIcon.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector2(-40, 20);

                    if (addFrames)
                    {
                        actionIconRender.sprite = plusSprite;
                    }
                    else if (eraseFrames)
                    {
                        actionIconRender.sprite = minusSprite;
                    }
                }
            }

            // On release, a completed hold simply ends editing. Otherwise, a release less than a
            // tenth of the screen width from the start counts as a tap on that tile.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && canTouch)
            {
                cameraEndPoint = Input.GetTouch(0).position;
                touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint); // Zjistím vzdálenost x pixelů
                if (touchTimer >= touchTimerTime)
                {
                    touchTimer = 0;
                    blockCamera = false;
                    actionIcon.SetActive(false);
                }
                else if (touchDistance < Screen.width / 10)
                {
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 StartBuildPosition = new Vector3(Mathf.Floor(position.x / 32) * 32 + 16, Mathf.Floor(position.y / 32) * 32 + 16, 0);
                    actualBuildPositionX = ((int)StartBuildPosition.x + 16) / 32;
                    actualBuildPositionY = ((int)StartBuildPosition.y + 16) / 32;
                    // The hold count is reset so the next touch starts from zero.
                    touchTimer = 0;

                    // Same conditions as the drag path, without the UI check, and only the tapped
                    // tile is toggled.
                    if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] == null
                        && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                        && Grid.Instance.map.Contains(new Vector2(actualBuildPositionX, actualBuildPositionY))
                        && addFrames)
                    {
                        frame = Instantiate(frame_prefab, StartBuildPosition, Quaternion.identity);
                        framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                        if (firstFrame)
                        {
                            confirmBuildPanelAnim.SetTrigger("Show");
                            Reactor.GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                        }
                        firstFrame = false;

                        exitBuildModeButton.SetActive(false);

                        Sound.Instance.PlaceFrameAndRenewSound();

                    }
                    else if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                    {
                        Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                        framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                        Sound.Instance.PlaceFrameAndRenewSound();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Delete-mode counterpart of PlaceFrame. It marks only tiles that hold a building, using
    /// deleteFrame_prefab and the delete confirm panel. Erasing is tested before adding. The drag
    /// path checks neither canTouch nor UI, and the still-finger counter grows even when canTouch
    /// is false.
    /// </summary>
    void PlaceDeleteFrame()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && Reactor.GUI.Instance.deleteMode)
            {
                cameraStartPoint = Input.GetTouch(0).position;
                // Here canTouch depends on the selected object: the touch is ignored while
                // something without a Building component is selected.
                if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null &&
                    EventSystem.current.currentSelectedGameObject.GetComponent<Building>() == null)
                {
                    canTouch = false;
                }
                else
                {
                    canTouch = true;
                }

                Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 StartBuildPosition = new Vector3(Mathf.Floor(position.x / 32) * 32 + 16, Mathf.Floor(position.y / 32) * 32 + 16, 0);

                actualBuildPositionX = ((int)StartBuildPosition.x + 16) / 32;
                actualBuildPositionY = ((int)StartBuildPosition.y + 16) / 32;

                if (!framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)))
                {
                    addFrames = true;
                    eraseFrames = false;
                }
                else
                {
                    addFrames = false;
                    eraseFrames = true;
                }
            }
        }

        if (Input.touchCount > 0 && Reactor.GUI.Instance.deleteMode)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) //Pokud se hráč zrovna hýbe prstem po obrazovce
            {
                // Past the hold threshold, moving the finger edits delete marks on every tile it
                // passes.
                if (touchTimer >= touchTimerTime)
                {
                    blockCamera = true; //Nastavím pohyb kamery na false (nemůže se hýbat)
                    cameraEndPoint = Input.GetTouch(0).position; //Vezmu pozici myši z toho místa kliknutí
                    touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);

                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 StartBuildPosition = new Vector3(Mathf.Floor(position.x / 32) * 32 + 16, Mathf.Floor(position.y / 32) * 32 + 16, 0);

                    actualBuildPositionX = ((int)StartBuildPosition.x + 16) / 32;
                    actualBuildPositionY = ((int)StartBuildPosition.y + 16) / 32;

                    actionIcon.SetActive(true);
                    actionIcon.transform.position = position + new Vector2(-40, 20);

                    // Tiles are unmarked only when this gesture began on a marked tile.
                    if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                    {
                        actionIconRender.sprite = minusSprite;
                        Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                        framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                        Sound.Instance.PlaceFrameAndRenewSound();
                    }
                    else if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] != null
                        && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                        && addFrames)
                    {
                        actionIconRender.sprite = plusSprite;
                        // A mark can be added only where buildingsPos holds a building, so no
                        // Grid.Instance.map check is made.
                        frame = Instantiate(deleteFrame_prefab, StartBuildPosition, Quaternion.identity);
                        framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                        // The delete panel, not the build panel, is shown on the first mark.
                        if (firstFrame)
                        {
                            confirmDeletePanelAnim.SetTrigger("Show");
                            Reactor.GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                        }
                        firstFrame = false;
                        Sound.Instance.PlaceFrameAndRenewSound();
                    }
                }
                // Pokud je vzdálenost dvou pozic kliknutí větší než 1/10 obrazovky tak mi canMove
                else if (touchDistance > Screen.width / 10)
                {
                    touchTimer = 0;
                    blockCamera = false;
                    actionIcon.SetActive(false);
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                // Counts still frames the same way as in build mode, about five to reach 0.5.
                touchTimer += 0.1f;

                if (canTouch && touchTimer >= touchTimerTime)
                {
                    actionIcon.SetActive(true);
                    actionIcon.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector2(-40, 20);

                    if (addFrames)
                    {
                        actionIconRender.sprite = plusSprite;
                    }
                    else if (eraseFrames)
                    {
                        actionIconRender.sprite = minusSprite;
                    }
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended && canTouch)
            {
                cameraEndPoint = Input.GetTouch(0).position;
                touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint); // Zjistím vzdálenost x pixelů
                if (touchTimer >= touchTimerTime)
                {
                    touchTimer = 0;
                    blockCamera = false;
                    actionIcon.SetActive(false);
                }
                else if (touchDistance < Screen.width / 10)
                {
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 StartBuildPosition = new Vector3(Mathf.Floor(position.x / 32) * 32 + 16, Mathf.Floor(position.y / 32) * 32 + 16, 0);
                    actualBuildPositionX = ((int)StartBuildPosition.x + 16) / 32;
                    actualBuildPositionY = ((int)StartBuildPosition.y + 16) / 32;
                    touchTimer = 0;

                    // A tap removes an existing mark first; otherwise it marks the tapped
                    // building.
                    if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                    {
                        Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                        framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                        Sound.Instance.PlaceFrameAndRenewSound();
                    }
                    else if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] != null
                        && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                        && addFrames)
                    {
                        frame = Instantiate(deleteFrame_prefab, StartBuildPosition, Quaternion.identity);
                        framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                        if (firstFrame)
                        {
                            confirmDeletePanelAnim.SetTrigger("Show");
                            Reactor.GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                        }
                        firstFrame = false;
                        Sound.Instance.PlaceFrameAndRenewSound();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called from the delete confirm action. The work runs as a coroutine so a large selection is
    /// spread over frames.
    /// </summary>
    public void DeleteBuildings()
    {
        StartCoroutine(DeleteBuildingsCoroutine());
    }
    IEnumerator DeleteBuildingsCoroutine()
    {
        // The sound and the hiding panel start at once, before any building is removed.
        Sound.Instance.DeleteSound();
        confirmDeletePanelAnim.SetTrigger("Hide");

        // Aims to finish in about 30 frames: 95 marked tiles give 3 actions per frame, and fewer
        // than 30 tiles give 0, which is raised to 1 below.
        int actionsPerFrame = (int)(framesDict.Count / 30f);

        if (actionsPerFrame == 0)
        {
            actionsPerFrame = 1;
        }

        int i = 0;
        // Each marked tile is expected to hold a building, since delete marks are placed only on
        // occupied tiles. Setting the entry to null lets the tile be built on again.
        foreach (var vector in new List<Vector2>(framesDict.Keys))
        {
            // Unregistering before destroying keeps Save from storing a building that no longer
            // exists.
            GameData.data.buildingsScripts.Remove(buildingsPos[vector]);
            Destroy(buildingsPos[vector].gameObject);
            buildingsPos[vector] = null;
            // The counter carries on across both loops, so the pacing covers buildings and frames
            // together.
            ++i;
            if (i % actionsPerFrame == 0)
            {
                yield return null;
            }
        }
        // The marks go only after every marked building has been handled.
        foreach (var go in new List<GameObject>(framesDict.Values))
        {
            Destroy(go);
            ++i;
            if (i % actionsPerFrame == 0)
            {
                yield return null;
            }
        }

        yield return null;

        // Clearing happens only after both loops have finished. The loops walk copies of
        // framesDict, because a tile touched while they yield still adds or removes a mark.
        framesDict.Clear();
        // Leaving delete mode here stops Update from handling touches until a mode is turned on
        // again.
        Reactor.GUI.Instance.deleteMode = false;
        Reactor.GUI.Instance.ShowButtons();
        tutorialCanvas.SetActive(false);
        firstFrame = true;
    }

    /// <summary>
    /// Called from the build confirm action; the placement runs as a coroutine spread over frames.
    /// </summary>
    public void PlaceBuilding()
    {
        StartCoroutine(PlaceBuildingsCoroutine());
    }

    /// <summary>
    /// Checks the whole cost once, up front, then charges one price per tile as each building is
    /// created. The frame-pacing rule is the same as in DeleteBuildingsCoroutine.
    /// </summary>
    IEnumerator PlaceBuildingsCoroutine()
    {
        if (buildCost <= StatsManager.Instance.money + 0.01f)
        {
            Sound.Instance.BuildSound();
            confirmBuildPanelAnim.SetTrigger("Hide");

            int actionsPerFrame = (int)(framesDict.Count / 30f);

            if (actionsPerFrame == 0)
            {
                actionsPerFrame = 1;
            }

            int i = 0;
            foreach (var vector in new List<Vector2>(framesDict.Keys))
            {
                // Each tile is charged the price of the building number selected at that moment,
                // the same price Update used for buildCost.
                StatsManager.Instance.money -= buildingsPrices[BuildGUI.Instance.buildingNumber];
                // Placed at the tile centre; for example, tile (2, 1) goes to (48, 16).
                GameObject building = Instantiate(object_prefabs[BuildGUI.Instance.buildingNumber],
                    new Vector2(vector.x * 32 - 16, vector.y * 32 - 16), Quaternion.identity);
                // Registers the new building in the table and in buildingsScripts, so it blocks
                // further frames there and is included by Save.
                AddBuildingToTable(building, (int)vector.x, (int)vector.y);
                ++i;
                if (i % actionsPerFrame == 0)
                {
                    yield return null;
                }
            }
            foreach (var go in new List<GameObject>(framesDict.Values))
            {
                Destroy(go);
                ++i;
                if (i % actionsPerFrame == 0)
                {
                    yield return null;
                }
            }

            // Clearing the marks and leaving build mode returns to the state a new selection
            // starts from.
            framesDict.Clear();
            Reactor.GUI.Instance.buildMode = false;
            Reactor.GUI.Instance.ShowButtons();
            // Refreshes the money display after the deductions.
            Reactor.GUI.Instance.UpdateTexts("MoneyText");
            exitBuildModeButton.SetActive(false);
            tutorialCanvas.SetActive(false);
            firstFrame = true;
            blockCamera = false;
        }
        else
        {
            // When money is short, nothing is spent, and the marks and build mode remain so the
            // player can adjust the selection.
            StartCoroutine(Reactor.GUI.Instance.ShowMessage(
            StatsManager.languageManager.GetTextValue(
               "STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }

    /// <summary>
    /// Cancels a build selection: the marks are removed with no building placed and no money
    /// charged.
    /// </summary>
    public void DeleteFramesIfExitBuildMode()
    {
        StartCoroutine(DeleteFramesIfExitBuildModeCoroutine());
    }
    IEnumerator DeleteFramesIfExitBuildModeCoroutine()
    {
        confirmBuildPanelAnim.SetTrigger("Hide");

        // Same pacing as the other coroutines: about 30 frames, with at least one frame destroyed
        // per step.
        int actionsPerFrame = (int)(framesDict.Count / 30f);

        if (actionsPerFrame == 0)
        {
            actionsPerFrame = 1;
        }

        int i = 0;
        foreach (var go in framesDict.Values)
        {
            Destroy(go);
            ++i;
            if (i % actionsPerFrame == 0)
            {
                yield return null;
            }
        }

        // The dictionary is cleared only after the last frame object has been destroyed.
        framesDict.Clear();
        firstFrame = true;
        // Releases blockCamera in case a held drag left it set.
        blockCamera = false;
    }

    /// <summary>
    /// Cancels a delete selection: the marks are removed and every building stays. Unlike the build
    /// version, it does not touch blockCamera.
    /// </summary>
    public void DeleteFramesIfExitDeleteMode()
    {
        StartCoroutine(DeleteFramesIfExitDeleteModeCoroutine());
    }
    IEnumerator DeleteFramesIfExitDeleteModeCoroutine()
    {
        confirmDeletePanelAnim.SetTrigger("Hide");

        int actionsPerFrame = (int)(framesDict.Count / 30f);

        if (actionsPerFrame == 0)
        {
            actionsPerFrame = 1;
        }

        int i = 0;
        foreach (var go in framesDict.Values)
        {
            Destroy(go);
            ++i;
            if (i % actionsPerFrame == 0)
            {
                yield return null;
            }
        }

        framesDict.Clear();
        firstFrame = true;
    }

    /// <summary>
    /// Removes every building in the -60..59 grid. Each one is unregistered from buildingsScripts
    /// before it is destroyed, and its tile is left null. framesDict and the modes are not changed.
    /// </summary>
    public void BonusResetBuildings()
    {
        for (int i = -60; i < 60; i++)
        {
            for (int j = -60; j < 60; j++)
            {
                if (buildingsPos[new Vector2(i, j)] != null)
                {
                    GameData.data.buildingsScripts.Remove(buildingsPos[new Vector2(i, j)]);
                    Destroy(buildingsPos[new Vector2(i, j)].gameObject);
                    buildingsPos[new Vector2(i, j)] = null;
                }
            }
        }
    }

    /// <summary>
    /// Puts the building into the table at its tile, overwriting whatever was stored there, stores
    /// the tile on the Building, and adds it to the registry that Save reads.
    /// </summary>
    void AddBuildingToTable(GameObject gObject, int positionX, int positionY)
    {
        buildingsPos[new Vector2(positionX, positionY)] = gObject.GetComponent<Building>();
        gObject.GetComponent<Building>().x = positionX;
        gObject.GetComponent<Building>().y = positionY;
        GameData.data.buildingsScripts.Add(gObject.GetComponent<Building>());
    }

    /// <summary>
    /// Insertion order is the index: 34 entries, 0 to 33. Entry n is used with building number n in
    /// Update and PlaceBuildingsCoroutine, so the list must line up with object_prefabs.
    /// </summary>
    void AddPricesToList()
    {
        buildingsPrices.Add(StatsManager.Instance.windTurbine.price);
        buildingsPrices.Add(StatsManager.Instance.office1.price);
        buildingsPrices.Add(StatsManager.Instance.office2.price);
        buildingsPrices.Add(StatsManager.Instance.office3.price);
        buildingsPrices.Add(StatsManager.Instance.office4.price);
        buildingsPrices.Add(StatsManager.Instance.office5.price);
        buildingsPrices.Add(StatsManager.Instance.smallResearchCenter.price);
        buildingsPrices.Add(StatsManager.Instance.bigResearchCenter.price);
        buildingsPrices.Add(StatsManager.Instance.battery.price);
        buildingsPrices.Add(StatsManager.Instance.coalMine.price);
        buildingsPrices.Add(StatsManager.Instance.coalBurner.price);
        buildingsPrices.Add(StatsManager.Instance.gasTank.price);
        buildingsPrices.Add(StatsManager.Instance.gasBurner.price);
        buildingsPrices.Add(StatsManager.Instance.smallGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.mediumGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.bigGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.nuclearReactor.price);
        buildingsPrices.Add(StatsManager.Instance.thermoNuclear.price);
        buildingsPrices.Add(StatsManager.Instance.fusionReactor.price);
        buildingsPrices.Add(StatsManager.Instance.tokamak.price);
        buildingsPrices.Add(StatsManager.Instance.stellarator.price);
        buildingsPrices.Add(StatsManager.Instance.solarPanel.price);
        buildingsPrices.Add(StatsManager.Instance.office6.price);
        buildingsPrices.Add(StatsManager.Instance.office7.price);
        buildingsPrices.Add(StatsManager.Instance.theBiggestGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.ufoReactor.price);
        buildingsPrices.Add(StatsManager.Instance.arcReactor.price);
        buildingsPrices.Add(StatsManager.Instance.theBiggestResearchCenter.price);
        buildingsPrices.Add(StatsManager.Instance.cosmicRadiationReactor.price);
        buildingsPrices.Add(StatsManager.Instance.geoThermalReactor.price);
        buildingsPrices.Add(StatsManager.Instance.teslaReactor.price);
        buildingsPrices.Add(StatsManager.Instance.ultraGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.office8.price);
        buildingsPrices.Add(StatsManager.Instance.darkEnergyReactor.price);
    }

    /// <summary>
    /// Maps a prefab name, with the clone suffix removed, to a building number from 0 to 26, or to
    /// -1 for any other name. The result is also left in goType.
    /// </summary>
    int AssignStringtoGO(string name)
    {
        switch (name)
        {
            case "WindPlant_Tile":
                goType = 0;
                break;
            case "Office1_Tile":
                goType = 1;
                break;
            case "Office2_Tile":
                goType = 2;
                break;
            case "Office3_Tile":
                goType = 3;
                break;
            case "Office4_Tile":
                goType = 4;
                break;
            case "Office5_Tile":
                goType = 5;
                break;
            case "ResearchCenter_Small_Tile":
                goType = 6;
                break;
            case "ResearchCenter_Tile":
                goType = 7;
                break;
            case "Battery_Tile":
                goType = 8;
                break;
            case "CoalMine_Tile":
                goType = 9;
                break;
            case "CoalPlant_Tile":
                goType = 10;
                break;
            case "GasTank_Tile":
                goType = 11;
                break;
            case "GasPlant_Tile":
                goType = 12;
                break;
            case "Generator1_Tile":
                goType = 13;
                break;
            case "Generator2_Tile":
                goType = 14;
                break;
            case "Generator3_Tile":
                goType = 15;
                break;
            case "NuclearReactor_Tile":
                goType = 16;
                break;
            case "ThermoNuclearReactor_Tile":
                goType = 17;
                break;
            case "FusionReactor_Tile 1":
                goType = 18;
                break;
            case "Tokamak_Tile":
                goType = 19;
                break;
            case "Stellarator_Tile":
                goType = 20;
                break;
            case "SolarPlant_Tile":
                goType = 21;
                break;
            case "Office6_Tile":
                goType = 22;
                break;
            case "Office7_Tile":
                goType = 23;
                break;
            case "Generator4_Tile":
                goType = 24;
                break;
            case "UFOReactor_Tile":
                goType = 25;
                break;
            case "ArcReactor_Tile":
                goType = 26;
                break;
            default:
                goType = -1;
                break;
        }
        return goType;
    }

    /// <summary>
    /// Returns the building's own lifetime and caches it in currentLifeTime. The name argument
    /// plays no part in the result.
    /// </summary>
    double GetLifeTime(string name, Building building)
    {
        currentLifeTime = building.lifetime;
        return currentLifeTime;
    }
}
