using System;
using UnityEngine;

/// <summary>
/// The start: hands the views to the engine, opens the Init scene and runs the console until its
/// input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.SetViews(Views.All);
        Engine.LoadScene("Init");
        Console.Write(Engine.Screen());
        Engine.Console(Console.In, Console.Out);
    }
}
