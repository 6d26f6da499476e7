/*
 * Registers with the engine host a factory for each prefab the fishing scene loads by path: the
 * buoy, the casting, hooking, reeling and ending screens, the finish screen's fish line, and one
 * prefab per particle name. Each screen factory puts its game components on one root, sets their
 * tuning values and curves by hand, and ends with Kit.Fill so fields left unset get empty values
 * and placeholders. The reeling sets share their rules through Tune, and FishAnimator builds the
 * fish state machine that MenuPrefabs gives each fish.
 */
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The prefabs the game scene loads: the four mini-game screens with their tuning, the particles, the fish
    /// line of the finish screen and the buoy.
    /// </summary>
    public static class GamePrefabs
    {
        /// <summary>
        /// Each name becomes a prefab under "Particles Prefabs/" with the same build.
        /// </summary>
        public static readonly string[] Particles =
        {
            "Particle_Press_button", "Particle_Casting_Perfect", "ParticleBubbles_CamaraUnderwater", "Particlepush", "Particlewaves",
            "ParticleCinetic", "Particlechispas", "Particletwowaves", "ParticleSplashstrong", "Particle_Normal_Quicktime", "QTEParticles"
        };

        public static void Register()
        {
            // The buoy is registered first because the object BuildPrefab returns here is captured
            // by the casting factory and set as the casting screen's buoyPrefab.
            GameObject buoy = EngineHost.BuildPrefab("Game Prefabs/Buoy", () =>
            {
                GameObject go = Kit.Make("Buoy");
                go.AddComponent<MeshRenderer>();
                go.AddComponent<BuoyBirdView>();
                Kit.Fill(go);
                return go;
            });
            EngineHost.BuildPrefab("ScreensPrefabs/CastingMiniGame", () => Casting(buoy));
            EngineHost.BuildPrefab("ScreensPrefabs/HookingMiniGame", Hooking);
            EngineHost.BuildPrefab("ScreensPrefabs/ReelingMiniGame", Reeling);
            EngineHost.BuildPrefab("ScreensPrefabs/EndingMiniGame", Ending);
            EngineHost.BuildPrefab("Game Prefabs/FishingLineFinishScreen", () =>
            {
                GameObject go = Kit.Make("FishingLineFinishScreen");
                // Make returns the new child, so Line hangs from the finish screen and FishHolder
                // hangs from Line.
                Kit.Make("FishHolder", Kit.Make("Line", go));
                return go;
            });
            // The foreach variable is fresh on each pass, so each factory builds its own name
            // rather than the last one.
            foreach (string name in Particles)
                EngineHost.BuildPrefab("Particles Prefabs/" + name, () =>
                {
                    GameObject go = Kit.Make(name);
                    go.AddComponent<ParticleSystem>();
                    // Each particle also gets a child named Sparks with its own ParticleSystem,
                    // and ParticleAvoidBulletTime goes on that child, not on the root.
                    Kit.Make<ParticleSystem>("Sparks", go).gameObject.AddComponent<ParticleAvoidBulletTime>();
                    return go;
                });
        }

        /// <summary>
        /// Curves here are (time, value) pairs, so cameraFovByTime goes from 1 at time 0 to 0.9 at
        /// time 1, the same span as zoomTime. The bonus values step down from 1.5 to 1.2 to 1.
        /// </summary>
        static GameObject Casting(GameObject buoy)
        {
            GameObject go = Kit.Make("CastingMiniGame");
            go.AddComponent<CastingMiniGame>();
            go.AddComponent<CastingController>();
            CastingParameters p = go.AddComponent<CastingParameters>();
            p.highBonusValue = 1.5f;
            p.mediumBonusValue = 1.2f;
            p.noBonusValue = 1f;
            CastingVisualSetUp v = go.AddComponent<CastingVisualSetUp>();
            v.cameraFovByTime = Kit.Curve(0f, 1f, 1f, 0.9f);
            v.zoomTime = 1f;
            // Three keys: the rod goes from 0 to -60 at time 0.4 and ends at 20 at time 1,
            // matching throwingAnimationLength; launchHookTime 0.7 falls inside that span.
            v.rodAnimationCurve = Kit.Curve(0f, 0f, 0.4f, -60f, 1f, 20f);
            v.rodCastingCurve = Kit.Curve(0f, 0f, 1f, -40f);
            v.throwingAnimationLength = 1f;
            v.launchHookTime = 0.7f;
            v.launchAngle = 30f;
            v.cameraFollowingOffset = new Vector3(0f, 1f, -3f);
            v.cameraFollowingHookSpeed = 5f;
            v.buoyPrefab = buoy;
            v.rotationSpeed = 10f;
            v.maxRotationDegress = 45f;
            go.AddComponent<CastingUIController>();
            Kit.Fill(go);
            return go;
        }

        static GameObject Hooking()
        {
            GameObject go = Kit.Make("HookingMiniGame");
            go.AddComponent<HookingMiniGame>();
            go.AddComponent<HookingController>();
            HookingParameters p = go.AddComponent<HookingParameters>();
            // Five difficulty entries, from (0, 1) to (0, 5); the camera and hook height curves
            // below stay at 0.
            p.DifficultsValues = new[] { new Vector2(0f, 1f), new Vector2(0f, 2f), new Vector2(0f, 3f), new Vector2(0f, 4f), new Vector2(0f, 5f) };
            p.cameraHeightPosition = Kit.Curve(0f, 0f, 1f, 0f);
            go.AddComponent<HookingVisualSetUp>().hookHeightCurve = Kit.Curve(0f, 0f, 1f, 0f);
            go.AddComponent<HookingUIController>();
            // Fill reaches every game component under the root, so these fields stay null on each
            // of them and get no placeholder.
            Kit.Fill(go, "hookTransform", "hookAttackPoint", "hook", "selectedFish", "colliderInfoFish", "fishTankTransform", "fishTankStartTransform",
                "fishStartTransform", "quickTimeButton", "hookingButton", "hookingGUI", "reelingButton", "labelRolledUp", "labelHooked",
                "hookingTriesIndicator", "hookingTriesIndicatorScript", "hookSimulator", "uniStorm", "cameraTransform", "winCollider", "gameOverCollider");
            return go;
        }

        /// <summary>
        /// The controller holds nine child ReelingParameters, Difficulty0 to Difficulty8, beside
        /// the root's own set; only Difficulty1 is tuned as a tired fish.
        /// </summary>
        static GameObject Reeling()
        {
            GameObject go = Kit.Make("ReelingMiniGame");
            go.AddComponent<ReelingMiniGame>();
            ReelingController c = go.AddComponent<ReelingController>();
            // The root's own parameters use the untired rules.
            Tune(go.AddComponent<ReelingParameters>(), false);
            c.difficultyParameters = new ReelingParameters[9];
            for (int i = 0; i < 9; i++)
            {
                // Make<T> returns the component, so each set sits on its own child object rather
                // than on the root.
                ReelingParameters d = Kit.Make<ReelingParameters>("Difficulty" + i, go);
                Tune(d, i == 1);
                c.difficultyParameters[i] = d;
            }
            ReelingVisualSetUp2 v = go.AddComponent<ReelingVisualSetUp2>();
            v.cameraPositionByDistance = Kit.Curve(0f, 0f, 1f, 0f);
            v.lateralMovementByDistance = Kit.Curve(0f, 0f, 1f, 0f);
            // Curves over -1 to 1 map a side position to a symmetric angle, -20 to 20 here. Curves
            // with equal end values, such as those at 0, 10, -1 or 60, hold that value throughout.
            v.cameraRotationByPosition = Kit.Curve(-1f, -20f, 1f, 20f);
            v.cameraXRotationByDistance = Kit.Curve(0f, 10f, 1f, 10f);
            v.fishRotationByPosition = Kit.Curve(-1f, -30f, 1f, 30f);
            v.fishHeightByDistance = Kit.Curve(0f, -1f, 1f, -1f);
            v.distanceFishToCameraByTime = Kit.Curve(0f, 0f, 1f, 1f);
            v.cameraFovByTime = Kit.Curve(0f, 60f, 1f, 60f);
            // Rises from 0 to 1 at 0.25 and falls back to 0 at 0.5, the same span as
            // backMovementDuration.
            v.backMovementCurve = Kit.Curve(0f, 0f, 0.25f, 1f, 0.5f, 0f);
            v.backMovementDuration = 0.5f;
            v.backMovementOffset = 1f;
            v.distanceFishToCamera = 3f;
            v.amplitudeFov = 60f;
            v.curveFov = Kit.Curve(0f, 1f, 1f, 1.1f);
            ReelingUIController2 ui = go.AddComponent<ReelingUIController2>();
            // The fish arrow's X goes from -150 to 150 across the direction range, while its Y
            // stays 0.
            ui.fishDirectionX = Kit.Curve(-1f, -150f, 1f, 150f);
            ui.fishDirectionY = Kit.Curve(-1f, 0f, 1f, 0f);
            ui.alphaByTension = Kit.Curve(0f, 0f, 1f, 1f);
            ui.alphaByDistance = Kit.Curve(0f, 0f, 1f, 1f);
            ui.shakeByTension = Kit.Curve(0f, 0f, 1f, 1f);
            Kit.Fill(go, "basicFish", "fish", "reelingTransform", "hookingPoint", "uniStorm", "winCollider");
            return go;
        }

        // The reeling tuning: reeling in the fish's direction brings it closer with little tension; against it,
        // tension rises fast; not reeling lets it swim away. A tired fish gives in faster.
        static void Tune(ReelingParameters p, bool tired)
        {
            // The timings, tolerances and rates are the same for every set; only the rules below
            // depend on tired.
            p.changeDirectionSpeedNormal = 1f;
            p.changeDirectionSpeedPushing = 2f;
            p.timeOnFishStateNormal = 3f;
            p.timeOnFishStatePushing = 1.5f;
            p.directionTolerance = 0.3f;
            p.overLoadTension = 0.9f;
            p.overLoadTime = 2f;
            p.ChangeDirectionRateNormal = 2f;
            p.ChangeDirectionRatePushing = 1f;
            p.maxWaitTime = 1.5f;
            p.slowDistanceChange = 2f;
            p.mediumDistanceChange = 5f;
            p.fastDistanceChange = 8f;
            p.slowTensionChange = 0.02f;
            p.mediumTensionChange = 0.15f;
            p.fastTensionChange = 0.4f;
            // This is the only rule tired changes: a good press in the normal state moves the
            // distance FastMinus instead of MediumMinus.
            p.GoodPressingNormalDistance = tired ? ReelingParameters.ChangeSpeed.FastMinus : ReelingParameters.ChangeSpeed.MediumMinus;
            // In the pushing state a good press only gains SlowMinus and no press loses FastPlus,
            // against MediumPlus in the normal state.
            p.GoodPressingPushingDistance = ReelingParameters.ChangeSpeed.SlowMinus;
            p.BadPressingNormalDistance = ReelingParameters.ChangeSpeed.SlowMinus;
            p.BadPressingPushingDistance = ReelingParameters.ChangeSpeed.SlowPlus;
            p.NoPressingNormalDistance = ReelingParameters.ChangeSpeed.MediumPlus;
            p.NoPressingPushingDistance = ReelingParameters.ChangeSpeed.FastPlus;
            p.GoodPressingNormalTension = ReelingParameters.ChangeSpeed.SlowPlus;
            p.GoodPressingPushingTension = ReelingParameters.ChangeSpeed.SlowPlus;
            p.BadPressingNormalTension = ReelingParameters.ChangeSpeed.FastPlus;
            p.BadPressingPushingTension = ReelingParameters.ChangeSpeed.FastPlus;
            p.NoPressingNormalTension = ReelingParameters.ChangeSpeed.MediumMinus;
            p.NoPressingPushingTension = ReelingParameters.ChangeSpeed.SlowMinus;
        }

        static GameObject Ending()
        {
            GameObject go = Kit.Make("EndingMiniGame");
            go.AddComponent<EndingMiniGame>();
            go.AddComponent<EndingController>();
            go.AddComponent<EndingParameters>().inverseAnimationSpeed = 1f;
            go.AddComponent<EndingVisualSetup>();
            go.AddComponent<EndingUIController>();
            // These five camera, transform and fish fields are left null by Fill.
            Kit.Fill(go, "fishEndTransform", "cameraEndTransform", "cameraFinishTransform", "cameraTransform", "selectedFish");
            return go;
        }

        /// <summary>The state machine of a fish prefab's Animator: swimming on root motion, turning, the bite.</summary>
        public static RuntimeAnimatorController FishAnimator()
        {
            // Built anew on each call, so every fish prefab gets its own controller.
            var c = new RuntimeAnimatorController();
            c.AddState("GoFoward", 1f, "GoFoward", 2.5f);
            // Both turning states read the Direction parameter with the same scale of 2.
            RuntimeAnimatorController.State large = c.AddState("rotateLarge", 1f, "rotateLarge", 1.5f);
            large.turnParameter = "Direction";
            large.turnScale = 2f;
            RuntimeAnimatorController.State small = c.AddState("rotateShort", 1f, "rotateShort", 1f);
            small.turnParameter = "Direction";
            small.turnScale = 2f;
            c.AddState("StartLure", 1f);
            // BiteTheHook is tied to StartLure at 0.9.
            c.AddEvent("StartLure", 0.9f, "BiteTheHook");
            c.AddState("Catched1", 2f);
            c.AddState("StartFinishScreen", 1f);
            c.AddState("Reeling", 1f, "Reeling");
            c.AddState("Escape", 3f, null, 3f);
            c.AddState("Bite Bait", 1f);
            // Most triggers share the name of their state; move leads to GoFoward.
            c.AddTransition("rotateLarge", "rotateLarge");
            c.AddTransition("rotateShort", "rotateShort");
            c.AddTransition("move", "GoFoward");
            c.AddTransition("Bite Bait", "Bite Bait");
            c.AddTransition("Escape", "Escape");
            // Five trigger names all lead to the single Reeling state.
            foreach (string reeling in new[] { "Reeling", "ReelingFight1", "ReelingFight2", "TurnFish", "TurnBackFish" })
                c.AddTransition(reeling, "Reeling");
            return c;
        }
    }
}
