// The host's part: loads SampleScene, steps frames of 1/60 s, turns typed commands into input and, after each,
// prints one status line of what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

// Printed instead of a status line whenever Run returns -1; no frame is stepped for that line.
const string Commands = "commands: N move X | N jump | N aim X Y | N shoot | N switch | enter | esc | wait S | quit (N is 1 or 2)";

SampleScene.Load();
// One frame first, so active scripts have had Start and one Update; the first status then shows t
// 0.02 (1/60 s rounded).
Engine.Step();
Console.WriteLine(Status());
// Stops at end of input or on a line that trims to quit; a line such as quit now goes to Run and
// gets the help text.
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    int frames = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    if (frames < 0)
    {
        Console.WriteLine(Commands);
        continue;
    }
    for (int i = 0; i < frames; i++)
    {
        Engine.Step();
    }
    Console.WriteLine(Status());
}

// Turns a command into input; returns how many frames to step, or -1 for a line it does not know.
static int Run(string[] words)
{
    // Parsed with the invariant culture, so 0.5 reads the same on any machine; a word that is not
    // a number throws FormatException, caught below.
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    try
    {
        switch (words)
        {
            case ["enter"]:
                Engine.PressKey(KeyCode.Return);
                return 1;
            case ["esc"]:
                Engine.PressKey(KeyCode.Escape);
                return 1;
            case ["wait", _]:
                // Seconds times 60, rounded: wait 0.5 gives 30 frames and wait 0.01 gives 1; a
                // negative wait gives a negative count, which the loop prints as unknown.
                return (int)Math.Round(Number(1) * 60f);
            // Extra words pass this pattern; the inner switch checks the exact word count, so 1
            // jump now ends at the break.
            case ["1" or "2", string command, ..]:
                InputActionAsset actions = Find("Player " + words[0]).GetComponent<PlayerInput>().actions;
                switch (command, words.Length)
                {
                    case ("move", 3):
                        // Only x is set, held to -1..1: move 3 sets (1, 0).
                        actions["Move"].SetValue(new Vector2(Math.Clamp(Number(2), -1f, 1f), 0f));
                        return 1;
                    case ("aim", 4):
                        actions["Aim"].SetValue(new Vector2(Number(2), Number(3)));
                        return 1;
                    case ("jump", 2):
                        actions["Jump"].Perform();
                        return 1;
                    case ("shoot", 2):
                        actions["OnShoot"].Perform();
                        return 1;
                    case ("switch", 2):
                        actions["Switch"].Perform();
                        return 1;
                }
                break;
        }
    }
    catch (FormatException)
    {
    }
    return -1;
}

// Only objects active in the hierarchy are searched; the first with that name is returned, or null
// when none is live.
static GameObject Find(string name)
{
    return Engine.Live.FirstOrDefault(o => o.name == name);
}

// One decimal place, z dropped: (-8, 1, 0) prints as (-8.0, 1.0).
static string Position(Vector3 v)
{
    return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", v.x, v.y);
}

static string Status()
{
    List<string> parts = new List<string> { string.Format(CultureInfo.InvariantCulture, "t {0:0.00}", Engine.time) };
    foreach (string number in new[] { "1", "2" })
    {
        GameObject player = Find("Player " + number);
        PlayerController controller = player.GetComponent<PlayerController>();
        parts.Add(string.Format(CultureInfo.InvariantCulture, "P{0} {1} facing {2}, fire point {3}, moveSpeed {4:0.##}{5}",
            number, Position(player.transform.position), player.GetComponent<SpriteRenderer>().flipX ? "left" : "right",
            Position(player.GetComponentInChildren<FireTransformScript>().transform.position), controller.moveSpeed,
            controller.PlayerHasFlag() ? ", carries a flag" : ""));
    }
    parts.Add("flags " + Position(Find("Flag 1").transform.position) + " " + Position(Find("Flag 2").transform.position));
    // Counted by tag among live objects, so the inactive shot templates that SampleScene builds
    // are not counted.
    parts.Add("shots " + string.Join(" ", new[] { "Fire", "Water", "Ice" }.Select(t => t + " " + Engine.Live.Count(o => o.tag == t))));
    // The inactive bubble template is skipped the same way; a missing or destroyed BubbleScript
    // converts to false.
    List<GameObject> bubbles = Engine.Live.Where(o => o.GetComponent<BubbleScript>()).ToList();
    // Layers 6 and 8 are the ones SampleScene names Ice Bubble and Fire Bubble.
    parts.Add($"bubbles {bubbles.Count}{string.Concat(bubbles.Select(b => " " + Position(b.transform.position)))}, frozen {bubbles.Count(b => b.layer == 6)}, burning {bubbles.Count(b => b.layer == 8)}");
    // The overlay is found only while it and its Pause Menu parent are both active, so PAUSED
    // marks exactly that state.
    if (Find("Pause Overlay"))
    {
        parts.Add("PAUSED");
    }
    GameObject victoryUI = Find("Victory UI");
    if (victoryUI)
    {
        parts.Add("victory \"" + victoryUI.GetComponent<TextMeshProUGUI>().text + "\"");
    }
    return string.Join(" | ", parts);
}
