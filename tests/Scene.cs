using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The first scene as the example host loads it, on a device of the tests' own.
/// </summary>
static class Scene
{
    [ModuleInitializer]
    internal static void UseOwnDataFolder()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "apvdz-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// A first launch on a new device: a new data folder, the game's static state loaded again,
    /// then the scene's objects (the start last), as the example host makes them.
    /// </summary>
    public static void NewDevice()
    {
        UseOwnDataFolder();
        GameObject statistics = GameObject.Find("ApplicationStatistics");
        if (statistics != null)
        {
            UnityEngine.Object.Destroy(statistics);
        }
        Upgrade.GetCoins();
        Restart(typeof(Upgrade));
        Restart(typeof(APvDZ_Progress));
        new GameObject("ApplicationStatistics").AddComponent<ApplicationStatistics>();
        if (GameObject.Find("MonetizationListener") == null)
        {
            new GameObject("MonetizationListener").AddComponent<MonetizationListener>();
        }
        Launch();
    }

    /// <summary>The start's object, as the first scene holds it.</summary>
    public static APvDZ_Start Launch()
    {
        return new GameObject("APvDZ_Start").AddComponent<APvDZ_Start>();
    }

    /// <summary>A static class loaded anew: its fields back to their defaults, then its static constructor.</summary>
    public static unsafe void Restart(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!field.IsLiteral)
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        ((delegate* managed<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
    }

    /// <summary>The parameters of the last Flurry event of that name.</summary>
    public static Dictionary<string, string> LastEvent(string name)
    {
        return FlurryBinding.events.Last(e => e.Key == name).Value;
    }

    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
