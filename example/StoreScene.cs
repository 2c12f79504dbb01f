using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/* I do the engine's part: I build the store scene in code and I play it from typed input.
 * The player starts at the origin looking along +z: the key is just ahead, the door 4 m on,
 * and past it the items Cube and Sphere, Buy and the purchase platform stand in a row at z = 9.
 */
public static class StoreScene
{
    public static GameObject player;
    public static GameObject pausePanel;
    public static PauseGame pauseGame;
    public static Holostore holoStore;
    public static Light spotlight;

    public static void Build()
    {
        PlayerLoop.Reset();

        player = Make("Player", "Player", new Vector3(0f, 1f, 0f));
        player.AddComponent<Rigidbody>().drag = 10f;
        player.AddComponent<CapsuleCollider>().radius = 0.4f;
        Make("Camera", "MainCamera", new Vector3(0f, 1.6f, 0f), player).AddComponent<Camera>();
        PlayerControls controls = player.AddComponent<PlayerControls>();
        controls.selection = Sound(player, "Select", 22050);
        controls.validation = Sound(player, "Validate", 22050);

        Make("InfoText").AddComponent<Text>();
        pausePanel = Make("Pause");
        pauseGame = Make("Menu").AddComponent<PauseGame>();

        AddCollider(Make("Key", "Key", new Vector3(0f, 1.6f, 1.5f)), 0.2f);

        GameObject door = Make("Door", "Door", new Vector3(0f, 1f, 4f));
        door.AddComponent<Animator>();
        AddCollider(door, 1.5f, true);
        Sound(door, "DoorSlide", 44100);
        Sound(door, "DoorHiss", 22050);
        door.AddComponent<KeyDoor>();
        AddCollider(Make("DoorLeaf", "Untagged", new Vector3(0f, 1.6f, 4.5f), door), 0.5f);

        holoStore = Make("HoloStore", "Untagged", new Vector3(0f, 1f, 9f)).AddComponent<Holostore>();
        string[] names = { "Cube", "Sphere" };
        holoStore.pedestals = new GameObject[names.Length];
        holoStore.products = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            float x = i - names.Length;
            AddCollider(Make(names[i], "Select", new Vector3(x, 1.6f, 9f), holoStore.gameObject), 0.4f);
            holoStore.pedestals[i] = Make(names[i], "Untagged", new Vector3(x, 0.5f, 9f), holoStore.gameObject);
            holoStore.pedestals[i].SetActive(false);
            // The templates that Buy copies stand on a shelf behind the items.
            holoStore.products[i] = Make(names[i], "Product", new Vector3(x, 1.6f, 12f));
            holoStore.products[i].AddComponent<Rigidbody>();
            AddCollider(holoStore.products[i], 0.3f);
        }
        AddCollider(Make("Buy", "Select", new Vector3(0f, 1.6f, 9f), holoStore.gameObject), 0.4f);

        GameObject platform = Make("Platform", "Untagged", new Vector3(1.5f, 1.6f, 9f));
        AddCollider(platform, 0.5f, true);
        spotlight = Make("Spotlight", "Untagged", new Vector3(1.5f, 3f, 9f), platform).AddComponent<Light>();
        spotlight.color = new Color(1f, 0.9f, 0.7f, 1f);
        platform.AddComponent<PlatformBuy>().spotlight = spotlight;
        holoStore.platformPoint = platform.transform;
    }

    /* I play one line of input: keys, axes as Name=value and a number of frames (one if none),
     * or a click on the pause panel's Resume or Quit while it is open.
     */
    public static void Play(string line)
    {
        Input.keys.Clear();
        Input.axes.Clear();
        int frames = 1;
        foreach (Match match in Regex.Matches(line, @"(Mouse [XY]|\w+)(=(\S+))?"))
        {
            string word = match.Groups[1].Value;
            if (match.Groups[3].Success) { Input.axes[word] = float.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture); }
            else if (int.TryParse(word, out int count)) { frames = count; }
            else if (word == "Resume" && pausePanel.activeSelf) { pauseGame.Resume(); }
            else if (word == "Quit" && pausePanel.activeSelf) { pauseGame.Quit(); }
            else if (Enum.TryParse(word, out KeyCode key)) { Input.keys.Add(key); }
            else { Console.WriteLine($"I ignore '{word}'"); }
        }
        for (int i = 0; i < frames && !Application.quitting; i++)
        {
            PlayerLoop.Frame();
        }
    }

    private static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, GameObject parent = null)
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = position;
        made.transform.SetParent(parent?.transform);
        return made;
    }

    private static void AddCollider(GameObject target, float radius, bool isTrigger = false)
    {
        Collider collider = target.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
    }

    private static AudioSource Sound(GameObject target, string clip, int samples)
    {
        AudioSource source = target.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip, samples = samples };
        return source;
    }
}
