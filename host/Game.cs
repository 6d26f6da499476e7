using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game on the stand-in engine: the saved-data folder, the device, the project's layers, the
    /// scenes and the prefabs.
    /// </summary>
    public static class Game
    {
        public static void Start(string dataFolder, string playerName)
        {
            Directory.CreateDirectory(dataFolder);
            EngineHost.Reset(dataFolder);
            EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Social.PlayerName = playerName;
            Random.InitState(1);
            Layers.Define();
            Scenes.Register();
        }

        /// <summary>Loads a scene and runs its first frame.</summary>
        public static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Frame();
        }
    }
}
