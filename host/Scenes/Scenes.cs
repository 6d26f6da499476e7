using UnityEngine;

namespace Host
{
    /// <summary>The scenes of the build, by name and index, and the prefabs the game loads from Resources.</summary>
    public static class Scenes
    {
        public const string Menu = "MenuScene";
        public const string Loading = "Loading Scene";
        public const string Fishing = "GameScene";

        public static void Register()
        {
            EngineHost.RegisterScene(Menu, (int)GameVars.Levels.Menu, MenuScene.Build);
            EngineHost.RegisterScene(Loading, 1, LoadingScene.Build);
            EngineHost.RegisterScene(Fishing, 2, GameScene.Build);
            MenuPrefabs.Register();
            GamePrefabs.Register();
        }
    }
}
