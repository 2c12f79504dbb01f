/*
 * Each test gets a freshly built scene from the constructor and drives it through StoreScene.Play,
 * one line per call, then checks the body, camera, info text, sounds, doors, pedestals, products,
 * spotlight and pause state. Build resets the shared static world, so no test sees another's
 * objects. Sounds drains the played list, so each check sees only sounds since the previous call.
 * Positions are compared with a tolerance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/* I play the example's scene through the engine's frame loop, with typed input. */
public class GameTests
{
    private readonly Transform _body;
    private readonly Text _info;

    public GameTests()
    {
        StoreScene.Build();
        _body = StoreScene.player.transform;
        _info = GameObject.Find("InfoText").GetComponent<Text>();
    }

    /// <summary>
    /// A disabled info text counts as empty, as in the example's printout.
    /// </summary>
    private string Shown => _info.enabled ? _info.text : "";
    private static GameObject[] Products => GameObject.FindGameObjectsWithTag("Product");

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            StoreScene.Play(line);
        }
    }

    // I give the sounds started since the last call: clip, pitch and start sample.
    private static (string, float, int)[] Sounds()
    {
        var sounds = AudioSource.played.Select(s => (s.source.clip.name, s.pitch, s.timeSamples)).ToArray();
        AudioSource.played.Clear();
        return sounds;
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // A squared-distance limit of 1e-4 means the vectors lie within 0.01 of each other.
        Assert.True((expected - actual).sqrMagnitude < 1e-4f, $"{actual} is not {expected}");
    }

    // With the key, I walk to z = 8 facing Buy: Sphere is 45 degrees left, the platform 56 right.
    private static void GoToStore() => Play("E", "Vertical=1 130", "20");

    /// <summary>
    /// Turning 22.5 left faces Sphere and E chooses it; turning back faces Buy and E buys; the
    /// empty line runs one more frame so the copy reaches the platform trigger.
    /// </summary>
    private static void BuySphere() => Play("Mouse X=-22.5", "E", "Mouse X=22.5", "E", "");

    [Fact]
    public void MouseTurnsBodyAndCameraAndPitchStopsAtTheLimits()
    {
        // Mouse X=45 turns the body a full 90 degrees to +x. Mouse Y=60 already reaches straight
        // up and is held there; two -60 lines would pass straight down, so the camera stops
        // exactly at the lower limit.
        Play("Mouse X=45 Mouse Y=60");
        Near(new Vector3(1f, 0f, 0f), _body.forward);
        Near(new Vector3(0f, 1f, 0f), _body.GetChild(0).forward);
        Play("Mouse Y=-60", "Mouse Y=-60");
        Near(new Vector3(0f, -1f, 0f), _body.GetChild(0).forward);
    }

    [Fact]
    public void StepImpulseIsHalfSpeedWalkingAndWholeRunningAlongTheCamera()
    {
        Rigidbody body = _body.GetComponent<Rigidbody>();
        // With drag at zero, velocity keeps every impulse, so the checks read sums: 2 after three
        // walking frames, then 4 more from one running frame.
        body.drag = 0f;
        Play("Mouse X=45", "Vertical=1 3");
        Near(new Vector3(2f, 0f, 0f), body.velocity);
        Play("Vertical=1 LeftShift");
        Near(new Vector3(6f, 0f, 0f), body.velocity);
    }

    [Fact]
    public void TakingTheKeyUnlocksTheDoorsAndRemovesIt()
    {
        // One empty frame lets the camera's ray find the key just ahead and set the prompt.
        Play("");
        Assert.Equal("Press E to get the key", Shown);
        Play("E");
        Assert.Equal(("Select", 1f, 0), Sounds().Single());
        Assert.All(GameObject.FindGameObjectsWithTag("Door"), door => Assert.True(door.GetComponent<KeyDoor>().haveKey));
        Assert.Null(GameObject.Find("Key"));
    }

    [Fact]
    public void DoorAsksForTheKeyThenOpensAndClosesWithSounds()
    {
        // Without the key, walking into the door only shows the hint and leaves it closed.
        Play("Vertical=1 40");
        Assert.Equal("Find the key", Shown);
        Assert.True(GameObject.Find("Door").GetComponent<Animator>().GetBool("close"));

        StoreScene.Build();
        Animator door = GameObject.Find("Door").GetComponent<Animator>();
        var opening = new[] { ("DoorSlide", 2.5f, 0), ("DoorHiss", 2.5f, 0) };
        Play("E", "Vertical=1 40");
        Assert.False(door.GetBool("close"));
        // Skip(1) drops the Select sound of taking the key.
        Assert.Equal(opening, Sounds().Skip(1));
        Play("Vertical=1 80");
        Assert.True(door.GetBool("close"));
        // Closing plays both clips backwards from their last sample: 44100 - 1 and 22050 - 1, the
        // lengths Build gives them.
        Assert.Equal(new[] { ("DoorSlide", -2.5f, 44099), ("DoorHiss", -2.5f, 22049) }, Sounds());
        // Walking back re-enters the door trigger, so it opens again with the same sounds.
        Play("Vertical=-1 40");
        Assert.Equal(opening, Sounds());
    }

    [Fact]
    public void ChoosingAnItemLightsOnlyItsPedestal()
    {
        GoToStore();
        // At z = 8, Cube at x = -2 lies atan(2/1) = 63.4 degrees left, reached by Mouse X=-31.7
        // (half the angle); 9.2 more turns 18.4 degrees back to Sphere at 45 degrees, which is
        // chosen last.
        Play("Mouse X=-31.7", "E", "Mouse X=9.2", "E");
        Assert.Equal(("Select", 1f, 0), Sounds().Last());
        Assert.Equal(new[] { false, true }, StoreScene.holoStore.pedestals.Select(p => p.activeSelf));
    }

    [Fact]
    public void BuyingPutsOneCopyOfTheChosenProductOnThePlatform()
    {
        GoToStore();
        Sounds();
        // With no item chosen, Buy still plays Validate but copies nothing, so only the two shelf
        // templates remain.
        Play("E 3");
        Assert.Equal(("Validate", 1f, 0), Sounds().Single());
        Assert.Equal(2, Products.Length);
        BuySphere();
        // A second buy while the copy stands on the platform makes no new copy, so exactly one
        // clone exists.
        Play("E", "");
        GameObject bought = Assert.Single(Products, p => p.name.EndsWith("(Clone)"));
        Assert.StartsWith("Sphere", bought.name);
        Near(StoreScene.holoStore.platformPoint.position, bought.transform.position);
    }

    [Fact]
    public void ProductOnThePlatformTurnsTheSpotlightGreenUntilTakenOff()
    {
        Color light = StoreScene.spotlight.color;
        GoToStore();
        BuySphere();
        Assert.Equal(Color.green, StoreScene.spotlight.color);
        Assert.True(StoreScene.holoStore.Obstacle);
        // Mouse X=28 turns about 56 degrees right to the platform at x = 1.5 (atan 1.5), E grabs
        // the copy, and holding E while backing away carries it out of the trigger.
        Play("Mouse X=28", "E", "E Vertical=-1 20");
        Assert.Equal(light, StoreScene.spotlight.color);
        Assert.False(StoreScene.holoStore.Obstacle);
    }

    [Fact]
    public void ProductIsCarriedWhileEIsHeld()
    {
        GoToStore();
        BuySphere();
        Play("Mouse X=28", "E");
        // Last gives the clone, as Instantiate appends it after the templates.
        Transform product = Products.Last().transform;
        Assert.Same(_body.GetChild(0), product.parent);
        Assert.True(product.GetComponent<Rigidbody>().isKinematic);
        // Releasing E on the empty line drops it; z below 8.5 shows it travelled back with the
        // player instead of staying at the platform's z = 9.
        Play("E Vertical=-1 20", "");
        Assert.Null(product.parent);
        Assert.False(product.GetComponent<Rigidbody>().isKinematic);
        Assert.True(product.position.z < 8.5f);
    }

    [Fact]
    public void InfoTextClearsWhenLookingAtNothing()
    {
        // The first frame sets the key prompt; facing +x the ray hits nothing, so the text is
        // cleared and disabled.
        Play("", "Mouse X=45");
        Assert.False(_info.enabled);
        Assert.Equal("", _info.text);
    }

    [Fact]
    public void EscapePausesAndResumesAndQuitQuits()
    {
        // While paused, the turn and walk on the next line have no effect: forward stays +z and
        // the body stays at its start.
        Play("Escape", "Mouse X=45 Vertical=1 10");
        AssertPaused(true);
        Near(new Vector3(0f, 0f, 1f), _body.forward);
        Near(new Vector3(0f, 1f, 0f), _body.position);
        Play("Escape", "");
        AssertPaused(false);
        // Resume is only acted on while the panel is open, so Escape then Resume ends unpaused.
        Play("Escape", "Resume");
        AssertPaused(false);
        Play("Escape", "Quit");
        Assert.True(Application.quitting);
    }

    private void AssertPaused(bool paused)
    {
        Assert.Equal(paused, StoreScene.pausePanel.activeSelf);
        Assert.Equal(paused, Cursor.visible);
        Assert.Equal(paused ? 0f : 1f, Time.timeScale);
        Assert.Equal(!paused, _body.GetComponent<PlayerControls>().enabled);
    }
}
