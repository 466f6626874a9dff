/*
 * Build creates each script's object in a fixed order, SavingScript first, so the save is in place
 * before the others use it. Script adds the component and fills each of its null public fields of
 * type GameObject, Component, Sprite or AudioClip through Wired. Wired keeps one object per field
 * name in the shared wired dictionary, so fields with the same name in different scripts get the
 * same object. After the scripts, Build adds what no field reaches: child objects, the repeating
 * upgrade button and the mountain tiles, and it hides the panels that start closed. Building
 * prefabs get their script, their type index and the full lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
    /// <summary>
    /// Builds the game scene as the scene file would hold it: one object per script with its
    /// inspector fields wired, each wired object named after its field, plus the prefabs.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>The building prefabs in the order of BuildingSystem.AddPricesToList.</summary>
        static readonly string[] BuildingNames =
        {
            "WindPlant_Tile", "Office1_Tile", "Office2_Tile", "Office3_Tile", "Office4_Tile", "Office5_Tile",
            "ResearchCenter_Small_Tile", "ResearchCenter_Tile", "Battery_Tile", "CoalMine_Tile", "CoalPlant_Tile",
            "GasTank_Tile", "GasPlant_Tile", "Generator1_Tile", "Generator2_Tile", "Generator3_Tile",
            "NuclearReactor_Tile", "ThermoNuclearReactor_Tile", "FusionReactor_Tile 1", "Tokamak_Tile",
            "Stellarator_Tile", "SolarPlant_Tile", "Office6_Tile", "Office7_Tile", "Generator4_Tile",
            "UFOReactor_Tile", "ArcReactor_Tile", "ResearchCenter_Biggest_Tile", "CosmicRadiationReactor_Tile",
            "GeoThermalReactor_Tile", "TeslaReactor_Tile", "Generator5_Tile", "Office8_Tile", "DarkEnergyReactor_Tile"
        };

        /// <summary>
        /// Prefab names that get a Building subclass; any name not listed gets plain Building.
        /// </summary>
        static readonly Dictionary<string, Type> BuildingScripts = new Dictionary<string, Type>
        {
            { "WindPlant_Tile", typeof(WindTurbine) }, { "CoalPlant_Tile", typeof(CoalBurner) },
            { "GasPlant_Tile", typeof(GasBurner) }, { "NuclearReactor_Tile", typeof(NuclearReactor) },
            { "ThermoNuclearReactor_Tile", typeof(ThermoNuclear) }, { "FusionReactor_Tile 1", typeof(FusionReactor) },
            { "Tokamak_Tile", typeof(Tokamak) }, { "Stellarator_Tile", typeof(Stellerator) },
            { "SolarPlant_Tile", typeof(SolarPanel) }
        };

        /// <summary>Tiles that hold a mountain.</summary>
        static readonly Vector2[] Mountains = { new Vector2(6, 1), new Vector2(6, 2), new Vector2(-5, 0) };
        /// <summary>
        /// Each building prefab starts with this lifetime, and WindTurbine measures its bar against
        /// it.
        /// </summary>
        const double FullLifetime = 1000;

        /// <summary>
        /// Objects made for wiring, keyed by the field name that first asked for them; a later
        /// request with the same name gets the same object back.
        /// </summary>
        static readonly Dictionary<string, Object> wired = new Dictionary<string, Object>();

        /// <summary>Clears the engine and builds the scene; the caller loads it.</summary>
        public static void Build()
        {
            Engine.Reset();
            // Cleared so a second Build makes fresh objects and reuses none from the previous
            // scene.
            wired.Clear();

            // Their Awake runs first: the save is loaded before anything reads it.
            Script<SavingScript>();
            StatsManager stats = Script<StatsManager>();
            Reactor.GUI gui = Script<Reactor.GUI>();
            Script(typeof(StatsPanel), gui.gameObject);
            // Script does not wire TextAsset fields, so the start texts are set here by hand.
            gui.TextFile = (TextAsset)Resources.Load("StartTexts");
            BuildingSystem buildingSystem = Script<BuildingSystem>();
            buildingSystem.frame_prefab = Prefab("Frame");
            buildingSystem.errorFrame_prefab = Prefab("ErrorFrame");
            buildingSystem.deleteFrame_prefab = Prefab("DeleteFrame");
            // Select also passes each name's index, so a building's type is its position in
            // BuildingNames: "Battery_Tile" gets type 8.
            buildingSystem.object_prefabs = BuildingNames.Select(BuildingPrefab).ToList();
            // Registered under the name that RemoveObstaclesWindow.UseDynamite loads when a
            // mountain is cleared.
            Resources.Register("Grass_Tile", Prefab("Grass_Tile"));

            foreach (Type type in new[]
            {
                typeof(BuildGUI), typeof(Grid), typeof(Sound), typeof(MapUnlockSystem), typeof(RemoveObstaclesWindow),
                typeof(TouchEvents), typeof(NotifySystem), typeof(ResearchGUI), typeof(UpgradeGUI), typeof(HackedIAPPanel),
                typeof(Octopus), typeof(CloudSaver), typeof(SocialPlatforms), typeof(Notifications), typeof(FyberAds),
                typeof(Purchaser), typeof(RewardedAdsController), typeof(HinduNumeralsButton), typeof(ScreenshotsManager),
                typeof(HeightIphoneX)
            })
                Script(type);

            // Every object UIObject makes carries an Animator, so the wired chronoPanel has one to
            // read.
            stats.chronoPanelAnim = gui.chronoPanel.GetComponent<Animator>();
            // Children that no field refers to are made by name and given the components their
            // scripts use.
            Child(gui.tutorialCanvas, "tutorialHand").AddComponent<HandBlink>();
            GameObject contactText = Child(gui.contactPanel, "contactText");
            contactText.AddComponent<TextMeshProUGUI>();
            contactText.AddComponent<AlignRightWhenArabic>();
            // Wired returns the object that RemoveObstaclesWindow's mountainsWindow field already
            // received, because it is keyed by the same name.
            Wired<GameObject>("mountainsWindow").AddComponent<HideBannerOnEnable>();

            // The upgrade panel's buy button repeats while held.
            var upgradeButton = new GameObject("upgradeBuyButton");
            OnButtonHold hold = upgradeButton.AddComponent<OnButtonHold>();
            // A click upgrades once, while press, held and release go to OnButtonHold; Program's
            // "hold" command drives Press and Release on this object.
            upgradeButton.GetComponent<Button>().onClick.AddListener(() => UpgradeGUI.Instance.Upgrade());
            var selectable = upgradeButton.GetComponent<UISelectableExtension>();
            selectable.OnButtonPress.AddListener(hold.OnPress);
            selectable.OnButtonHeld.AddListener(hold.OnHold);
            selectable.OnButtonRelease.AddListener(hold.OnRelease);

            foreach (Vector2 tile in Mountains)
            {
                var mountain = new GameObject("Mountain_Tile");
                // Tile to world: x*32-16, so (6, 1) lands at (176, 16). UseDynamite maps it back
                // with (176+16)/32+60 = 66, and (-5, 0) goes to -176 and then to cell 55.
                mountain.transform.position = new Vector2(tile.x * 32 - 16, tile.y * 32 - 16);
                mountain.AddComponent<SpriteRenderer>();
                mountain.AddComponent<Collider2D>();
                GameObject lifeBar = Child(mountain, "lifeBar");
                lifeBar.AddComponent<SpriteRenderer>();
                lifeBar.SetActive(false);
                mountain.AddComponent<MountainsTile>().lifeBar = lifeBar;
            }

            // Fetched through Wired, so each is the object a script field received, or a new one
            // if no field asked for it; this runs after every script exists.
            foreach (string name in new[] { "contactPanel", "mountainsWindow", "hackedPanel", "notificationIcon", "actionIcon" })
                Wired<GameObject>(name).SetActive(false);
        }

        static T Script<T>() where T : MonoBehaviour
        {
            return (T)Script(typeof(T));
        }

        /// <summary>An object holding the script, its public fields wired to objects of their name.</summary>
        static MonoBehaviour Script(Type type, GameObject on = null)
        {
            // Without a target object, a new one named after the type is made; StatsPanel instead
            // joins the GUI's object.
            var script = (MonoBehaviour)(on ?? new GameObject(type.Name)).AddComponent(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // A field that already holds a value, for example from an initialiser, is left as
                // it is.
                if (field.IsDefined(typeof(HideInInspector)) || field.GetValue(script) != null)
                    continue;
                Type fieldType = field.FieldType;
                if (fieldType == typeof(Sprite) || fieldType == typeof(AudioClip))
                    field.SetValue(script, Wired(field.Name, () => (Object)Activator.CreateInstance(fieldType)));
                else if (fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType))
                    field.SetValue(script, fieldType == typeof(GameObject) ? Wired<GameObject>(field.Name) : Wired(field.Name, () => UIObject(field.Name, fieldType)));
            }
            return script;
        }

        static Object Wired(string name, Func<Object> create)
        {
            // Only the first request for a name runs create; later ones return the stored object,
            // whatever they would have created.
            if (!wired.TryGetValue(name, out Object obj))
            {
                obj = create();
                obj.name = name;
                wired[name] = obj;
            }
            return obj;
        }

        static T Wired<T>(string name) where T : Object
        {
            return (T)Wired(name, () => UIObject(name, typeof(GameObject)));
        }

        /// <summary>A UI object: a panel with an Animator, or the component the field asks for.</summary>
        static Object UIObject(string name, Type type)
        {
            var go = new GameObject(name);
            go.AddComponent<Animator>();
            go.AddComponent<Image>();
            go.AddComponent<SpriteRenderer>();
            // A Canvas field's object also gets a CanvasScaler.
            if (type == typeof(Canvas))
                go.AddComponent<CanvasScaler>();
            if (type == typeof(GameObject))
                return go;
            // A component that was already added is reused, so an Animator field such as
            // unlockAreaPanelAnim gets the Animator made above.
            return go.GetComponent(type) ?? go.AddComponent(type);
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.AddComponent<SpriteRenderer>();
            prefab.MakePrefab();
            return prefab;
        }

        static GameObject BuildingPrefab(string name, int type)
        {
            GameObject prefab = Prefab(name);
            // Names not in BuildingScripts fall back to plain Building.
            Type script = BuildingScripts.TryGetValue(name, out Type found) ? found : typeof(Building);
            var building = (Building)prefab.AddComponent(script);
            building.buildingType = type;
            building.lifetime = FullLifetime;
            if (building is WindTurbine turbine)
            {
                turbine.lifeBar = Child(prefab, "lifeBar");
                turbine.lifeBar.AddComponent<SpriteRenderer>();
                // Marked again after its lifeBar child exists; Prefab marked it before the
                // building script and the child were added.
                prefab.MakePrefab();
            }
            return prefab;
        }
    }
}
