using UnityEngine;

namespace Host
{
    /// <summary>"Loading Scene": the button that starts the selected mission's game scene.</summary>
    public static class LoadingScene
    {
        public static void Build()
        {
            Kit.Make<LoadingController>("LoadingController");
            GameObject uiCamera = Kit.Make("UI Root");
            Kit.Make<Camera>("Camera", uiCamera).orthographic = true;
            Kit.Label("LoadingLabel", uiCamera, "Loading");
            Kit.Button("startGame", uiCamera, ClickEventReceiver.Events.None, "loading");
        }
    }
}
