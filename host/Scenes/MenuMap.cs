/*
 * Builds the map screen under the given panel and returns its ScriptUIMapScreen with the
 * references filled in. The screen holds a scroll view of two region pages with three zone buttons
 * each, then the mission panel, the challenge popup linked to that panel, and the star reward box.
 * The mission panel has to exist before the challenge popup, because the popup is given a
 * reference to it.
 */
using UnityEngine;
using Events = ClickEventReceiver.Events;

namespace Host
{
    /// <summary>
    /// The map (ScreenMap): the Great Lakes and Amazon pages with three zone spots each, the zone's mission panel,
    /// the challenge popup, the star reward and the bottom bar.
    /// </summary>
    public static class MenuMap
    {
        /// <summary>
        /// The first three names are on the Great Lakes page and the last three on Amazon, indexed
        /// as 3 × page + zone - 1.
        /// </summary>
        static readonly string[] zones = { "Ontario", "Huron", "Superior", "Titicaca", "Apurimac", "Solimoes" };

        public static ScriptUIMapScreen Build(GameObject panel)
        {
            GameObject screen = MenuScene.Screen("ScreenMap", panel);
            var map = screen.AddComponent<ScriptUIMapScreen>();

            GameObject maps = Kit.Make("Maps", screen);
            maps.AddComponent<UIPanel>();
            map.scrollViewMaps = maps.AddComponent<UIScrollView>();
            // Each page is 568 units wide, so the Amazon page starts at x = 568, one page to the
            // right.
            map.scrollViewSizeEachElements = 568;
            maps.AddComponent<ScrollModifiesChildrenAlpha>().lastX = -1f;
            map.missionSpotController = new MissionSpotController[6];
            for (int page = 0; page < 2; page++)
            {
                GameObject region = Kit.Make(page == 0 ? "GreatLakes" : "Amazon", maps).At(map.scrollViewSizeEachElements * page, 0);
                region.AddComponent<UISprite>();
                for (int zone = 1; zone <= 3; zone++)
                {
                    // For example, page 1, zone 2 gives index 4, "Apurimac", with the argument
                    // "2". Huron sends the same "2"; only the page tells the two apart.
                    GameObject spot = Kit.Button(zones[3 * page + zone - 1], region, Events.SelectZone, zone.ToString());
                    map.missionSpotController[3 * page + zone - 1] = spot.AddComponent<MissionSpotController>();
                }
            }

            GameObject pageControl = Kit.Make("PageControl", screen);
            map.pageControlLabelMap = Kit.Label("MapName", pageControl);
            map.bottomBar = Kit.Make("BottomBar", screen);
            // bottomBarButtons is set to an empty array, not left null.
            map.bottomBarButtons = new GameObject[0];
            MenuScene.Button("ResetDefaults", screen, "resetDefaults");

            map.controllerMission = MissionPanel(screen);
            // The challenge script is stored, and so is its GameObject. ChallengeBox is then made
            // inside that popup to hold the accept and cancel buttons.
            map.missionChallengeObjectScript = Challenge(screen, map.controllerMission);
            map.missionChallengeObject = map.missionChallengeObjectScript.gameObject;
            map.missionChallengeBox = Kit.Make("ChallengeBox", map.missionChallengeObject);
            foreach (string name in new[] { "acceptGoFishing", "challengueCancel" })
                MenuScene.Button(name, map.missionChallengeBox);

            map.starsReward = Kit.Make("StarsReward", screen);
            map.starsReward.AddComponent<UISprite>();
            map.starsRewardBox = Kit.Make("StarsRewardBox", map.starsReward);
            // The reward box is given an initial scale of 0.5 for MakeComponentScaleOnEnabled.
            map.starsRewardBox.AddComponent<MakeComponentScaleOnEnabled>().initialScale = 0.5f;
            Kit.Label("StarsRewardText", map.starsRewardBox, "Star reward: 1 gold and your lives refilled");
            MenuScene.Button("acceptReward", map.starsRewardBox);
            return map;
        }

