// The engine's part of the start: builds the menu scene (build index 0) and the game scene (build index 1)
// in code from the game's own components, wiring their serialized fields as the scene files would.
using System;
using System.Reflection;
using Aeroplane;
using Cameras;
using Car;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// BuildMenu and BuildGame are only registered here, not called. Each load of a scene runs its
/// builder again and creates a fresh set of objects.
/// </summary>
public static class Scenes
{
    public static void Boot()
    {
        // Reset clears the roots, coroutines, pending delayed calls and frame count, so Boot can
        // start again from nothing.
        Engine.Reset();
        // The joystick axes live in static storage and would otherwise keep the last run's values.
        Touch.Stick(0, 0);
        SceneManager.Register(BuildMenu, BuildGame);
        SceneManager.LoadScene(0);
        Engine.Step(); // the scene loads at the end of this frame
        Engine.Step(); // and starts in this one
    }

    static void BuildMenu()
    {
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<menu.Menu>();
        Button play = Btn("Play", canvas, menu.PlayGame);
        // Play starts non-interactable, so tapping it does nothing until something sets
        // interactable back to true.
        play.interactable = false;
        Btn("Market", canvas, menu.OpenMarket);
        // A prefab stays outside the scene, where Find cannot reach it, and the menu receives it
        // only through reklamaPref.
        var reklama = Engine.Prefab("Reklama");
        reklama.AddComponent<Reklama>();
        Wire(menu, ("bestText", Txt("Best", canvas)), ("reklamaPref", reklama), ("btnPlay", play),
            ("loadingText", Txt("Loading", canvas, "Loading...").gameObject));
    }

