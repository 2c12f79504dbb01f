// Stand-in for the Unity engine: input, time, sound, animation, light and the player loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum KeyCode
{
    E,
    Escape,
    LeftShift,
}

public static class Input
{
    // The host sets the keys held and the axes for the frame.
    public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static HashSet<KeyCode> _lastFrame = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) => keys.Contains(key);

    public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !_lastFrame.Contains(key);

    public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && _lastFrame.Contains(key);

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Time
{
    public const float fixedDeltaTime = 0.02f;
    public static float timeScale = 1f;
    public static float deltaTime => fixedDeltaTime * timeScale;
}

public static class Cursor
{
    public static bool visible = true;
}

public static class Screen
{
    public static int width = 1920;
    public static int height = 1080;
}

public static class Application
{
    // Recorded, so that the host stops.
    public static bool quitting;

    public static void Quit() => quitting = true;
}

public class AudioClip : Object
{
    public int samples;
}

public class AudioSource : Behaviour
{
    // Each sound started, with its pitch and start sample, for the host to show.
    public static List<(AudioSource source, float pitch, int timeSamples)> played = new List<(AudioSource, float, int)>();
    public AudioClip clip;
    public float pitch = 1f;
    public int timeSamples;

    public void Play() => played.Add((this, pitch, timeSamples));
}

public class Animator : Behaviour
{
    private Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) => _parameters[name] = value;

    public bool GetBool(string name) => _parameters.GetValueOrDefault(name);

    public void SetTrigger(string name) => _parameters[name] = true;
}

public class Light : Behaviour
{
    public Color color;
}

public static class PlayerLoop
{
    private static HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();

    /* I run one frame as Unity does, for the enabled behaviours of active objects:
     * Start once, FixedUpdate and the physics step while time runs, then Update.
     */
    public static void Frame()
    {
        Call("Start", b => _started.Add(b));
        if (Time.timeScale > 0f)
        {
            Call("FixedUpdate", b => true);
            Physics.Simulate(Time.fixedDeltaTime);
        }
        Call("Update", b => true);
        Input._lastFrame = new HashSet<KeyCode>(Input.keys);
    }

    // I empty the world and its state, as a new scene and a new run do.
    public static void Reset()
    {
        GameObject.all.Clear();
        _started.Clear();
        Physics._inside.Clear();
        Input.keys.Clear();
        Input.axes.Clear();
        Input._lastFrame.Clear();
        AudioSource.played.Clear();
        Time.timeScale = 1f;
        Cursor.visible = true;
        Application.quitting = false;
    }

    private static void Call(string message, System.Func<MonoBehaviour, bool> when)
    {
        foreach (MonoBehaviour behaviour in GameObject.Live<MonoBehaviour>())
        {
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && when(behaviour))
            {
                Invoke(behaviour, message);
            }
        }
    }

    // Messages go to every script of the object, by name, even a private one.
    internal static void Send(GameObject target, string message, Collider other)
    {
        foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>())
        {
            Invoke(behaviour, message, other);
        }
    }

    private static void Invoke(MonoBehaviour behaviour, string message, params object[] arguments)
    {
        MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(behaviour, arguments.Length == 0 ? null : arguments);
    }
}
