/*
 * Drives the whole game from code with xUnit: each test boots it, advances it with Run (given
 * seconds) and Step, feeds taps, presses and stick moves, then checks the active scene, UI texts,
 * positions, tags and the console log. The constructor redirects the console before booting, so
 * every line the game prints lands in output, which Said counts. Boot keeps player prefs in a
 * fresh temporary file named by GAME_PLAYERPREFS, which is how tests seed a best score and read
 * back saved kills. StartGame and CarMode chain the common openings: menu, then game scene, then
 * the car body.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Car;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Touch;
using static UnityEngine.Engine;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the game as the start does and plays it through the same scenes.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with an empty output and a
    /// freshly booted game.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        Boot("");
    }

    /// <summary>
    /// A new temp file per boot keeps prefs saved by one test out of the next; prefs are written as
    /// key=value text such as zombieKilled=7.
    /// </summary>
    static void Boot(string prefs)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, prefs);
        Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", file);
        Scenes.Boot();
    }

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    static GameObject Obj(string name) => GameObject.Find(name);
    static string Text(string name) => Obj(name).GetComponent<Text>().text;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// Killed zombies are retagged Untagged, as the spinner test checks, so this counts only live
    /// ones, and only those active in the hierarchy.
    /// </summary>
    static int Zombies => GameObject.FindGameObjectsWithTag("Zombie").Length;
    static Transform Robot => Find<Transformer>().transform;
    static Vector3 Camera => Obj("Camera").transform.position;
    /// <summary>
    /// Null when no spinner exists, so tests can assert that a throw has ended or never happened.
    /// </summary>
    static Transform Spinner => GameObject.FindGameObjectWithTag("Spinner")?.transform;
    static bool InState(string state) => Robot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    /// <summary>
    /// Reads the private field opponent by reflection; the tests expect it to hold whichever body
    /// is active, robot or car.
    /// </summary>
    static object Opponent(Zombie z) => typeof(Zombie).GetField("opponent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(z);
    /// <summary>
    /// Signed speed along the car's facing: positive going forward, negative when reversing, as the
    /// brake test expects.
    /// </summary>
    static float Speed(Transform car) => Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.forward);
    /// <summary>
    /// Counts non-overlapping occurrences: a log with two matches splits into three parts, so 3 - 1
    /// = 2.
    /// </summary>
    int Said(string part) => output.ToString().Split(part).Length - 1;

    /// <summary>
    /// The one-second wait lets Play become interactable, as the first test checks, and the 0.04 s
    /// after the tap is enough for the game scene to be loaded on return.
    /// </summary>
    static void StartGame()
    {
        Run(1);
        Tap("Play");
        Run(0.04f);
    }

    /// <summary>
    /// Returns the car's transform after a tap on Transform and 1.2 s of play.
    /// </summary>
    static Transform CarMode()
    {
        StartGame();
        Tap("Transform");
        Run(1.2f);
        return Find<CarController>().transform;
    }

    [Fact]
    public void MenuShowsTheBestAndEnablesPlayOnceTheAdLoads()
    {
        // Boots again over the constructor's boot, this time with a saved best of 7.
        Boot("zombieKilled=7");
        Assert.Equal("Your best: 7 zombies", Text("Best"));
        Assert.False(Obj("Play").GetComponent<Button>().interactable);
        Run(1);
        Assert.True(Obj("Play").GetComponent<Button>().interactable);
        Assert.Null(Obj("Loading"));
        // Reloading the menu must not add a second Reklama; Assert.Single fails on zero or two.
        SceneManager.LoadScene(0);
        Run(0.04f);
        Assert.Single(All<Reklama>());
    }

    [Fact]
    public void PlayWaitsForTheAdAndItsCloseLoadsTheGame()
    {
        // PlayGame is called directly at time zero: the scene is still 0 at 0.9 s and is 1 by 1.1
        // s, after exactly one ad is shown and closed.
        Find<menu.Menu>().PlayGame();
        Run(0.9f);
        Assert.Equal(0, Scene);
        Run(0.2f);
        Assert.Equal(1, Said("shown and closed"));
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void GameSceneMakesTheBannerAndPlayThisGameStays()
    {
        StartGame();
        Assert.Equal(1, Said("[ads] banner YOUR_BANNER_AD_UNIT_ID at TopRight"));
        Run(1);
        // The second Play, from the fuel-bar panel, shows a second ad but leaves the game scene
        // loaded, and by then three interstitial loads are logged.
        Press("FuelBar");
        Tap("Play");
        Assert.Equal(2, Said("shown and closed"));
        Run(1);
        Assert.Equal(1, Scene);
        Assert.Equal(3, Said("interstitial loaded"));
    }

    [Fact]
    public void MarketOpensTheStoreAddress()
    {
        Tap("Market");
        Assert.Equal(1, Said("[open] market://details?id=com.example.XRobotSpinnerZombie"));
    }

    [Fact]
    public void FuelBarOpensThePanelWhoseMenuButtonReturnsToTheMenu()
    {
        StartGame();
        // The panel's Menu button is inactive until FuelBar is pressed, and GameObject.Find skips
        // inactive objects.
        Assert.Null(Obj("Menu"));
        Run(1);
        Press("FuelBar");
        Tap("Menu");
        // One Step lets the requested scene load, which waits for the end of a frame.
        Step();
        Assert.Equal(0, Scene);
        Assert.True(Obj("Play").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ZombiesSpawnEvery15To29SecondsUpToTen()
    {
        StartGame();
        // At 14.9 s only the first zombie exists; by 29.9 s at least one more has spawned, and
        // twelve direct spawns then stop at ten.
        Run(14.9f);
        Assert.Equal(1, Zombies);
        Run(15);
        Assert.True(Zombies >= 2);
        for (int i = 0; i < 12; i++) Find<GameController>().CreateZombieOnPos();
        Assert.Equal(10, Zombies);
    }

    [Fact]
    public void KillsAreCountedSavedAndReloaded()
    {
        StartGame();
        // A shot of 30 kills the zombie; the prefs file must hold the count, and both reloads must
        // read it back.
        Find<Zombie>().GetShotCar(30);
        Assert.Equal("x 1", Text("Killed"));
        Assert.Contains("zombieKilled=1", File.ReadAllText(Environment.GetEnvironmentVariable("GAME_PLAYERPREFS")));
        SceneManager.LoadScene(1);
        Run(0.04f);
        Assert.Equal("x 1", Text("Killed"));
        SceneManager.LoadScene(0);
        Run(0.04f);
        Assert.Equal("Your best: 1 zombies", Text("Best"));
    }

    [Fact]
    public void ZombiesWanderChaseWithin50AndDrainFuelEvery3Seconds()
    {
        StartGame();
        Transform zombie = Find<Zombie>().transform;
        // At 60 units the zombie wanders and turns; at 45 it chases, its distance from the origin
        // falling to 42 to 43.6 in a second; at 1.5 it drains fuel by 0.05, checked to 3 decimals
        // either side of 3 s.
        zombie.position = new(0, 0, 60);
        Run(1);
        Assert.NotEqual(0, zombie.rotation.eulerAngles.y);
        zombie.position = new(0, 0, 45);
        Run(1);
        Assert.InRange(zombie.position.magnitude, 42, 43.6f);
        zombie.position = new(0, 0, 1.5f);
        Run(2.9f);
        Assert.Equal(0.95f, Find<FuelBar>().Value, 3);
        Run(0.2f);
        Assert.Equal(0.9f, Find<FuelBar>().Value, 3);
    }

    [Fact]
    public void RobotRunsTurnsJumpsAttacksAndStopsWithoutFuel()
    {
        StartGame();
        // Half a second of forward stick must leave the robot's x between -17 and -15, and a
        // sideways stick then turns its yaw to 50 when rounded to whole degrees.
        Stick(0, 1);
        Run(0.5f);
        Assert.InRange(Robot.position.x, -17, -15);
        Stick(1, 0);
        Run(0.5f);
        Assert.Equal(50, Robot.rotation.eulerAngles.y, 0);
        Stick(0, 0);
        Tap("Jump");
        Run(1.3f);
        Assert.True(Robot.position.y > 5);
        Run(4);
        Tap("Shoot");
        Assert.True(InState("attack"));
        Run(1);
        // With fuel at 0 the robot stays put despite the stick, and Shoot and Throw do nothing: no
        // attack state and no spinner.
        Find<FuelBar>().Value = 0;
        Stick(0, 1);
        Step();
        Vector3 stopped = Robot.position;
        Run(0.5f);
        Tap("Shoot");
        Tap("Throw");
        Assert.Equal(stopped, Robot.position);
        Assert.False(InState("attack"));
        Assert.Null(Spinner);
    }

    [Fact]
    public void ThrownSpinnerKillsAZombieAndTheCameraComesBack()
    {
        StartGame();
        Transform zombie = Find<Zombie>().transform;
        // The zombie at x -12 is hit within 0.5 s; the camera rides the spinner and returns to
        // CamPos, and a throw that hits nothing ends between 2.9 and 3.1 s.
        zombie.position = new(-12, 0, 0);
        Tap("Throw");
        Assert.Equal(Spinner.position, Camera);
        Run(0.5f);
        Assert.Equal("Untagged", zombie.gameObject.tag);
        Assert.Equal("x 1", Text("Killed"));
        Run(0.6f);
        Assert.Equal(Robot.Find("CamPos").position, Camera);
        Robot.rotation = Quaternion.Euler(0, 180, 0);
        Tap("Throw");
        Run(2.9f);
        Assert.Equal(Spinner.position, Camera);
        Run(0.2f);
        Assert.Null(Spinner);
        Assert.Equal(Robot.Find("CamPos").position, Camera);
    }

    [Fact]
    public void TransformSwapsBodiesButtonsCameraAndZombieTargets()
    {
        StartGame();
        Transform robot = Robot;
        robot.position = new(5, 0, 5);
        robot.rotation = Quaternion.Euler(0, 30, 0);
        Tap("Transform");
        Run(1.1f);
        Assert.NotNull(Obj("Jump"));
        Tap("Transform");
        Run(0.1f);
        Transform car = Find<CarController>().transform;
        // The car appears at the robot's x and z raised to 0.80, facing 300 degrees: the robot's
        // 30 minus 90, wrapped past zero.
        Assert.Equal("(5.00, 0.80, 5.00)", car.position.ToString());
        Assert.Equal(300, car.rotation.eulerAngles.y, 2);
        Assert.Equal(car.Find("CamPos").position, Camera);
        Find<GameController>().CreateZombieOnPos();
        // Zombies target the active body: the car after transforming, the robot again after
        // transforming back, which also restores the robot's yaw of 30.
        Assert.All(All<Zombie>(), z => Assert.Equal(car, Opponent(z)));
        Tap("Transform");
        Assert.NotNull(Obj("Jump"));
        Assert.Equal(30, robot.rotation.eulerAngles.y, 2);
        Assert.Equal(robot, Opponent(Find<Zombie>()));
    }

    [Fact]
    public void CarDrivesBrakesReversesSteersAndHoldsWithoutFuel()
    {
        Transform car = CarMode();
        // A second of gas gives 7 to 9 units per second forward; 1.5 s of brake from there ends
        // with the car reversing faster than 1.
        Press("Gas");
        Run(1);
        Assert.InRange(Speed(car), 7, 9);
        Release("Gas");
        Press("Brake");
        Run(1.5f);
        Assert.True(Speed(car) < -1);
        Release("Brake");
        Stick(1, 0);
        Press("Gas");
        Run(1);
        Assert.NotEqual(270, car.rotation.eulerAngles.y, 0);
        // Emptying the fuel must bring the car to a standstill within half a second.
        Find<FuelBar>().Value = 0;
        Run(0.5f);
        Assert.Equal(0, car.GetComponent<Rigidbody>().velocity.magnitude, 3);
    }

    [Fact]
    public void AHardRamKillsAZombieALightTouchDoesNot()
    {
        Transform car = CarMode();
        Zombie zombie = Find<Zombie>();
        zombie.transform.position = car.position + car.forward * 4;
        // Press and release in the same frame give only a nudge, so the zombie 4 ahead survives;
        // it is then parked far off so only the next one, 30 ahead and rammed under held gas, is
        // hit.
        Press("Gas");
        Release("Gas");
        Run(2);
        Assert.Equal("Zombie", zombie.gameObject.tag);
        zombie.transform.position = new(500, 0, 500);
        Find<GameController>().CreateZombieOnPos();
        Zombie next = All<Zombie>().Single(z => z != zombie);
        next.transform.position = car.position + car.forward * 30;
        Press("Gas");
        Run(3);
        Assert.Equal("Untagged", next.gameObject.tag);
        Assert.Equal("x 1", Text("Killed"));
    }

    [Fact]
    public void WingsOpenForFlightWithGasAsThrottleAndBrakeAsAirBrakes()
    {
        Transform car = CarMode();
        // Opening the wings shows Particles at once; after 3 s the right wing sits at local x 27
        // when open and -38 when closed.
        Tap("Wings");
        Assert.NotNull(Obj("Particles"));
        Run(3);
        Assert.Equal(27, car.Find("RightWing").localPosition.x);
        Press("Gas");
        Run(8);
        Assert.True(car.position.y > 5);
        float flying = car.GetComponent<Rigidbody>().velocity.magnitude;
        Release("Gas");
        Press("Brake");
        Run(1);
        // Air brakes must cut the speed to below half the flying speed within a second.
        Assert.True(car.GetComponent<Rigidbody>().velocity.magnitude < flying / 2);
        Release("Brake");
        Tap("Wings");
        Assert.Null(Obj("Particles"));
        Run(3);
        Assert.Equal(-38, car.Find("RightWing").localPosition.x);
    }

    [Fact]
    public void FuelBarShowsPercentEmptyStopsBothAndTheStationRefills()
    {
        Transform car = CarMode();
        FuelBar fuel = Find<FuelBar>();
        fuel.Value = 0.456f;
        // 0.456 shows as 46: 45.6 percent rounded to the nearest whole number.
        Assert.Equal("46", Text("FuelValue"));
        Press("Gas");
        Run(3.5f);
        Assert.Equal("100", Text("FuelValue"));
        Release("Gas");
        Tap("Transform");
        // A negative value is held at 0 and the car's V reads -2 while empty; moving the robot at
        // x -40 refills to 100 within one step and V returns to 0.
        fuel.Value = -0.3f;
        Step();
        Assert.Equal(0, fuel.Value);
        Assert.Equal(-2, car.GetComponent<CarUserControl>().V);
        Robot.position = new(-40, 0, 0);
        Stick(0, 1);
        Step();
        Assert.Equal("100", Text("FuelValue"));
        Assert.Equal(0, car.GetComponent<CarUserControl>().V);
        Run(1.5f);
        Assert.True(Robot.position.x < -45);
    }

    [Fact]
    public void PedestriansWalkRoundTheirBlock()
    {
        StartGame();
        Transform human = Obj("Human").transform;
        float[] reach = new float[4];
        // Over 2500 steps reach keeps the largest +x, -x, +z and -z local offsets; each must land
        // between 9.8 and 10.05, so the walker goes about 10 units out in all four directions.
        for (int i = 0; i < 2500; i++)
        {
            Step();
            Vector3 p = human.localPosition;
            reach = new[] { Math.Max(reach[0], p.x), Math.Max(reach[1], -p.x), Math.Max(reach[2], p.z), Math.Max(reach[3], -p.z) };
        }
        Assert.All(reach, r => Assert.InRange(r, 9.8f, 10.05f));
    }

    [Fact]
    public void DetachedSkidTrailsVanishAfterTheirPersistTime()
    {
        StartGame();
        // A skid trail exists at 4.9 s and is gone by 5.1 s.
        Run(4.9f);
        Assert.NotNull(Obj("SkidTrail"));
        Run(0.2f);
        Assert.Null(Obj("SkidTrail"));
    }
}