    static void BuildGame()
    {
        // The robot runs along its local -x; the car faces that way at yaw - 90.
        var robot = Make("Robot", null, default, "Transformer");
        var transformer = robot.AddComponent<Transformer>();
        Animator anim = robot.AddComponent<Animator>();
        // The first state added, idle, becomes the default. Transitions are tried in the order
        // they are added, and the first one that holds wins.
        foreach (var state in new[] { "idle", "run", "jump", "attack", "brosok", "transform", "fuelOver", "fuelFull" }) anim.AddState(state);
        // A null source means any state except fuelOver itself. Because this transition is added
        // first, it overrides every other transition whenever Fuel is below 0.5.
        anim.AddTransition(null, "fuelOver", "Fuel<0.5");
        anim.AddTransition("fuelOver", "fuelFull", "Fuel>0.5");
        // Transitions with no condition leave after their exit time: fuelFull after 1 s, jump
        // after 4 s, attack and brosok after 1 s, transform after 1.2 s.
        anim.AddTransition("fuelFull", "idle", null, 1);
        anim.AddTransition("idle", "run", "Forward>0.5");
        anim.AddTransition("run", "idle", "Forward<0.5");
        foreach (var from in new[] { "idle", "run" })
        {
            anim.AddTransition(from, "jump", "Jump");
            anim.AddTransition(from, "transform", "Transform");
        }
        anim.AddTransition("jump", "idle", null, 4);
        anim.AddTransition("idle", "attack", "Attack");
        anim.AddTransition("attack", "idle", null, 1);
        anim.AddTransition("idle", "brosok", "Brosok");
        anim.AddTransition("brosok", "idle", null, 1);
        anim.AddTransition("transform", "idle", null, 1.2f);
        robot.AddComponent<Rigidbody>();
        // The collider's centre at y 1 with a height of 2 puts its bottom at the robot's origin.
        Box(robot, new(0, 1, 0), new(1, 2, 1), false);
        // A yaw of -90 turns the camera's forward from (0,0,1) to (-1,0,0). From 6 units back
        // along +x and 4 up, it looks along the robot's run.
        Make("CamPos", robot, new(6, 4, 0)).transform.localRotation = Quaternion.Euler(0, -90, 0);
        Wire(transformer, ("spinner", Make("Spinner", robot, new(0, 1, 0)).AddComponent<Renderer>()));

        // A height of 0.8 is half of the 1.6 box, so the car's collider rests on y 0.
        var car = Make("Car", null, new(0, 0.8f, 0), "Car");
        car.transform.rotation = Quaternion.Euler(0, -90, 0);
        car.AddComponent<Rigidbody>().mass = 1000;
        Box(car, default, new(2, 1.6f, 4), false);
        car.AddComponent<CarController>();
        var carControl = car.AddComponent<CarUserControl>();
        // The car carries both controllers, and their forces add up on the one Rigidbody.
        car.AddComponent<AeroplaneController>();
        car.AddComponent<AeroplaneUserControl2Axis>();
        var wings = car.AddComponent<WingsController>();
        Make("CamPos", car, new(0, 3, -8));
        // The body trigger is 0.1 larger on each side in x and z than the solid box, so it
        // overlaps neighbours first.
        Box(Make("CarBody", car, default, "CarBody"), default, new(2.2f, 1.6f, 4.2f), true);
        var effect = Make("Particles", car);
        Wire(wings, ("leftWing", Make("LeftWing", car, new(38, 0, 0))),
            ("rightWing", Make("RightWing", car, new(-38, 0, 0))), ("m_particleEffect", effect));
        effect.SetActive(false);
        // The car is deactivated last, after its children are wired. Its scripts get no Start and
        // no updates until something activates it.
        car.SetActive(false);

        var zombies = new GameObject[5];
        for (int i = 0; i < zombies.Length; i++)
        {
            // This gives five prefabs, Zombie1 to Zombie5, outside the scene. They are handed over
            // as an array through zombiePrefs.
            var zombie = zombies[i] = Engine.Prefab("Zombie" + (i + 1));
            zombie.tag = "Zombie";
            zombie.AddComponent<Zombie>();
            zombie.AddComponent<Animation>();
            zombie.AddComponent<Rigidbody>().mass = 50;
            Box(zombie, new(0, 1, 0.8f), new(1, 2, 1.6f), true); // the attack reach
            Box(zombie, new(0, 1, 0), new(1, 2, 1), false);
            foreach (var part in new[] { "Body", "Head", "Arms", "DeathEffect" }) Make(part, zombie);
            // Child 3 is DeathEffect only because of the order of the names above. Reordering that
            // list would hide a different part.
            zombie.transform.GetChild(3).gameObject.SetActive(false);
        }

        var autoCam = Make("Camera", null, default, "MainCamera").AddComponent<AutoCam>();
        // Find returns the robot's CamPos child, whose position and rotation AutoCam copies every
        // Update.
        Wire(autoCam, ("m_Target", robot.transform.Find("CamPos")));

        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<menu.Menu>();
        Button jump = Btn("Jump", canvas, transformer.JumpButtonDown);
        Button shoot = Btn("Shoot", canvas, transformer.ShootButtonDown);
        Button wingsButton = Btn("Wings", canvas, wings.OpenCloseWings);
        // Gas and Brake get no click handler. Their controller components receive the pointer
        // events themselves.
        Button gas = Btn("Gas", canvas);
        gas.gameObject.AddComponent<GasButtonController>();
        Button brake = Btn("Brake", canvas);
        brake.gameObject.AddComponent<BrakeButtonController>();
        // These buttons are hidden, so Touch cannot reach them until something activates them.
        foreach (var carButton in new[] { wingsButton, gas, brake }) carButton.gameObject.SetActive(false);
        // ShootRoket groups the throw button with its icon, so a single SetActive shows or hides
        // both.
        var shootRoket = Make("ShootRoket", canvas);
        Button throwButton = Btn("Throw", shootRoket);
        Make("ThrowIcon", shootRoket);
        var spinner = Engine.Prefab("Spinner");
        spinner.tag = "Spinner";
        Box(spinner, default, new(0.6f, 0.6f, 0.6f), true);
        spinner.AddComponent<Rigidbody>().useGravity = false;
        Wire(throwButton.gameObject.AddComponent<FireControl>(), ("transformer", transformer), ("spinnerPref", spinner), ("m_AutoCam", autoCam));
        var transformButton = Btn("Transform", canvas, transformer.TransformButtonDown).gameObject.AddComponent<TransformButton>();
        // Handlers run in the order they are added, so Transformer.TransformButtonDown runs before
        // TransformPlayer.
        transformButton.GetComponent<Button>().onClick += transformButton.TransformPlayer;
        Wire(transformButton, ("btnJump", jump.gameObject), ("btnShoot", shoot.gameObject), ("btnGas", gas.gameObject),
            ("btnBrake", brake.gameObject), ("btnWings", wingsButton.gameObject), ("btnShootRoket", shootRoket),
            ("m_AutoCam", autoCam), ("transformer", robot), ("car", car));

        var fuel = Make("FuelBar", canvas);
        fuel.AddComponent<Image>();
        var fuelBar = fuel.AddComponent<FuelBar>();
        var panel = Make("GoToMenuPanel", canvas);
        // Play calls PlayThisGame and then hides its own panel.
        Button play = Btn("Play", panel, menu.PlayThisGame, () => panel.SetActive(false));
        play.interactable = false;
        Btn("Menu", panel, menu.GoToMenu);
        // This Menu gets no reklamaPref, so that field keeps whatever default it has.
        Wire(menu, ("bestText", Txt("Best", panel)), ("btnPlay", play),
            ("loadingText", Txt("Loading", panel, "Loading...").gameObject));
        panel.SetActive(false);
        Wire(fuelBar, ("valueText", Txt("FuelValue", fuel)), ("goToMenuPanel", panel));

        Wire(Make("GameController").AddComponent<GameController>(), ("trans", robot.transform), ("car", car.transform),
            ("zombiePrefs", zombies), ("killedText", Txt("Killed", canvas)));
        var petrol = Make("PetrolController").AddComponent<PetrolController>();
        Wire(petrol, ("fuelBar", fuelBar), ("transformer", transformer), ("carUserControl", carControl));
        // The station sits 40 units along -x, the way the robot runs. Its trigger spans y 0 to 4.
        var station = Make("FillingStation", null, new(-40, 0, 0), "FillingStation");
        Box(station, new(0, 2, 0), new(6, 4, 6), true);
        Wire(station.AddComponent<FillingController>(), ("petrol", petrol));

        // A block that pedestrians walk round: child 0 marks its bounds.
        var block = Make("Pedestrians", null, new(100, 0, 100));
        Make("Bounds", block, new(10, 0, 10));
        var human = Make("Human", block, new(8, 0, 0), "Human");
        human.AddComponent<HumanController>();
        // A root speed of 1.5 moves the human 0.03 units along its forward each frame while it is
        // in "walk".
        human.AddComponent<Animator>().AddState("walk", 1.5f);

        Wire(Make("SkidTrail", Make("SkidTrails"), default, "SkidTrail").AddComponent<SkidTrail>(), ("m_PersistTime", 5f));
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 position = default, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so the position is relative to that parent.
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = position;
        return g;
    }

    static void Box(GameObject g, Vector3 center, Vector3 size, bool isTrigger)
    {
        var box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
    }

    /// <summary>
    /// The params array allows any number of click handlers, added in the order given.
    /// </summary>
    static Button Btn(string name, GameObject parent, params Action[] onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        foreach (var call in onClick) button.onClick += call;
        return button;
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // Sets serialized fields, as the scene file would.
    static void Wire(Component target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
