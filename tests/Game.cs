/*
 * Provides the harness the tests share. Fresh resets the engine, points PlayerPrefs at a new
 * temporary file, clears scene parameters and re-runs MenuManager.Iniciar before each test. Start
 * and Do hand a scene name or text commands to Host, and the other helpers look up objects by
 * name. This state is static, which is why parallel test runs are turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts afresh and fails on any exception that the scripts threw.</summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest() { Game.Fresh(); }
        /// <summary>
        /// Read after the test body, so an exception inside a script fails the test even when every
        /// assertion passed.
        /// </summary>
        public void Dispose() { Assert.Equal(0, Engine.exceptions); }
    }

    /// <summary>Starts a scene as the example does, on a fresh prefs file, and drives it with the example's commands.</summary>
    static class Game
    {
        public static void Fresh()
        {
            Engine.Reset();
            // A new file name per test keeps saved keys from carrying over between tests.
            PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
            Scenes.setParams(new Dictionary<string, string>());
            MenuManager.Iniciar();
            // Set to null after Iniciar, so each test starts with no close handler.
            MenuManager.OnClose = null;
        }

        public static void Start(string scene)
        {
            Host.Start(scene);
        }

        public static void Do(params string[] commands)
        {
            foreach (string command in commands) Host.Execute(command);
        }

        /// <summary>What the commands print on standard output.</summary>
        public static string Output(params string[] commands)
        {
            TextWriter before = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { Do(commands); }
            finally { Console.SetOut(before); }
            return output.ToString();
        }

        /// <summary>Starts a level as Levels does: its parameters, then Loading.</summary>
        public static void Rescue(int level, string extraAgents = "")
        {
            Scenes.setParams(new Dictionary<string, string> { { "level_number", level.ToString() }, { "extra_agents", extraAgents }, { "load-scene", "Rescue" } });
            Start("Loading");
        }

        public static object Anim(string name, string key) { return Find(name).GetComponent<Animator>().parameters[key]; }

        public static GameObject Find(string name) { return Host.Find(name); }
        public static bool Shown(string name) { return Host.Find(name) != null; }

        public static string Text(string name)
        {
            GameObject go = Host.Find(name);
            Assert.True(go != null, name + " is not shown");
            // Uses the TextMeshPro text when the object has no UI Text; an object with neither
            // throws.
            return go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>().text;
        }

        public static string Describe(string name) { return Host.Describe(Host.Find(name)); }
        public static string Show(string name = null) { return Host.Show(name == null ? null : Host.Find(name)); }
        public static bool Enabled(string name) { return Host.Find(name).GetComponent<Selectable>().interactable; }
    }
}
