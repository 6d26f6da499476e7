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

        /// <summary>
        /// Loads a scene and runs its first frame. A fishing scene started by name, with no mission chosen on
        /// the map, plays the mission the map would offer next.
        /// </summary>
        public static void Load(string scene)
        {
            MissionManager missions = Singleton<MissionManager>.Instance;
            if (scene != Scenes.Menu && missions.SelectedMission.Target == null)
            {
                missions.LoadMissions();
                missions.SelectedMission = missions.CurrentMission;
            }
            EngineHost.LoadScene(scene);
            EngineHost.Frame();
        }
    }
}
