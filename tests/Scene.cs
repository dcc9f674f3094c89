using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The tests' helpers: they drive the start (play/) as a user would and look into its scene.
public static class Scene
{
    // Starts the scene through play/, types the commands and returns what the program printed.
    public static string Start(string scene, params string[] commands)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            if (scene != null)
                Play.Start(scene);
            foreach (string command in commands)
                Play.Command(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Run(params string[] commands)
    {
        Start(null, commands);
    }

    public static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    public static HPup Body(string name)
    {
        return Find(name).GetChild(0).GetComponent<HPup>();
    }

    public static List<Transform> CanvasChildren(string name)
    {
        List<Transform> found = new List<Transform>();
        Transform canvas = Find("Canvas");
        for (int i = 0; i < canvas.GetChildCount(); i++)
            if (canvas.GetChild(i).name == name)
                found.Add(canvas.GetChild(i));
        return found;
    }

    public static string Click(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        return "click " + s.x + " " + s.y;
    }
}
