/*
 * Starts the game for a test as the host does: scene "Menu" opened, in a data folder of its own,
 * talking to a statistics server stand-in on a free port of 127.0.0.1. Starting again on the same
 * folder is a restart of the game: the engine and the game's static state begin anew, as Unity's
 * domain reload makes them. Tests run one at a time, since the game is one process-wide world.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
    /// <summary>Wins the generic level just loaded: five swings, hook to hook, to the finish, then the panel and its stars.</summary>
    public static readonly string[] Swing =
    {
        "wait 0.7", "down", "wait 1.1", "up", "wait 0.4", "down", "wait 0.8", "up", "wait 0.4", "down", "wait 0.8", "up",
        "wait 0.4", "down", "wait 0.8", "up", "wait 0.4", "down", "wait 0.8", "up", "wait 4.5"
    };

    public readonly string DataFolder;
    public readonly StatServer Server;
    readonly StringWriter output = new StringWriter();
    readonly Commands commands;

    public TestGame(string dataFolder = null, int loseAdLevel = 5, int winAdLevel = 4)
    {
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        int free = ((IPEndPoint)port.LocalEndpoint).Port;
        port.Stop();
        Server = new StatServer(free, loseAdLevel, winAdLevel) { Output = TextWriter.Null };
        Server.Start();
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA", DataFolder);
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + free);
        ReloadDomain();
        UnityEngine.Random.InitState(1);
        Scenes.StartGame();
        commands = new Commands(output);
    }

    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>Sets the game's static fields back to the values they had when its classes were first loaded.</summary>
    static void ReloadDomain()
    {
        if (initialStatics == null)
        {
            var types = typeof(Player).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
                .Append(typeof(DAP.MonoBehaviourSingleton<DAP.Loom>));
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in types)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly) initialStatics[field] = field.GetValue(null);
                }
            }
        }
        foreach (var initial in initialStatics)
        {
            object value = initial.Value;
            if (value is Array array) value = array.Clone();
            else if (value is ICollection collection && collection.Count == 0) value = Activator.CreateInstance(value.GetType());
            initial.Key.SetValue(null, value);
        }
    }

    /// <summary>Plays the player's commands, as typed to the host; gives what they printed.</summary>
    public string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines) commands.Execute(line);
        return output.ToString();
    }

    /// <summary>Registration done, then into the current level from the menu's Play button.</summary>
    public string Play(params string[] lines) => Run(new[] { "wait 1", "click Play Menu.LevelSelection" }.Concat(lines).ToArray());

    public static bool Active(string path) => Find(path) is GameObject go && go.activeInHierarchy;

    public static bool Logged(string text) => Engine.Log.Any(line => line.Contains(text));

    public static T Live<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static T[] All<T>() => Engine.LiveObjects().SelectMany(go => go.GetComponents<T>()).ToArray();

    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        Transform root = Engine.Roots.FirstOrDefault(r => r.name == parts[0])?.transform;
        return parts.Length == 1 ? root?.gameObject : root?.Find(parts[1])?.gameObject;
    }

    public void Dispose() => Server.Stop();
}
