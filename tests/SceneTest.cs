using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a fresh SampleScene and runs its first frame before each test.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        SampleScene.Load();
        Engine.Step();
    }

    protected static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60f); i++)
        {
            Engine.Step();
        }
    }

    protected static GameObject Find(string name)
    {
        return Engine.Live.FirstOrDefault(o => o.name == name);
    }

    protected static InputAction Action(int player, string name)
    {
        return Find("Player " + player).GetComponent<PlayerInput>().actions[name];
    }

    protected static void Place(string name, float x, float y)
    {
        Find(name).transform.position = new Vector3(x, y);
    }

    // A Fire (0), Water (1) or Ice (2) shot from the players' weapons.
    protected static GameObject Shot(int weapon, float x, float y)
    {
        FieldInfo weapons = typeof(ShootingScript).GetField("Weapons", BindingFlags.Instance | BindingFlags.NonPublic);
        GameObject prefab = ((GameObject[])weapons.GetValue(Find("Player 1").GetComponent<ShootingScript>()))[weapon];
        return UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
    }

    protected static string Printed(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        act();
        Console.SetOut(console);
        return printed.ToString();
    }
}
