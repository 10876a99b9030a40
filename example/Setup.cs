// The host's part of the game: the boot object, the prefabs and the scenes the scripts look up.
// Engine scenes are not written: they are built here in code, with blank placeholder clips.
using UnityEngine;
using UnityEngine.UI;

public static class Setup
{
    /// <summary>
    /// Registers the prefabs, clips and scenes, then creates the boot object, whose Awake starts
    /// the managers and asks for the menu.
    /// </summary>
    public static GameObject Boot()
    {
        // Registration has to come first, because the boot object's Awake starts the managers, and
        // they can only find prefabs and scenes that are already registered.
        Register();
        GameObject boot = new GameObject("Boot");
        boot.AddComponent<GameStarter>();
        return boot;
    }

    /// <summary>
    /// Prefabs must run before StarFox, which loads the registered TurretBullet prefab by its path.
    /// Tests call this on its own when they change a registered prefab before they boot.
    /// </summary>
    public static void Register()
    {
        Prefabs();
        Menu();
        StarFox();
    }

    /// <summary>
    /// The position is local, so x, y and z are offsets from the parent. With the defaults, the
    /// child sits on its parent's origin.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The object is registered, and so parked under the host's inactive holder, as soon as it is
    /// made. The components added to it afterwards therefore stay dormant as a template, and only
    /// its clones run.
    /// </summary>
    static GameObject Prefab(string path, string name)
    {
        GameObject go = new GameObject(name);
        Host.RegisterResource(path, go);
        return go;
    }

