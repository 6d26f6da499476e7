/*
 * Builds the menu's shop screens under the given panel and wires them into the map screen. It
 * first appends four bottom-bar buttons and adds buttons to the mission controller's sprite, its
 * warning bubbles and the challenge box. It then makes one 3D camera with a fishing set under it
 * and builds the four screens in turn. The set shop and the upgrade screen get that same camera;
 * only the upgrade screen gets the fishing set. Scroll and Packs make the repeated rows of
 * buttons, and each screen's component gets its fields filled right after AddComponent.
 */
using System;
using UnityEngine;
using Events = ClickEventReceiver.Events;

namespace Host
{
    /// <summary>
    /// The shops: the tackle box (ScreenTackle), the rod-set shop (ScreenShop), the upgrades (ScreenUpgrade) and
    /// the coin shop (ScreenCoin), the buttons that lead to them and the 3D cameras that show the lure and the set.
    /// </summary>
    public static class MenuShops
    {
        public static void Build(GameObject panel, ScriptUIMapScreen map)
        {
            // Append returns a new array, so the map's existing buttons stay first and these four
            // follow in order; with three existing buttons the bar ends up with seven.
            map.bottomBarButtons = Append(map.bottomBarButtons,
                BottomButton(MenuScene.Button("TackleBox", map.bottomBar, "ScreenTackleMenu")),
                BottomButton(Kit.Button("RodShop", map.bottomBar, Events.GoToScreen, "ScreenShop")),
                BottomButton(Kit.Button("Upgrade", map.bottomBar, Events.GoToScreen, "ScreenUpgrade")),
                BottomButton(Kit.Button("CoinShop", map.bottomBar, Events.GoToScreen, "ScreenCoin")));
            StadisticsMissionController missions = map.controllerMission;
            // This button targets "ScreenTackle" directly, while the bottom bar's TackleBox button
            // targets "ScreenTackleMenu".
            missions.tackleButton = MenuScene.Button("MissionTackle", missions.stadisticsSprite, "ScreenTackle");
            MenuScene.Button("goUpgrade", missions.warningBubbles);
            MenuScene.Button("challengueUpgrade", map.missionChallengeBox);

            // This one camera is passed to both SetShop and Upgrade, so both screens view the same
            // object. The fishing set is made as a child of the camera's object.
            Camera setCamera = Kit.Make<Camera>("3DGuiCamera");
            FishingSet fishingSet = Kit.Make<FishingSet>("Fishing Set", setCamera.gameObject);
            // Fill is called only once the set exists under the camera's object; the lure camera
            // in TackleBox follows the same order, child first and Fill last.
            Kit.Fill(setCamera.gameObject);

            // Each call adds its own screen under the panel, in the order tackle box, set shop,
            // upgrade, coin shop.
            TackleBox(panel);
            SetShop(panel, setCamera);
            Upgrade(panel, setCamera, fishingSet);
            CoinShop(panel);
        }

        internal static GameObject[] Append(GameObject[] array, params GameObject[] more)
        {
            // Neither input is changed. An empty params list gives a plain copy; a null first
            // array throws on Length.
            var all = new GameObject[array.Length + more.Length];
            array.CopyTo(all, 0);
            more.CopyTo(all, array.Length);
            return all;
        }

        internal static GameObject BottomButton(GameObject button)
        {
            // The method returns the same object, so it can wrap a button made inline inside
            // Append's argument list.
            button.AddComponent<ImageButtonWithChildren>();
            return button;
        }

