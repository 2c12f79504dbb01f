/*
 * Builds the store scene once, then plays each console line as input frames until input ends or
 * the game has asked to quit. After every line it prints one status line: body position, camera
 * direction, any shown info text, pause state, each door, lit pedestals, spotlight colour,
 * products (marking carried ones) and the sounds started.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/* I build the store and play each typed line, then I print what the player sees and hears. */
StoreScene.Build();
string line;
// Checking quitting before reading stops the loop right after a Quit, without waiting for another
// line.
while (!Application.quitting && (line = Console.ReadLine()) != null)
{
    // Emptying the list first means only sounds started by this line are printed.
    AudioSource.played.Clear();
    StoreScene.Play(line);

    Transform body = StoreScene.player.transform;
    Text info = GameObject.Find("InfoText").GetComponent<Text>();
    Color light = StoreScene.spotlight.color;
    // Child 0 is the camera, so this prints where the player looks, pitch included.
    Console.WriteLine($"at {body.position} looking {body.GetChild(0).forward}"
        + (info.enabled && info.text != "" ? $" | info \"{info.text}\"" : "")
        + $" | pause {(StoreScene.pausePanel.activeSelf ? "open" : "closed")}, time scale {Time.timeScale}, cursor {(Cursor.visible ? "shown" : "hidden")}"
        + string.Concat(GameObject.FindGameObjectsWithTag("Door").Select(d => $" | {d.name} {(d.GetComponent<Animator>().GetBool("close") ? "closed" : "open")}"))
        + $" | pedestal {string.Join(", ", StoreScene.holoStore.pedestals.Where(p => p.activeSelf).Select(p => p.name).DefaultIfEmpty("none"))}"
        + $" | spotlight ({light.r}, {light.g}, {light.b})"
        + $" | products {string.Join(", ", GameObject.FindGameObjectsWithTag("Product").Select(p => $"{p.name} at {p.transform.position}{(p.transform.parent != null ? " carried" : "")}"))}"
        + string.Concat(AudioSource.played.Select(s => $" | sound {s.source.clip.name} pitch {s.pitch} from {s.timeSamples}")));
}