        // The zone's missions: their list with stars, the selected one's fish, weight, time and reward, the gear
        // warnings (tension, strength, attraction) with their bubble, and the go fishing buttons.
        static StadisticsMissionController MissionPanel(GameObject screen)
        {
            GameObject panel = Kit.Make("MissionPanel", screen);
            var missions = panel.AddComponent<StadisticsMissionController>();
            // The background is a dismiss button that also carries a sprite.
            missions.backgroundSprite = MenuScene.Button("backgroundDismiss", panel);
            missions.backgroundSprite.AddComponent<UISprite>();

            missions.listSprite = Kit.Make<UISprite>("MissionList", panel).gameObject;
            missions.dataLabelZone = Kit.Label("LabelName", missions.listSprite);
            GameObject scrollView = Kit.Make("MissionScrollView", missions.listSprite);
            scrollView.AddComponent<UIPanel>();
            missions.scrollGameObject = Kit.Make("MissionScroll", scrollView);

            missions.stadisticsSprite = Kit.Make<UISprite>("MissionStats", panel).gameObject;
            GameObject stats = missions.stadisticsSprite;
            // The fields do not follow the object names: dataLabelMap shows through MissionFish,
            // dataLabelSpot through MissionName, dataLabelTypeFishing through MissionWeight and
            // dataLabelTarget through MissionTime.
            missions.dataLabelMap = Kit.Label("MissionFish", stats);
            missions.dataLabelSpot = Kit.Label("MissionName", stats);
            missions.dataLabelTypeFishing = Kit.Label("MissionWeight", stats);
            missions.dataLabelTarget = Kit.Label("MissionTime", stats);
            missions.dataLabelReward = Kit.Label("MissionReward", stats);
            missions.warningObjectParams = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The warning buttons are named warning-0 to warning-2, matching their index in
                // warningObjectParams.
                missions.warningObjectParams[i] = MenuScene.Button("warning-" + i, stats);
                missions.warningObjectParams[i].AddComponent<UISprite>();
            }
            missions.warningBubbles = Kit.Make<UISprite>("WarningBubble", stats).gameObject;
            missions.warningText = Kit.Label("WarningText", missions.warningBubbles);
            MenuScene.Button("dismissBubble", missions.warningBubbles);

            missions.goFishingButton = MenuScene.Button("goFishing", stats);
            // Both go fishing buttons are named "goFishing". Only the second carries the glow
            // animation.
            missions.goFishing2Button = MenuScene.Button("goFishing", stats);
            missions.goFishing2Button.AddComponent<ButonWithGlowAnimation>();
            // The locked-mission prompt is made with a third argument of false, unlike the other
            // objects in the panel.
            missions.lockedMissionPrompt = Kit.Make("LockedMission", stats, false);
            missions.lockedMissionPrompt.AddComponent<UISprite>();
            missions.lockedMissionLabel = Kit.Label("LockedMissionText", missions.lockedMissionPrompt);
            return missions;
        }

        // The challenge popup: what the equipped gear lacks for the mission, go anyway or cancel.
        static MissionChallengueComponent Challenge(GameObject screen, StadisticsMissionController missions)
        {
            GameObject popup = Kit.Make("Challenge", screen);
            popup.AddComponent<UISprite>();
            var challenge = popup.AddComponent<MissionChallengueComponent>();
            challenge.scriptMission = missions;
            // The popup's three warning objects match the panel's three warnings by count. Each
            // one gets its own LabelWarning label.
            challenge.selfWarningObjects = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                challenge.selfWarningObjects[i] = Kit.Make<UISprite>("ChallengeWarning" + i, popup).gameObject;
                Kit.Label("LabelWarning", challenge.selfWarningObjects[i]);
            }
            return challenge;
        }
    }
}