    /// <summary>
    /// The text goes on a child named Text of the given object, not on the object itself. The Text
    /// is returned so the caller can set it up further.
    /// </summary>
    static Text Label(GameObject go, string text)
    {
        Text label = Child(go, "Text").AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Prefabs()
    {
        Prefab("Prefabs/GameManager", "GameManager").AddComponent<GameManager>();

        GameObject controls = Prefab("Prefabs/ControlsManager", "ControlsManager");
        ControlsManager manager = controls.AddComponent<ControlsManager>();
        manager.inControlManager = controls.AddComponent<InControl.InControlManager>();
        // One profile name per slot, from Keyboard1Profile to Keyboard4Profile; for example, i = 2
        // gives "Keyboard2Profile". The controls tests see these four as Keyboard1 to Keyboard4 in
        // the device list.
        for (int i = 1; i <= 4; i++)
            manager.customProfiles.Add("Keyboard" + i + "Profile");

        // 44100 samples a second: a one-minute song and a half-second shot.
        Host.RegisterResource("Sounds/SpaceAdventure", AudioClip.Create("SpaceAdventure", 44100 * 60, 2, 44100, false));
        Host.RegisterResource("Sounds/EnergyRifle_Impact1", AudioClip.Create("EnergyRifle_Impact1", 22050, 2, 44100, false));
        Prefab("Prefabs/Explosions/Simple", "Simple");

        // Only the Rigidbody is kept, because the gun gets it below as the thing it shoots. This
        // prefab has no collider.
        Rigidbody bullet = Prefab("Prefabs/Bullet", "Bullet").AddComponent<Rigidbody>();
        GameObject turretBullet = Prefab("Prefabs/TurretBullet", "TurretBullet");
        turretBullet.AddComponent<Rigidbody>();
        // A trigger sphere, so touching the ship's collider sends OnTriggerEnter to the
        // PlayerExplode beside it.
        turretBullet.AddComponent<SphereCollider>().isTrigger = true;
        turretBullet.AddComponent<PlayerExplode>();

        // The ship and the reticle sit side by side under the player, in front of the camera.
        GameObject player = Prefab("Prefabs/Player", "Player");
        GameObject ship = Child(player, "Ship", 0, 0, 20);
        ship.tag = "PlayerShip";
        GameObject reticle = Child(player, "Reticle", 0, 0, 40);
        PlayerCrosshair crosshair = reticle.AddComponent<PlayerCrosshair>();
        crosshair.rigidBody = reticle.AddComponent<Rigidbody>();
        crosshair.rootCrosshair = reticle.transform;
        crosshair.childCrosshair = Child(reticle, "Crosshair").transform;
        // The crosshair and the ship's arwingScript point at each other, and the gun aims through
        // the same crosshair.
        crosshair.arwing = ship.AddComponent<arwingScript>();
        crosshair.arwing.crosshair = crosshair;
        bulletScript gun = ship.AddComponent<bulletScript>();
        gun.crosshair = crosshair;
        gun.bullet = bullet;
        // Radius 1 is the ship's reach in the host's sphere overlap test. Against the hazard's
        // radius 3, the two centres must come closer than 4 for a touch.
        ship.AddComponent<SphereCollider>().radius = 1;

        // The level prefab gets the TurretBullet prefab's Rigidbody, so its turrets fire copies of
        // a registered template.
        Level(Prefab("Prefabs/Level", "Level"), turretBullet.GetComponent<Rigidbody>());
    }

    /// <summary>
    /// Two turrets above the route, a hazard off the straight line and the end on it.
    /// </summary>
    static void Level(GameObject level, Rigidbody turretBullet)
    {
        // Each triple is an x, y, z position: the turrets stand at x -40 and 40, 25 above the
        // route, 400 and 650 ahead.
        foreach (float[] p in new[] { new float[] { -40, 25, 400 }, new float[] { 40, 25, 650 } })
        {
            GameObject turret = Child(level, "Turret", p[0], p[1], p[2]);
            TurretControl control = turret.AddComponent<TurretControl>();
            control.bullet = turretBullet;
            // The blast point sits 2 below the turret's centre.
            control.blast_point = Child(turret, "BlastPoint", 0, -2, 0);
        }
        // For a ship on the centre line at height 0, the hazard is sqrt(10*10 + 3*3) away, about
        // 10.4. That is more than the 4 a touch needs, so the ship only reaches it by steering.
        GameObject hazard = Child(level, "Hazard", 10, -3, 300);
        hazard.AddComponent<PlayerExplode>();
        hazard.AddComponent<SphereCollider>().radius = 3;
        // At height -3 the end is 3 from a ship on the centre line at height 0. That is well under
        // the 16 a touch needs (radius 15 plus 1), so such a ship meets it at z 700.
        GameObject end = Child(level, "End", 0, -3, 700);
        // Unlike the hazard and the turret bullets, this PlayerExplode has respawn turned off.
        end.AddComponent<PlayerExplode>().respawn = false;
        end.AddComponent<SphereCollider>().radius = 15;
    }

    static void Menu()
    {
        // GMBase.MENU is both the root's name and its scene key. AddSceneOnLoad puts the loaded
        // copy in GameManager's scene list, which the helper tests check.
        GameObject root = new GameObject(GMBase.MENU);
        Host.RegisterScene(GMBase.MENU, root);
        root.AddComponent<AddSceneOnLoad>();

        GameObject camera = Child(root, "Main Camera", 0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<AudioListenerHandler>();
        camera.AddComponent<BGCameraHandler>();

        GameObject menu = Child(root, "MenuController");
        MenuController controller = menu.AddComponent<MenuController>();
        controller.nav = menu.AddComponent<MenuNavigation>();
        controller.panelManager = menu.AddComponent<UIPanelManager>();
        controller.teamLogo = Child(root, "TeamLogo").AddComponent<Image>();
        controller.logoText = Child(controller.teamLogo.gameObject, "LogoText").AddComponent<Text>();
        controller.logoText.text = "Team Logo";

        GameObject title = Child(root, "TitleScreen");
        string[] buttons = { "Play", "Controls", "Credits", "Quit" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // The buttons stack 40 apart, starting at y 60: Play at 60, Controls at 20, Credits at
            // -20 and Quit at -60.
            GameObject go = Child(title, buttons[i], 0, 60 - 40 * i);
            BetterButton button = go.AddComponent<BetterButton>();
            Label(go, buttons[i]);
            button.scriptWithMethod = controller;
            // The label is also the name of the controller method the button invokes. Renaming a
            // button therefore needs a MenuController method of the same new name.
            button.methodToInvoke = buttons[i];
            // Each button gets its own row with a single column, so navigation through them runs
            // up and down.
            MenuNavigation.NavigationRow row = new MenuNavigation.NavigationRow();
            row.columns.Add(button.transform);
            controller.nav.rows.Add(row);
        }
        controller.nav.buttonHighlight = Child(title, "Highlight").transform;

        GameObject controls = Child(root, "Controls_Panel");
        controls.AddComponent<ControlsPanel>().backButton = Child(controls, "Back");
        Label(controls, "Move: WASD / arrows  Select: Return  Back: Escape");

        GameObject credits = Child(root, "Credits_Panel");
        CreditsPanel creditsPanel = credits.AddComponent<CreditsPanel>();
        creditsPanel.backButton = Child(credits, "Back");
        creditsPanel.version = Child(credits, "Version").AddComponent<Text>();
        creditsPanel.scroll = credits.AddComponent<AutoScroll>();
        creditsPanel.scroll.scrollView = Child(credits, "Scroll View").AddComponent<ScrollRect>();

        // All three panels start hidden and are handed to the panel manager in the order title,
        // controls, credits.
        foreach (GameObject panel in new[] { title, controls, credits })
        {
            panel.SetActive(false);
            controller.panelManager.panels.Add(panel);
        }

        // The two prompts sit 200 to either side of the centre, at y -300.
        controller.aButton = Prompt(root, "A_Button", "Select", -200);
        controller.bButton = Prompt(root, "B_Button", "Back", 200);
    }

    /// <summary>
    /// A prompt button: its text and a keyboard and a controller image.
    /// </summary>
    static BetterButton Prompt(GameObject root, string name, string text, float x)
    {
        GameObject go = Child(root, name, x, -300);
        BetterButton button = go.AddComponent<BetterButton>();
        Label(go, text);
        Child(go, "Btn_Keyboard").AddComponent<Image>();
        Child(go, "Btn_Controller").AddComponent<Image>();
        return button;
    }

    static void StarFox()
    {
        // Built the same way as the menu: a root named by its scene key, registered as a parked
        // scene, with AddSceneOnLoad on it.
        GameObject root = new GameObject(GameManager.STAR_FOX);
        Host.RegisterScene(GameManager.STAR_FOX, root);
        root.AddComponent<AddSceneOnLoad>();

        GameObject levelObject = Child(root, "LevelController");
        LevelController level = levelObject.AddComponent<LevelController>();
        level.level = Child(levelObject, "Level");
        // The level inside the scene is laid out by the same Level method. The TurretBullet lookup
        // only works after Prefabs has registered that path.
        Level(level.level, ((GameObject)Resources.Load("Prefabs/TurretBullet")).GetComponent<Rigidbody>());

        GameObject gui = Child(root, "GUI");
        level.guiCrosshair = Child(gui, "GUI_Crosshair").transform;
        level.endMessage = Child(gui, "EndMessage").AddComponent<Text>();
        level.guiSlider = Child(gui, "Meter").AddComponent<Slider>();

        // The player is left empty so the ship comes from its prefab.
        GameObject rig = Child(root, "CameraRig");
        level.arwingCam = rig.AddComponent<arwingCamera>();
        level.arwingCam.cam = rig.AddComponent<Camera>();
        level.arwingCam.rigidBody = rig.AddComponent<Rigidbody>();
        // Both values are set to the camera's timeLimit, so the meter starts full.
        level.guiSlider.maxValue = level.arwingCam.timeLimit;
        level.guiSlider.value = level.arwingCam.timeLimit;
    }
}
