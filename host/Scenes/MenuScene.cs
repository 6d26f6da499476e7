using UnityEngine;
using Events = ClickEventReceiver.Events;

namespace Host
{
    /// <summary>
    /// "MenuScene": the title, the map and missions, the shops and the settings. The screens are found by tag
    /// and all stay active, as in the scene; the top bar (RedBarParentManager) holds the money, the lives, the
    /// alerts and the daily reward. ScriptUIBackground, made last, starts it.
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            Kit.Make<Camera>("Main Camera").tag = "MainCamera";

            GameObject root = Kit.Make("UI Root");
            root.layer = Layers.Gui2D;
            root.AddComponent<UIRoot>();
            GameObject uiCamera = Kit.Make("Camera", root);
            uiCamera.AddComponent<Camera>().orthographic = true;
            uiCamera.AddComponent<UICamera>();
            GameObject panel = Kit.Make("Panel", uiCamera);
            panel.AddComponent<UIPanel>();

            // Order matters. The shops take the map, and the settings take both the map and the
            // top bar, so those two come first.
            Intro(panel);
            ScriptUIMapScreen map = MenuMap.Build(panel);
            RedBarParentManager bar = TopBar(panel);
            MenuShops.Build(panel, map);
            MenuSettings.Build(panel, map, bar);
            // It starts inactive and is handed to the background along with the top bar.
            GameObject white = Kit.Make<UISprite>("WhiteBackground", panel).gameObject;
            white.SetActive(false);
            var background = Kit.Make<ScriptUIBackground>("Background", panel);
            background.WhiteBarParent = bar.gameObject;
            background.WhiteBackground = white;
            Kit.Fill(root);
        }

        /// <summary>A screen: an object tagged with the screen's name.</summary>
        internal static GameObject Screen(string tag, GameObject panel)
        {
            GameObject screen = Kit.Make(tag, panel);
            // The tag equals the object name. The top bar's Back button passes "ScreenMap", which
            // must match the tag set here.
            screen.tag = tag;
            return screen;
        }

        /// <summary>A button that passes its name to the current screen.</summary>
        internal static GameObject Button(string name, GameObject parent, string buttonName = null)
        {
            return Kit.Button(name, parent, Events.None, "", buttonName);
        }

        // The title: the logo and "tap to play" fade in; the tap leads to the map.
        static void Intro(GameObject panel)
        {
            GameObject screen = Screen("ScreenIntro", panel);
            var intro = screen.AddComponent<ScriptUIScreen1>();
            intro.parentGameObject = Kit.Make("Title", screen);
            var band = Kit.Make<ScriptUIWhiteBand>("WhiteBand", intro.parentGameObject);
            band.sprite = band.gameObject.AddComponent<UISprite>();
            intro.whiteBandObject = band.gameObject;
            UILabel logo = Kit.Label("Logo", intro.parentGameObject, "Grand Fishing Tour");
            intro.logoObject = logo.gameObject;
            intro.startObject = Button("TapToPlay", intro.parentGameObject);
            UILabel tap = intro.startObject.AddComponent<UILabel>();
            tap.text = "Tap to play";
            // Both start fully transparent, ready for the fade-in.
            logo.alpha = tap.alpha = 0f;
        }

        // The top bar: bills, gold, stars, ten lives and the countdown to the next one, the back, settings,
        // Game Center and refill buttons, the confirm popup and the daily reward. The game scene's pause menu and
        // finish screen carry one too.
        internal static RedBarParentManager TopBar(GameObject panel, string name = "TopBar")
        {
            GameObject bar = Kit.Make(name, panel);
            bar.AddComponent<UIPanel>();
            var manager = bar.AddComponent<RedBarParentManager>();
            // "ScreenMap" must match the map screen's tag that Screen sets.
            manager.backButton = Kit.Button("Back", bar, Events.GoBackToScreen, "ScreenMap");
            manager.buttonGameCenter = Button("GameCenter", bar, "showGamecenter");
            Kit.Button("RefillLives", bar, Events.WhiteBarEvent, "", "refillLives");
            // The three counts start at "0".
            manager.labelFreeMoney = Kit.Label("Bills", bar, "0");
            manager.labelPremiumMoney = Kit.Label("Gold", bar, "0");
            manager.levelLabel = Kit.Label("Stars", bar, "0");
            manager.lifeIndicatorArray = new GameObject[SingletonUserData.MAXLIVES];
            // There is one indicator per life, named Life1 to Life{MAXLIVES}, so the array length
            // follows the constant.
            for (int i = 0; i < SingletonUserData.MAXLIVES; i++) manager.lifeIndicatorArray[i] = Kit.Label("Life" + (i + 1), bar, "♥").gameObject;
            manager.timerGameobject = Kit.Make("LivesTimer", bar);
            manager.timerGameobjectLabel = Kit.Label("NextLifeIn", manager.timerGameobject);
            manager.componentAlert = Alert(bar);
            manager.componentDaily = DailyReward(bar);
            return manager;
        }

        // The confirm popup: a text and the NO / YES (or OK) buttons.
        static ConfirmComponent Alert(GameObject bar)
        {
            GameObject alert = Kit.Make("Alert", bar);
            alert.AddComponent<UISprite>();
            var confirm = alert.AddComponent<ConfirmComponent>();
            confirm.objectBox = Kit.Make("AlertBox", alert);
            confirm.mainText = Kit.Label("AlertText", confirm.objectBox);
            confirm.objectButtons = new GameObject[2];
            // Index 0 is No and index 1 is Yes, and objectButtons keeps that order.
            string[] names = { "confirmButtonNo", "confirmButtonYes" };
            for (int i = 0; i < 2; i++)
            {
                confirm.objectButtons[i] = Kit.Button(names[i], confirm.objectBox, Events.WhiteBarEvent);
                Kit.Label("Label", confirm.objectButtons[i]);
            }
            return confirm;
        }

        // The daily reward: five days of rewards, the day won ticked, and the button that collects it.
        static DailyRewardComponent DailyReward(GameObject bar)
        {
            GameObject popup = Kit.Make("DailyReward", bar, false);
            popup.AddComponent<UISprite>();
            var daily = popup.AddComponent<DailyRewardComponent>();
            daily.objectBox = Kit.Make("DailyBox", popup);
            // One reward per day, indexed with i; day 3 reads "Day 3: 3 gold". This array and both
            // box arrays must stay five long.
            string[] rewards = { "25 bills", "50 bills", "3 gold", "100 bills", "5 gold" };
            daily.boxes = new GameObject[5];
            daily.tickBoxes = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                daily.boxes[i] = Kit.Label("Day" + (i + 1), daily.objectBox, "Day " + (i + 1) + ": " + rewards[i]).gameObject;
                // Each tick is a child of its own day label, named Won1 to Won5.
                daily.tickBoxes[i] = Kit.Label("Won" + (i + 1), daily.boxes[i], "won").gameObject;
            }
            Kit.Button("dailyCollect", daily.objectBox, Events.WhiteBarEvent);
            return daily;
        }
    }
}
