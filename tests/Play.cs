// Runs the game for the tests: a fresh start of the example's scenes, frames, and what was printed.
using System;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;

// The engine loop and the stand-ins keep global state: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // As a new start of the example: the engine emptied and the scripts' statics cleared.
    public static void Begin(string scene)
    {
        Engine.Reset();
        foreach (Type type in typeof(AdsManager).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
        BannerView.OnScreen.Clear();
        Scenes.Register();
        Load(scene);
    }

    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.EndFrame();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Frame();
    }

    public static string Printed(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