        // The lure families (each a button with its indicators), the selected lure's name and attraction, the
        // arrows through the family's lures, and the buy and equip buttons.
        static void TackleBox(GameObject panel)
        {
            GameObject screen = MenuScene.Screen("ScreenTackle", panel);
            var tackle = screen.AddComponent<ScriptUITackleBox>();
            tackle.boxObject = Kit.Make("Box", screen);
            tackle.boxInfoObject = Kit.Make<UISprite>("BoxInfo", screen).gameObject;
            string[] indicators = { "suitable", "weak", "needs upgrade", "best choice", "equipped" };
            // The two arrays are parallel: for each i, both the texture and the info component sit
            // on the same family button.
            tackle.lureInfoComponentImage = new UITexture[10];
            tackle.lureInfoComponent = new TackleBoxLureInfoComponent[10];
            for (int i = 0; i < 10; i++)
            {
                // Casting i to the enum gives the member's name; a value with no member would
                // print as its number. For i = 3 the button is named after family 3 and targets
                // "SelectedLure-3".
                string family = ((LuresManager.LureIds)i).ToString();
                GameObject button = MenuScene.Button(family, tackle.boxObject, "SelectedLure-" + i);
                tackle.lureInfoComponentImage[i] = button.AddComponent<UITexture>();
                TackleBoxLureInfoComponent info = tackle.lureInfoComponent[i] = button.AddComponent<TackleBoxLureInfoComponent>();
                // ConvertAll keeps the indicator order, so infoObjects[0] is "suitable" and
                // infoObjects[4] is "equipped". All five labels take the family name and differ
                // only in their text.
                info.infoObjects = Array.ConvertAll(indicators, text => Kit.Label(family, button, text).gameObject);
            }
            tackle.lureInfoLabel = Kit.Label("LureName", tackle.boxInfoObject);
            tackle.lureAttractionLabel = Kit.Label("LureAttraction", tackle.boxInfoObject);
            tackle.leftArrow = MenuScene.Button("arrowLeft", tackle.boxInfoObject);
            tackle.rightArrow = MenuScene.Button("arrowRight", tackle.boxInfoObject);
            tackle.buyObjectGameObject = MenuScene.Button("buyLure", tackle.boxInfoObject);
            // The buy and equip buttons each carry a sprite on the button itself and a label child
            // for the price or equip text.
            tackle.buyObjectGameObject.AddComponent<UISprite>();
            tackle.labelPrice = Kit.Label("LurePrice", tackle.buyObjectGameObject);
            tackle.equipObjectGameObject = MenuScene.Button("equipLure", tackle.boxInfoObject);
            tackle.equipObjectGameObject.AddComponent<UISprite>();
            tackle.labelEquip = Kit.Label("LureEquip", tackle.equipObjectGameObject);

            // This is a second camera, separate from the set camera. The chain runs camera object,
            // then RotationLureEdge with ForceApplyToFish, then an empty LurePosition under it.
            GameObject lureCamera = Kit.Make<Camera>("3DGuiCameraLure").gameObject;
            Kit.Make("LurePosition", Kit.Make<ForceApplyToFish>("RotationLureEdge", lureCamera).gameObject);
            Kit.Fill(lureCamera);
        }

        // The four sets side by side (a tap brings one to the centre), the selected one's values against the
        // equipped set, and the buy (bills or gold) and equip buttons.
        static void SetShop(GameObject panel, Camera setCamera)
        {
            GameObject screen = MenuScene.Screen("ScreenShop", panel);
            var shop = screen.AddComponent<ScriptUIScreenSetShop>();
            shop.camera3DGui = setCamera;
            // The four sets become buttons "buy-0" to "buy-3", at 0, 100, 200 and 300. The element
            // size of 100 matches that spacing.
            shop.scrollViewElements = Scroll("SetScroll", screen, new[] { "Radeon", "Whisper", "Alligator", "Spartan" }, "buy-");
            shop.scrollViewSizeEachElements = 100;
            shop.labelRodName = Kit.Label("SetName", screen);
            shop.labelTension = Kit.Label("SetTension", screen);
            shop.labelStrength = Kit.Label("SetStrength", screen);
            shop.labelAttraction = Kit.Label("SetAttraction", screen);
            shop.labelGrip = Kit.Label("SetGrip", screen);
            // The order is tension gain first, then strength gain; the upgrade screen uses the
            // same order.
            shop.labelParams2 = new[] { Kit.Label("SetTensionGain", screen), Kit.Label("SetStrengthGain", screen) };
            shop.equipButton = Labelled(MenuScene.Button("equipSet", screen), "Equip");
            shop.equipedButton = Kit.Label("SetEquipped", screen, "Equipped").gameObject;
            shop.buyButton = Labelled(MenuScene.Button("makePaymentSet", screen), "Buy for bills");
            shop.buyButtonPremium = Labelled(MenuScene.Button("makePaymentSet", screen), "Buy for gold");
            // This adds a child named "Label" under each buy button, in addition to the UILabel
            // that Labelled put on the button itself.
            Kit.Label("Label", shop.buyButton);
            Kit.Label("Label", shop.buyButtonPremium);
            // All four state objects start inactive, so none shows until something later activates
            // the one that fits the selected set.
            foreach (GameObject state in new[] { shop.equipButton, shop.equipedButton, shop.buyButton, shop.buyButtonPremium })
                state.SetActive(false);
        }

        static GameObject Labelled(GameObject button, string text)
        {
            button.AddComponent<UILabel>().text = text;
            return button;
        }

