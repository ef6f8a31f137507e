using System;
using Stubs.Server;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's part: starts the stand-in server that the config points at, loads the example scene and hands
    /// it to the host player, which reads typed commands from standard input. The save folder is the
    /// PERSISTENT_DATA_PATH setting (./save when unset).
    /// </summary>
    public static class Program
    {
        public const string SharedKeyHex = "0000000000000000000000000000000000000000000000000000000000000000";

        public static int Main(string[] args)
        {
            var apiUrl = new Uri(ExampleScene.Config.GetServerUrl());
            using (new GameServer(SharedKeyHex, apiUrl.Port))
            {
                Console.Out.WriteLine("save folder: " + Application.persistentDataPath);
                ExampleScene.Load();
                HostPlayer.Run(Console.In, Console.Out);
            }
            return 0;
        }
    }
}
