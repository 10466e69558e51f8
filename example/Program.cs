// Plays the Unity editor's part: builds the scene and runs a frame for each line of input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void BuildScene()
    {
        var sparks = new GameObject("Sparks", typeof(ParticleSystem), typeof(Sparks));
        var gibs = new GameObject("Gibs", typeof(ParticleSystem), typeof(Gibs));
        // The GameObject constructor adds each object to Engine.objects; clearing keeps the two
        // prefabs out of physics and Update while PlayerScoring still holds them for cloning.
        Engine.objects.Clear(); // prefabs stay out of the scene
        new GameObject("Main Camera", typeof(Camera), typeof(CameraScript), typeof(CameraShake)) { tag = "MainCamera" };
        new GameObject("Cursor", typeof(CursorScript));
        // Radius 50 centred at y -50 puts the top at y 0, so players set at y 1 with the default
        // radius 0.5 start half a unit above it.
        new GameObject("Ground", typeof(CircleCollider2D)) { tag = "Obstacle", transform = { position = new Vector3(0, -50, 0) } }
            .GetComponent<CircleCollider2D>().radius = 50;
        foreach (var (name, x) in new[] { ("Blue", -3), ("Red", -1), ("Green", 1), ("Yellow", 3) })
        {
            var scoring = new GameObject(name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(PlayerMovement), typeof(PlayerScoring))
                { tag = "Player", transform = { position = new Vector3(x, 1, 0) } }.GetComponent<PlayerScoring>();
            scoring.sparksPrefab = sparks;
            scoring.gibsPrefab = gibs;
            new GameObject(name + " Triangle");
        }
    }

    public static void Open()
    {
        // LoadSceneAsync only records the name; the next Frame empties the scene and runs
        // BuildScene at its end.
        SceneManager.scenes["Arena"] = BuildScene;
        SceneManager.LoadSceneAsync("Arena");
        Engine.Frame();
    }

    public static void Main()
    {
        Open();
        // Frame clears Input.pressed, so a button from one line lasts one frame, while axis values
        // and the mouse persist.
        for (string line; (line = Console.ReadLine()) != null; Engine.Frame())
        {
            // "mouse=1500,700" splits into three parts, "Horizontal1=0.5" into two, and a bare
            // "Jump1" is taken as a button press.
            var input = line.Trim().Split('=', ',');
            if (input[0] == "mouse") Input.mousePosition = new Vector3(float.Parse(input[1]), float.Parse(input[2]), 0);
            else if (input.Length == 2) Input.axes[input[0]] = float.Parse(input[1]);
            else Input.pressed.Add(input[0]);
        }
        foreach (var g in Engine.objects)
        {
            var body = g.GetComponent<Rigidbody2D>();
            var system = g.GetComponent<ParticleSystem>();
            Console.WriteLine($"{g.name} {g.transform.position}" + (body ? $" velocity {(Vector3)body.velocity} spin {body.angularVelocity:F2}" : "")
                + (system ? $" rate {system.emissionRate:F2} colour {system.startColor}" : ""));
        }
    }
}
