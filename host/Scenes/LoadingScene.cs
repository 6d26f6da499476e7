using UnityEngine;

namespace Host
{
    /// <summary>"Loading Scene": the button that starts the selected mission's game scene.</summary>
    public static class LoadingScene
    {
        public static void Build()
        {
            Kit.Make<LoadingController>("LoadingController");
            GameObject root = Kit.Make("UI Root");
            Kit.Make<Camera>("Camera", root).orthographic = true;
            Kit.Label("LoadingLabel", root, "Loading");
            // This passes Events.None with "loading" as the fourth argument and no button name
            // after it. The menu's buttons pass an empty fourth argument instead.
            Kit.Button("startGame", root, ClickEventReceiver.Events.None, "loading");
        }
    }
}