        // The equipped set's parts side by side (rod, reel, line, rings, and the sonar at the sixth place), its
        // values, the next level's gain, level and prices, and the upgrade buttons.
        static void Upgrade(GameObject panel, Camera setCamera, FishingSet fishingSet)
        {
            GameObject screen = MenuScene.Screen("ScreenUpgrade", panel);
            var upgrade = screen.AddComponent<ScriptUIUpgradeScreen>();
            upgrade.camera3DGui = setCamera;
            upgrade.fishingSet = fishingSet;
            // Scroll skips the null at index 4 but keeps counting, so SonarPart sits at 500 as
            // "update-5", at the sixth place.
            upgrade.scrollViewParts = Scroll("PartScroll", screen, new[] { "RodPart", "ReelPart", "LinePart", "RingsPart", null, "SonarPart" }, "update-");
            upgrade.scrollViewSizeEachElements = 100;
            upgrade.labelSetName = Kit.Label("EquippedSet", screen);
            // ConvertAll keeps the order, so labelParams[0] to [3] are tension, strength,
            // attraction and sonar time.
            upgrade.labelParams = Array.ConvertAll(new[] { "Tension", "Strength", "Attraction", "SonarTime" }, name => Kit.Label(name, screen));
            upgrade.labelParams2 = new[] { Kit.Label("TensionGain", screen), Kit.Label("StrengthGain", screen) };
            upgrade.spriteBatterLevel = Kit.Make<UISprite>("SonarBattery", screen);
            upgrade.labelLevels = Kit.Label("PartLevel", screen);
            // This is the level label's own object, so turning it on or off shows or hides the
            // level.
            upgrade.levelGameObject = upgrade.labelLevels.gameObject;
            upgrade.buttonUpgrade = MenuScene.Button("upgradePart", screen);
            upgrade.buttonUpgradeLabel = Kit.Label("UpgradePrice", upgrade.buttonUpgrade);
            upgrade.buttonUpgradePremium = MenuScene.Button("upgradePartPremium", screen);
            upgrade.buttonUpgradePremiumLabel = Kit.Label("UpgradeGoldPrice", upgrade.buttonUpgradePremium);
        }

        // A scroll view of items 100 apart, each a button that brings itself to the centre.
        static UIScrollView Scroll(string name, GameObject screen, string[] items, string buttonName)
        {
            // The panel is added before the buttons. The scroll view is added last and is the only
            // thing returned.
            GameObject scroll = Kit.Make(name, screen);
            scroll.AddComponent<UIPanel>();
            for (int i = 0; i < items.Length; i++)
                if (items[i] != null) MenuScene.Button(items[i], scroll, buttonName + i).At(100 * i, 0).AddComponent<UICenterOnClick>();
            return scroll.AddComponent<UIScrollView>();
        }

        // The bills and gold tabs, each with four packs: the coins (on the pack's button) and the store's price.
        static void CoinShop(GameObject panel)
        {
            GameObject screen = MenuScene.Screen("ScreenCoin", panel);
            var shop = screen.AddComponent<ScriptUIScreenShop>();
            // Index 0 is bills and index 1 is gold, and itemObjects uses the same order, so a
            // tab's index picks its pack group.
            shop.segmentedController = new[]
            {
                MenuScene.Button("BillsTab", screen, "leftPressed").AddComponent<UISprite>(),
                MenuScene.Button("GoldTab", screen, "rightPressed").AddComponent<UISprite>()
            };
            shop.itemObjects = new[] { Packs("BillsPack", screen, false), Packs("GoldPack", screen, true) };
        }

        static GameObject Packs(string name, GameObject screen, bool premium)
        {
            // For example, "GoldPack" gives a parent "GoldPacks" with buttons "GoldPack1" to
            // "GoldPack4".
            GameObject packs = Kit.Make(name + "s", screen);
            packs.AddComponent<UIPanel>();
            for (int i = 0; i < 4; i++)
            {
                GameObject button = Kit.Button(name + (i + 1), packs, Events.BuyEvent);
                var pack = button.AddComponent<InAppComponent>();
                // The name counts from 1 but the index from 0: "GoldPack3" has index 2 and
                // isPremium true.
                pack.inAppBundleIdIndex = i;
                pack.isPremium = premium;
                // The coin count shows in a UILabel on the button itself; the price goes in a
                // child label such as "GoldPack3Price".
                pack.coinsLabel = button.AddComponent<UILabel>();
                pack.inAppLabel = Kit.Label(name + (i + 1) + "Price", button);
            }
            return packs;
        }
    }
}
