using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using SpitfireApi;
using Stubs.Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh start for each test: no objects, its own save folder, a stand-in server on a free port
    /// and the shipped SpitfireConfig pointed at it.
    /// </summary>
    public class World : IDisposable
    {
        public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "idle-merge-tests", Guid.NewGuid().ToString("N"));
        public GameServer Server { get; private set; }
        public readonly List<string> Log = new List<string>();

        public World() : this(null) { }

        public World(GameServer server)
        {
            FreshStatics();
            Engine.Reset();
            Application.persistentDataPath = SaveFolder;
            Application.logMessageReceived += (condition, stack, type) => { lock (Log) Log.Add(type + ": " + condition); };
            UseServer(server ?? new GameServer(Program.SharedKeyHex));
        }

        public void UseServer(GameServer server)
        {
            Server = server;
            JsonUtility.FromJsonOverwrite("{\"_apiUrlOverride\":\"" + server.ApiUrl + "\"}", ExampleScene.Config);
            HelpCenterAt(server.HelpCenterUrl);
        }

        /// <summary>Points the hub's help center at an address ({0} the game id, {1} the locale).</summary>
        public static void HelpCenterAt(string url)
        {
            JsonUtility.FromJsonOverwrite("{\"_helpCenterApiUrl\":\"" + url + "\"}", Resources.Load<JalveLix.SelnoDexSettings>("SelnoDex/SelnoDexSettings"));
        }

        /// <summary>Static state that a new process starts without: the hub's events, language, caches and queued callbacks.</summary>
        static void FreshStatics()
        {
            JalveLix.AbstractViewWrapper.OnWrapperOpened.RemoveAllListeners();
            JalveLix.AbstractViewWrapper.OnWrapperClosed.RemoveAllListeners();
            JalveLix.Localisation.Dispose();
            const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            typeof(JalveLix.RequestManager).GetField("_requestManager", statics).SetValue(null, null);
            ((Queue<Action>)typeof(JalveLix.Dispatcher).GetField("Actions", statics).GetValue(null)).Clear();
            Application.OpenedUrls.Clear();
        }

        /// <summary>Runs frames, pausing between them, until the condition holds: for work done off the main thread.</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            return Engine.RunUntil(condition, 5000, 2);
        }

        /// <summary>Quits and starts again on the same save folder and server, as a player does.</summary>
        public void Restart()
        {
            FreshStatics();
            Engine.Reset();
            Application.persistentDataPath = SaveFolder;
            UseServer(Server);
        }

        /// <summary>Loads the example scene and runs frames until Spitfire has logged in and read its settings.</summary>
        public void StartLoggedIn()
        {
            ExampleScene.Load();
            Assert.True(Engine.RunUntil(() => Spitfire.Instance.IsLoggedIn && Spitfire.Instance.QueueExecutor.GetRequestsOut() == 0, 600), "no login");
            Engine.Run(0.5f);
        }

        /// <summary>Loads the example scene and runs the first frame, as the program does before reading commands.</summary>
        public void StartGame()
        {
            ExampleScene.Load();
            Engine.Frame();
        }

        /// <summary>A typed command, as the player gives it.</summary>
        public void Do(string command)
        {
            var output = new StringWriter();
            Assert.True(HostPlayer.Execute(command, output));
            Assert.Equal("", output.ToString());
        }

        /// <summary>The text (or "[art]") an active object shows, or null when it is not on screen.</summary>
        public string Shown(string name)
        {
            GameObject shown;
            try { shown = HostPlayer.Find(name); } catch (ArgumentException) { return null; }
            return HostPlayer.Shows(shown).FirstOrDefault();
        }

        public string SaveFile(string name)
        {
            return File.ReadAllText(Path.Combine(SaveFolder, name));
        }

        public int Count(string uri)
        {
            lock (Server.Requests) return Server.Requests.Count(r => r == uri);
        }

        public void Dispose()
        {
            Server.Dispose();
            Engine.Reset();
            try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
        }
    }
}
