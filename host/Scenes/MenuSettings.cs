/*
 * Adds the settings and fish catalogue screens to the menu panel and links them to the buttons
 * that open them. Build first puts a Settings button on the red bar and a Catalogue button on the
 * map's bottom bar, each sending GoToScreen with a screen's name, then builds both screens. The
 * screen objects come from MenuScene.Screen, and their parts are stored in the screens' fields.
 * The catalogue also gets a separate 3D camera at the root of the scene.
 */
using UnityEngine;
using Events = ClickEventReceiver.Events;

namespace Host
{
    /// <summary>
    /// The settings (ScreenSettings, from the top bar) and the fish catalogue (ScreenPictorial, from the map's
    /// bottom bar), with the 3D camera that shows the catalogue's fish.
    /// </summary>
    public static class MenuSettings
    {
        public static void Build(GameObject panel, ScriptUIMapScreen map, RedBarParentManager bar)
        {
            // The parameters match the names the two screens are built with below.
            bar.buttonOptions = Kit.Button("Settings", bar.gameObject, Events.GoToScreen, "ScreenSettings");
            map.buttonPictorial = Kit.Button("Catalogue", map.bottomBar, Events.GoToScreen, "ScreenPictorial");
            // The appended array replaces the old one, so the catalogue button joins the bottom
            // bar's list.
            map.bottomBarButtons = MenuShops.Append(map.bottomBarButtons, MenuShops.BottomButton(map.buttonPictorial));
            Settings(panel);
            Catalogue(panel);
        }

        // Sounds, vibration, Everyplay, units and language, each a button with its LabelLine (the value) and
        // Background; the language list; the web links.
        static void Settings(GameObject panel)
        {
            GameObject screen = MenuScene.Screen("ScreenSettings", panel);
            var settings = screen.AddComponent<ScriptUIScreenSettings>();
            settings.soundsButton = Switch("sounds", screen);
            settings.vibrationButton = Switch("vibration", screen);
            settings.everyplayButton = Switch("everyplay", screen);
            settings.metricButton = Switch("units", screen);
            settings.languageButton = Switch("language", screen);
            settings.langSelector = Kit.Make<UISprite>("LanguageList", screen).gameObject;
            // Each language is a button named select-NAME inside the list rather than on the
            // screen itself.
            foreach (string language in new[] { "english", "spanish", "french", "german", "italian" })
                MenuScene.Button("select-" + language, settings.langSelector);
            foreach (string link in new[] { "eula", "help", "everyplay-terms", "everyplay-privacy" })
                MenuScene.Button(link, screen);
        }

        static GameObject Switch(string name, GameObject screen)
        {
            // Each switch gets a LabelLine child for its value and a Background sprite.
            GameObject button = MenuScene.Button(name, screen);
            Kit.Label("LabelLine", button);
            Kit.Make<UISprite>("Background", button);
            return button;
        }

        // Three pages of boxes (filled by the screen from its prefab) and the detail of a caught fish.
        static void Catalogue(GameObject panel)
        {
            GameObject screen = MenuScene.Screen("ScreenPictorial", panel);
            var catalogue = screen.AddComponent<ScriptUIScreenPictorial>();
            GameObject scroll = Kit.Make("FishScroll", screen);
            scroll.AddComponent<UIPanel>();
            catalogue.scrollViewPictorial = scroll.AddComponent<UIScrollView>();
            // Pages sit 568 apart: Grid1 at x 0, Grid2 at 568 and Grid3 at 1136.
            for (int page = 0; page < 3; page++) Kit.Make("Grid" + (page + 1), scroll).At(568 * page, 0);

            // The detail panel holds the fish's labels, the two bars and its own close button.
            GameObject detail = Kit.Make<UISprite>("FishDetail", screen).gameObject;
            catalogue.detailObject = detail;
            catalogue.labelFishName = Kit.Label("CaughtFish", detail);
            catalogue.labelFishLatinName = Kit.Label("LatinName", detail);
            catalogue.labelTimeFishes = Kit.Label("TimesCaught", detail);
            catalogue.labelMinTime = Kit.Label("BestTime", detail);
            catalogue.labelSize = Kit.Label("BestSize", detail);
            catalogue.labelWeight = Kit.Label("BestWeight", detail);
            catalogue.labelSizeMax = Kit.Label("LargestSize", detail);
            catalogue.labelWeightMax = Kit.Label("LargestWeight", detail);
            catalogue.labelNote = Kit.Label("Note", detail);
            catalogue.spriteSizeBar = Kit.Make<UISprite>("SizeBar", detail);
            catalogue.spriteWeightBar = Kit.Make<UISprite>("WeightBar", detail);
            MenuScene.Button("CloseDetail", detail);

            // The fish camera has no parent, so it sits outside the panel. Fill runs only over its
            // hierarchy and gives its unset fields placeholders.
            GameObject fishCamera = Kit.Make<Camera>("3DGuiCameraFish").gameObject;
            // FishPosition is a child of RotationEdge, which carries ForceApplyToFish and is
            // itself a child of the camera.
            Kit.Make("FishPosition", Kit.Make<ForceApplyToFish>("RotationEdge", fishCamera).gameObject);
            Kit.Fill(fishCamera);
        }
    }
}
