// The host's scenes, one builder a build index. Each creates only the objects, components and serialized values that
// the scripts look up, as Unity's loader would; every AudioSource gets a silent placeholder clip.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

static class Scenes
{
    // Layers the scripts test by number, and the numbers this build gives the rest.
    const int Triggers = 2, Doors = 3, Products = 6, Bags = 7, BoxLayer = 10, DeadLayer = 11, MyCar = 12, Window = 13, Devices = 14,
        Papers = 15, Toilets = 18;

    static readonly LayerMask PropLayer = 1 << Doors | 1 << Products | 1 << Bags | 1 << MyCar | 1 << Devices | 1 << Toilets;

    public static void Register()
    {
        if (Host.Scenes.Count == 0)
            Host.Scenes.AddRange(new Action[]
                { Menu, OpeningDrive, StoreDayOne, () => Kidnap(false), FourthDay, TheEnd, () => Kidnap(true), TortureRoom, EndDrive });
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, int layer = 0,
        string tag = "Untagged")
    {
        var go = new GameObject(name) { layer = layer, tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.localPosition = V(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>Sets serialized fields, given as name and value pairs.</summary>
    static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        return component;
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component, new() => Set(go.AddComponent<T>(), fields);

    static AudioSource Sound(GameObject go, bool playOnAwake = false) =>
        Add<AudioSource>(go, "clip", new AudioClip(go.name, 1), "playOnAwake", playOnAwake);

    static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false) =>
        Add<BoxCollider>(go, "size", V(x, y, z), "isTrigger", trigger);

    static Text Label(string name, GameObject parent, string text = "", bool active = true, float alpha = 1) =>
        Add<Text>(Go(name, parent, active: active), "text", text, "color", new Color(1, 1, 1, alpha));

    static Image Picture(string name, GameObject parent, float alpha = 1) => Add<Image>(Go(name, parent), "color", new Color(0, 0, 0, alpha));

    static GameObject Lamp(string name, float x, float z)
    {
        var lamp = Go(name, null, x, 4, z);
        Add<Light>(lamp);
        return lamp;
    }

    static GameObject Camera(GameObject parent, float x, float y, float z)
    {
        var camera = Go("Main Camera", parent, x, y, z, tag: "MainCamera");
        Add<Camera>(camera);
        Add<AudioListener>(camera);
        return camera;
    }

    static GameObject[] Wheels(GameObject car) => new[] { ("Front Right", 1), ("Rear Right", -1), ("Front Left", 1), ("Rear Left", -1) }
        .Select((w, i) => Go(w.Item1 + " Wheel", car, i < 2 ? 0.8f : -0.8f, -0.4f, 1.3f * w.Item2)).ToArray();

    // Main menu: its buttons are clicked as MainMenu.Play, MainMenu.Settings, MainMenu.Back and MainMenu.Quit; the
    // Settings panel holds the sensitivity slider (`slider V`).
    static void Menu()
    {
        var rig = Go("Menu Rig");
        var controller = Add<CameraController>(Camera(rig, 0, 1.6f, 0), "player", rig);
        var canvas = Go("Canvas");
        var settings = Go("Settings", canvas, active: false);
        var menu = Go("Menu");
        Sound(menu, true);
        Add<MainMenu>(menu, "settings", settings, "mainMenu", Go("Main Menu", canvas), "sensivityNumber", Label("Sensitivity", settings),
            "sensivitySlider", Add<Slider>(Go("Sensitivity Slider", settings)), "cameraController", controller);
    }

    // Opening drive: nothing to do; the car drives itself along -z into Turn, then TurnAgain and Stop.
    static void OpeningDrive()
    {
        Camera(null, -4, 2, -36);
        var car = Go("Car", null, -10, 0.75f, -40);
        car.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Box(car, 2, 1.5f, 4);
        Add<Rigidbody>(car).isKinematic = true;
        Sound(car, true);
        var wheels = Wheels(car);
        var brakeLights = Go("Brake Lights", car, 0, 0.3f, -2, false);
        Add<Light>(Go("Left Brake Light", brakeLights), "intensity", 0f);
        Add<Light>(Go("Right Brake Light", brakeLights), "intensity", 0f);
        Add<CutScene>(car, "frWheel", wheels[0], "rrWheel", wheels[1], "flWheel", wheels[2], "rlWheel", wheels[3], "brakeLights", brakeLights,
            "handBrakeAudio", Sound(Go("Handbrake", car, active: false), true), "endingLevelImage", Picture("Fade", Go("Canvas")));
        Box(Go("Turn", null, -10, 1, -44, layer: Triggers), 20, 4, 1, true);
        Box(Go("TurnAgain", null, 3, 1, -48, layer: Triggers), 1, 4, 20, true);
        Box(Go("Stop", null, 5, 1, -58, layer: Triggers), 20, 4, 1, true);
    }

    // Parts that the store scenes share.
    static GameObject player, camera, hud, cashier;
    static Text speech, scanner, money;
    static Image crossHair;
    static InGameUI ui;

    /// <summary>The player with the children PlayerController.Start reads by index (3 the pee, childCount - 2 the flashlight
    /// sound), the HUD, the shopping list and the pause menu.</summary>
    static PlayerController Player()
    {
        Box(Go("Floor", null, 0, -0.5f, 0), 60, 1, 60);
        player = Go("Player", null, 0, 0.9f, -12, tag: "Player");
        Add<CharacterController>(player, "radius", 0.3f, "height", 1.8f);
        Sound(player);
        Add<MeshRenderer>(player);
        camera = Camera(player, 0, 0.7f, 0);
        Sound(camera);
        Add<CameraController>(camera, "player", player);
        var flashlight = Go("Flashlight", player, active: false);
        Add<Light>(flashlight);
        var hands = Go("Hands", player, active: false);
        var pee = Go("Pee", player);
        Add<ParticleSystem>(pee);
        Sound(pee);
        Sound(Go("Flashlight Sound", player));
        Go("Body", player);
        hud = Go("HUD");
        crossHair = Picture("Crosshair", hud);
        money = Label("Money", hud);
        scanner = Label("Scanner", hud);
        speech = Label("Speech", hud);
        var list = Go("Shopping List", hud, active: false);
        var items = new[] { "Milk", "Bread", "Water" };
        var pauseMenu = Go("Pause Menu", active: false);
        ui = Add<InGameUI>(Go("UI"), "inGameUI", hud, "pauseMenu", pauseMenu, "settings", Go("Pause Settings", pauseMenu, active: false),
            "menu", Go("Pause Buttons", pauseMenu));
        return Add<PlayerController>(player, "mainCamera", camera, "flashLight", flashlight, "shoppingList", list, "hands", hands,
            "inGameUI", ui, "shoppingListPositions", items.Select((_, i) => Label("Item " + (i + 1), list)).ToArray(), "productToButName", items,
            "crossHair", crossHair, "endingLevelImage", Picture("Fade", hud), "moneyText", money, "productScanner", scanner,
            "directSpeech", speech, "propLayer", PropLayer);
    }

    /// <summary>The player in the store: the counter spans x -4.5..-2.5 and z -11.5..-9.5 with the cashier behind it and
    /// the bags on it at x -4; products let go over it at x -2.9 slide to the cashier.</summary>
    static Cachier Store(PlayerController playerController)
    {
        var counter = Go("Counter", null, -3.5f, 0.85f, -10.5f);
        Box(counter, 2, 1.7f, 2);
        Sound(counter);
        cashier = Go("Cashier", null, -3.5f, 1, -8.5f);
        var bags = Go("Shopping Bags", null, -4, 1.6f, -10.5f, tag: "Shopping bag");
        Box(bags, 0.4f, 0.4f, 0.4f);
        Sound(bags);
        Set(playerController, "lBag", bags, "rBag", Go("Right Bag", null, -4.4f, 1.6f, -10.5f));
        return Add<Cachier>(counter, "player", player, "cashier", cashier, "bag", bags.transform, "arm", Go("Arm", cashier, 0.3f, 0.4f, 0).transform);
    }

    static GameObject Shelf(params string[] products)
    {
        var shelf = Go("Products");
        for (int i = 0; i < products.Length; i++)
        {
            var product = Go(products[i], shelf, i + 1, 1.6f, -10.5f, layer: Products, tag: products[i]);
            Box(product, 0.2f, 0.2f, 0.2f);
            Add<Rigidbody>(product);
            Sound(product);
            Add<DestroyableObject>(product, "cost", 20f);
        }
        return shelf;
    }

    /// <summary>A door hinged at (x, 1.6, z): its leaf reaches 1 m along +x and swings away from the player.</summary>
    static StandartDoor Door(string name, float x, float z, bool locked)
    {
        var door = Go(name, null, x, 1.6f, z, layer: Doors);
        Add<BoxCollider>(door, "center", V(0.5f, 0, 0), "size", V(1, 2.2f, 0.1f));
        Sound(door);
        return Add<StandartDoor>(door, "openedRotation", V(0, -90, 0), "lockedDoorSound", new AudioClip("Locked", 1), "toClose", !locked,
            "permanentClose", locked);
    }

    /// <summary>The toilet model as imported: turned -90 about x and scaled 100, so that the player who sits at its local
    /// (-0.012, 0, 0.008) stands upright 1.2 m in front of it.</summary>
    static void Toilet()
    {
        var toilet = Go("Toilet", null, 11, 0.067f, -10.5f, layer: Toilets, tag: "Peeer");
        toilet.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        toilet.transform.localScale = V(100, 100, 100);
        Add<BoxCollider>(toilet, "center", V(0, 0, 0.0077f), "size", V(0.006f, 0.006f, 0.016f));
    }

    /// <summary>The automatic door across x 0 at z -5.5; its trigger reaches a metre to either side.</summary>
    static AutomaticDoor Entrance()
    {
        var left = Go("Left Door", null, -0.5f, 1, -5.5f);
        var right = Go("Right Door", null, 0.5f, 1, -5.5f);
        Box(left, 1, 2, 0.1f);
        Box(right, 1, 2, 0.1f);
        var door = Go("Automatic Door", null, 0, 1, -5.5f, layer: Triggers);
        Box(door, 3, 2, 2, true);
        Sound(door);
        return Add<AutomaticDoor>(door, "leftOpenedPosition", V(-1.5f, 1, -5.5f), "rightOpenedPosition", V(1.5f, 1, -5.5f), "leftDoor", left,
            "rightDoor", right);
    }

    static void Flicker() => Add<WFX_LightFlicker>(Lamp("Flickering Lamp", 2, -9));

    // Store, day 1. The player starts at (0, 0.9, -12) facing +z. What is clicked stands 1.5 m ahead in the row z -10.5
    // at camera height; strafe (axis Horizontal) to its x: bags -4 (on the counter, -4.5..-2.5; let a product go at
    // -2.9), Milk 1, Bread 2, Water 3, Chips 4 (not on the list), office door 6 (open, its leaf stands at 5.5), locked
    // warehouse door 8, toilet 11.
    // Walking ahead along x 0 (axis Vertical): the automatic door at z -5.5, then the car, which stops you at z -3.3.
    static void StoreDayOne()
    {
        var playerController = Player();
        Store(playerController);
        var car = Go("Car", null, 0, 1, -1);
        Box(car, 2, 2, 4);
        Set(playerController, "car", car, "startProductParent", Shelf("Milk", "Bread", "Water", "Chips").transform);
        Door("Office Door", 5.5f, -10.5f, false);
        Door("Warehouse Door", 7.5f, -10.5f, true);
        Toilet();
        Entrance();
        var securityCamera = Go("Security Camera", null, 0, 3, -8);
        Add<Light>(Go("Red Light", securityCamera));
        Add<SecurityCamera>(securityCamera, "player", player.transform);
        Add<ScaryShit>(Go("Day"), "day", 1, "mainLight", Lamp("Main Light", 0, -9),
            "helpText", Label("Help Text", hud, "[E] - Shopping list", false).gameObject);
        Flicker();
    }

    // Kidnap car: the player sits in the moving car; the mouse looks around. With the pill (scene 6) the pill is
    // offered after the talk: Y takes it, N refuses it once.
    static void Kidnap(bool toTalk)
    {
        var car = Go("Kidnap Car");
        Sound(car, true);
        var seat = Go("Passenger", car, 0.4f, 0.6f, 0);
        Add<CameraController>(Camera(seat, 0, 0.6f, 0), "player", seat);
        var driver = Go("Driver", car, -0.4f, 0.6f, 0);
        var shoulder = Go("Shoulder", driver, 0.2f, 0.5f, 0);
        var elbow = Go("Elbow", shoulder, 0, -0.3f, 0);
        var hand = Go("Hand", elbow, 0, -0.3f, 0);
        var canvas = Go("Canvas");
        Add<KidnapCar>(car, "toTalk", toTalk, "eyesImage", Picture("Eyes", canvas), "crossHair", Picture("Crosshair", canvas),
            "howToTakePill", Label("Pill Hint", canvas, "To take - [Y], To dismiss - [N]", alpha: 0), "head", Go("Head", driver, 0, 0.6f, 0),
            "cashierHead", Go("Cashier Head", car, 0.4f, 1.2f, -1), "pill", Go("Pill", hand, active: false), "player", seat.transform,
            "shoulder", shoulder.transform, "elbow", elbow.transform, "hand", hand.transform,
            "psychedelicVFX", Add<PostProcessVolume>(Go("Psychedelic")), "directSpeech", Label("Speech", canvas));
    }

    static GameObject Creature(string name, GameObject parent, float x, float z, bool active)
    {
        var creature = Go(name, parent, x, 1.6f, z, active, tag: "Scary Creature");
        Box(creature, 0.5f, 1.6f, 0.5f);
        return creature;
    }

    static GameObject Paper(string name, string tag, float x, bool active, params string[] marks)
    {
        var paper = Go(name, null, x, 1.6f, -10.5f, active, Papers, tag);
        Box(paper, 0.3f, 0.3f, 0.05f);
        foreach (var mark in marks) Go(mark, paper);
        return paper;
    }

    static GameObject TaskList(string name, string task)
    {
        var list = Go(name, hud, active: false);
        Label(name.Replace("List", "Text"), list, task);
        return list;
    }

    // Fourth day. Start, counter and row as on day 1: box -8 (hold LMB on it), dead cashier -6, the director's paper 2,
    // the warehouse paper 3 once the director's is read, toilet 11. Ahead along x 0: the Light Trigger at z -8 (the
    // creature waits at z -6.5). Along x 4.9: the toilet door at z -8 (locked until the warehouse paper is read), the
    // ToiletTrigger behind it, the window at z -5.55 (walk up to it, then LMB); outside, the last car at z -3..-1.
    static void FourthDay()
    {
        var playerController = Player();
        Store(playerController);
        var car = Go("Car", null, 4.911f, 1, -2);
        Box(car, 2, 2, 2);
        Set(playerController, "car", car);
        Toilet();
        var entrance = Entrance();
        var mainLight = Lamp("Main Light", 0, -9);
        Flicker();
        var doorIndicator = Go("Director Door Indicator", active: false);
        Add<ScaryShit>(Go("Day"), "day", 4, "mainLight", mainLight, "directorDoorIndicator", doorIndicator);
        var box = Go("Box", null, -8, 1.6f, -10.5f, layer: BoxLayer);
        Box(box, 0.6f, 0.6f, 0.6f);
        var dead = Go("Dead Cashier", null, -6, 1.6f, -10.5f, layer: DeadLayer, tag: "TalkCreature");
        Box(dead, 0.5f, 0.5f, 0.5f);
        Add<DeadCashier>(dead, "player", player);
        Box(Go("Light Trigger", null, 0, 1, -8, layer: Triggers, tag: "Light Trigger"), 2, 2, 1, true);
        Box(Go("ToiletTrigger", null, 4.911f, 1, -7, layer: Triggers), 1.2f, 2, 0.4f, true);
        var window = Go("Toilet Window", null, 4.411f, 1.6f, -5.55f, layer: Window, tag: "Toilet Window");
        Add<BoxCollider>(window, "center", V(0.5f, 0, 0), "size", V(1, 1, 0.1f));
        var scare = Go("Warehouse Scare", active: false);
        Creature("Warehouse Creature", scare, 3, -7, true);
        var lastDoor = Go("Last Door", scare, 3.5f, 1.6f, -7.5f);
        Sound(lastDoor);
        Add<LastOpeningDoor>(lastDoor, "openedRotation", V(0, -100, 0), "screamAudio", Sound(Go("Scream")), "toOpen", true, "toPlaySound", true);
        var directorList = TaskList("Director Task List", "Director: read the paper in the warehouse.");
        Add<FourthDayPlayer>(player, "directorDoorIndicator", doorIndicator, "directSpeech", speech,
            "helpText", Label("Help Text", hud, active: false), "userName", Label("User Name", directorList), "dataText", Label("Report", directorList),
            "propLayer", (LayerMask)(1 | 1 << Papers), "toiletTaskLayer", (LayerMask)(1 << Window), "inGameUI", ui,
            "heartbeatAudioSource", Sound(Go("Heartbeat")), "warehouseDoorOpeningSound", Sound(Go("Warehouse Door Sound")),
            "directorTaskList", directorList, "warehouseTaskList", TaskList("Warehouse Task List", "Warehouse: clean the toilet."),
            "toiletTaskList", TaskList("Toilet Task List", "Toilet: get out."),
            "realWarehouseTaskList", Paper("Warehouse Paper", "Warehouse Paper", 3, false, "Warehouse Paper Mark", "Warehouse Paper Glow"),
            "lastToiletIndicator", Go("Last Toilet Indicator", active: false), "door_1", Go("Warehouse Door Left", null, 2.5f, 1, -8),
            "door_2", Go("Warehouse Door Right", null, 3.5f, 1, -8), "automaticDoors", entrance, "toiletDoor", Door("Toilet Door", 4.411f, -8, true),
            "mainLight", mainLight, "cashier", cashier, "scaryCreature", Creature("Scary Creature", null, 0, -6.5f, false),
            "directorScaryCreature", Creature("Director Creature", null, 2.5f, -7, false), "warehouseScaryCreature", scare, "productScanner", scanner,
            "toiletIndicator", Go("Toilet Indicator", active: false), "box", Add<Rigidbody>(box, "mass", 20f),
            "creepyMusic", Sound(Go("Creepy Music")));
        Paper("Director Paper", "Paper", 2, true, "Director Paper Mark");
    }

    // Store, the end. Start and counter as on day 1; Milk stands at x 1 in the row z -10.5: hold LMB on it, strafe to
    // x -2.9 and let go over the counter.
    static void TheEnd()
    {
        var playerController = Player();
        var cachier = Store(playerController);
        Set(playerController, "startProductParent", Shelf("Milk").transform);
        var streetLight = Lamp("Street Light", 0, 5);
        Add<ScaryShit>(Go("Day"), "day", 3, "streetLight", streetLight);
        var end = Go("The End");
        Sound(end);
        Add<TheEndOfGame>(end, "mainCamera", camera, "player", player, "crossHair", crossHair.gameObject, "inGameUI", ui,
            "endText", Label("End Text", hud, "The End", alpha: 0), "cashier", cachier, "cityLine", Go("City Line"),
            "mainLight", Lamp("Main Light", 0, -9), "dura", Go("Dura", null, -3.5f, 1, -8.5f, false), "moneyUI", money.gameObject,
            "heaven", Go("Heaven", null, 0, 5000, 0).transform, "screamSound", Sound(Go("Scream")), "directSpeech", speech);
    }

    // Torture: start as in the store; the Rifle lies at x -1 and the Knife at x 1 in the row z -10.5.
    static void TortureRoom()
    {
        var playerController = Player();
        var torture = Go("Torture");
        Sound(torture);
        Set(playerController, "torture", Add<Torture>(torture, "player", player, "mainCamera", camera, "inGameUI", ui,
            "armsForKnife", Go("Knife Arms", camera, active: false), "blackScreenImage", Picture("Black Screen", hud, 0),
            "thankingText", Label("Thanks", hud, "Thank you for playing", alpha: 0)));
        foreach (var (name, x, scale) in new[] { ("Rifle", -1, V(0.2f, 0.2f, 1)), ("Knife", 1, V(0.1f, 0.1f, 0.3f)) })
        {
            var device = Go(name, null, x, 1.6f, -10.5f, layer: Devices, tag: name);
            device.transform.localScale = scale;
            Add<MeshCollider>(device);
            Sound(device);
            Add<MeshRenderer>(device);
        }
    }

    // End drive and credits: the car drives itself into BRAKE at z 12; the credits' link button is clicked as
    // TextMover.TwitterLink.
    static void EndDrive()
    {
        Camera(null, 2, 1.5f, -4);
        var car = Go("End Car", null, 0, 0.75f, 0);
        Box(car, 2, 1.5f, 4);
        Add<Rigidbody>(car).isKinematic = true;
        Sound(car, true);
        var wheels = Wheels(car);
        var canvas = Go("Canvas");
        Add<EndCutScene>(car, "frWheel", wheels[0], "rrWheel", wheels[1], "flWheel", wheels[2], "rlWheel", wheels[3],
            "broken", Go("Broken Wall", null, 0, 1, 20, false), "unBroken", Go("Wall", null, 0, 1, 20), "smoke", Go("Smoke", car, active: false),
            "daySkybox", new Material(), "endingLevelImage", Picture("Fade", canvas));
        Box(Go("BRAKE", null, 0, 1, 12, layer: Triggers), 6, 4, 1, true);
        var button = Go("Link Button", canvas);
        Label("Link", button, "https://twitter.com");
        Add<TextMover>(canvas, "text", Label("Credits", canvas, "Thank you for playing").gameObject, "linkButton", Add<Button>(button));
    }
}
