/*
 * Builds the fishing round's object tree in code, in a fixed order: the sonar spots, the level
 * controller, the mission controller, then the 3D world and then the interface. World puts the
 * shore camera (carrying the rod), a top-down camera, the hook, the water and its walls and the
 * caustics in place, then calls Underwater for the fishing area and the catch set-up. Interface
 * hangs every screen under a single panel in a UI root placed far from the lake, and hands each
 * widget to one UIController. Small helpers (Body, Trigger, Button, HelpArrow, PauseButton,
 * FinishButton) keep repeated set-ups in one place.
 */
using UnityEngine;

namespace Host
{
    /// <summary>
    /// "GameScene": one round of fishing. Above the water, the camera on the shore looks down the lake (+z); the
    /// throw lands between two water walls, 10 m and 100 m out. Under the water, the fishing area runs from the
    /// shore (EndCollider, z = 0, 0 m) to FarAwayCollider (z = -400, 100 m), 4 units a metre; "Global" is
    /// moved along it to where the hook went in. The interface's camera shows 1 unit a pixel, the screen's centre
    /// at the middle of "UI Root".
    /// </summary>
    public static class GameScene
    {
        // In the order the scene holds them: the fishing spots start before the level controller, which starts
        // before the interface.
        public static void Build()
        {
            Sonar();
            GameObject level = Kit.Make("0 - LevelController");
            // MaxDistance of 100 matches the far water wall at z = 100 and FarAwayCollider, which
            // sits 100 m from the shore.
            level.AddComponent<LevelController2>().CommonData = new CommonData { MaxDistance = 100f, HeightCurve = Kit.Curve(0f, 0f, 1f, 0f) };
            Kit.Fill(level, "castingScreen", "hookingScreen", "reelingScreen", "endingScreen");
            Kit.Fill(Kit.Make<CurrentMissionController>("CurrentMissionController").gameObject);
            World();
            Interface();
        }

        // ---- the 3D world ----------------------------------------------------------------------------------

        static void World()
        {
            // The camera stands 3 up and 5 behind the shore line, pitched 10 degrees down, so it
            // looks out along +z over the water.
            GameObject camera = Kit.Make("Main Camera").At(0f, 3f, -5f);
            camera.tag = "MainCamera";
            camera.transform.localRotation = Quaternion.Euler(10f, 0f, 0f);
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraFade>();
            camera.AddComponent<CameraShake>();
            // The camera gets a HookSimulator that starts disabled; the one on RodBase below stays
            // enabled.
            camera.AddComponent<HookSimulator>().enabled = false;
            // A kinematic Rigidbody lets this sphere take part in trigger and contact events while
            // the camera is still moved only through its transform.
            camera.AddComponent<SphereCollider>().radius = 0.3f;
            Body(camera, true);
            // RodBase is a child of the camera, so it follows every camera move; (0.4, -0.6, 1)
            // places it low and to the right, just in front of the view.
            GameObject rod = Kit.Make("RodBase", camera).At(0.4f, -0.6f, 1f);
            rod.AddComponent<HookSimulator>();
            // ThrowingPoint lies 1.2 above and 1.5 ahead of the rod base.
            Kit.Make("ThrowingPoint", rod).At(0f, 1.2f, 1.5f);
            Kit.Make<FishingSet>("Fishing Set", rod);

            // The bird's-eye camera is 60 up at z = 50, between the walls at 10 and 100. Turning
            // it 90 degrees about x points it straight down. It starts disabled.
            GameObject bird = Kit.Make("CameraBirdView").At(0f, 60f, 50f);
            bird.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            bird.AddComponent<Camera>().enabled = false;
            Kit.Make<CameraOrbit>("Orbit");

            GameObject scenery = Kit.Make("Scenery");
            Hook(scenery);
            GameObject water = Kit.Make("WaterPlane", scenery);
            water.layer = Layers.Water;
            // The trigger's centre is 100 below the object and it is 200 tall, so its top face
            // sits at the object's own height and the box reaches 200 below it. Its footprint is
            // 2000 by 2000.
            BoxCollider waterBox = water.AddComponent<BoxCollider>();
            waterBox.isTrigger = true;
            waterBox.center = new Vector3(0f, -100f, 0f);
            waterBox.size = new Vector3(2000f, 200f, 2000f);
            // Each wall is 400 wide, 200 tall and 0.1 thin. It is centred on its own origin, so it
            // reaches 100 above and 100 below the water level.
            foreach (float z in new[] { 10f, 100f })
            {
                GameObject wall = Kit.Make("WaterWall", scenery).At(0f, 0f, z);
                wall.layer = Layers.WaterWall;
                wall.AddComponent<BoxCollider>().size = new Vector3(400f, 200f, 0.1f);
            }

            GameObject caustics = Kit.Make("Caustics", scenery);
            caustics.AddComponent<Projector>().material = new Material();
            CausticsEffect effect = caustics.AddComponent<CausticsEffect>();
            effect.fps = 10f;
            // The caustics cycle through a one-texture array at 10 frames a second. The terrain
            // projector is a child of Caustics and gets a material of its own.
            effect.textureArray = new[] { new Texture2D() };
            effect.terrainProjector = Kit.Make<Projector>("TerrainCaustics", caustics);
            effect.terrainProjector.material = new Material();
            // CameraWater sits on the shore camera and is linked both to the caustics object and
            // to the water plane made above.
            CameraWater cameraWater = camera.AddComponent<CameraWater>();
            cameraWater.causticsObjects = new[] { caustics };
            cameraWater.waterPlane = water;

            Kit.Make("11 UniStorm");
            GameObject ambient = Kit.Make<AudioSource>("2 - Ambient FX Player").gameObject;
            ambient.AddComponent<AmbientFxPlayer>();

            Underwater();
            Kit.Fill(scenery, "cameraOrbit", "collider");
            Kit.Fill(camera);
            Kit.Fill(ambient);
        }

        /// <summary>
        /// Gravity is off in both uses. With kinematic true (the camera) the body moves only by
        /// transform; with false (the hook) physics forces and velocity can move it, but it never
        /// falls on its own.
        /// </summary>
        static void Body(GameObject go, bool kinematic)
        {
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = kinematic;
            body.useGravity = false;
        }

        static void Hook(GameObject scenery)
        {
            // The hook starts at (0.4, 2.5, -2.5) under Scenery, above the water and between the
            // camera and the shore line. Its tag is "Hook" and it is given a non-kinematic body.
            GameObject hook = Kit.Make("Hook", scenery).At(0.4f, 2.5f, -2.5f);
            hook.tag = "Hook";
            Body(hook, false);
            hook.AddComponent<SphereCollider>().radius = 0.5f;
            hook.AddComponent<TrailRenderer>();
            GameObject model = Kit.Make("Model", hook);
            model.AddComponent<MeshRenderer>();
            Kit.Make("Point_Hook002", hook).At(0f, 0f, -0.3f);
            HookHooking h = hook.AddComponent<HookHooking>();
            // The hook's animator controller holds two states, HookIdle and HookBucle, plus a
            // "stop" transition that leads back to HookIdle.
            h.animator = hook.AddComponent<Animator>();
            h.animator.runtimeAnimatorController = new RuntimeAnimatorController();
            h.animator.runtimeAnimatorController.AddState("HookIdle", 1f, "HookIdle");
            h.animator.runtimeAnimatorController.AddState("HookBucle", 1f, "HookBucle");
            h.animator.runtimeAnimatorController.AddTransition("stop", "HookIdle");
            h.lureSkinned = model.AddComponent<SkinnedMeshRenderer>();
            // rotationModel is the child Model's transform. Any rotation set through it turns the
            // model, not the physics body on the hook.
            h.rotationModel = model.transform;
            h.MovementCurveUp = Kit.Curve(0f, 0f, 1f, 1f);
            h.MovementCurveZ = Kit.Curve(0f, 0f, 1f, 1f);
            h.RotationHook = Kit.Curve(0f, 0f, 1f, 0f);
            h.offsetScaleZ = -5f;
        }

        // The fishing area under the water. "Underwater" is turned to face the shore, so that moving "Global"
        // back by 4 units a metre short of 100 m puts the hooking point that many metres out.
        static void Underwater()
        {
            // A box with centre z = 25 and depth 50 spans z 0 to 50, just on the shore side of z =
            // 0. FarAwayCollider's box, centred at -25 from z = -400, spans -450 to -400. The 400
            // units between them are the 100 m fishing area at 4 units a metre.
            GameObject end = Kit.Make("EndCollider");
            end.layer = Layers.EndHookingReeling;
            Trigger(end, new Vector3(0f, 0f, 25f));
            GameObject far = Kit.Make("FarAwayCollider").At(0f, 0f, -400f);
            far.layer = Layers.FarHookingReeling;
            Trigger(far, new Vector3(0f, 0f, -25f));
            Kit.Make("0 meters");

            // Turning Underwater 180 degrees about y makes its local +z point toward world -z,
            // away from the shore. For a hook at 30 m, Global is moved (100 - 30) × 4 = 280 units
            // back, which is world z = -400 + 280 = -120, or 120 / 4 = 30 m out.
            GameObject underwater = Kit.Make("Underwater").At(0f, 0f, -400f);
            underwater.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            GameObject global = Kit.Make("Global", underwater);
            // These points are children of Global, so they travel with it to the hooking spot.
            // Their +z offsets point further out, because the parent is turned around.
            Kit.Make("HookPosition", global).At(0f, -5f, 0f);
            Kit.Make("CameraLookAt", global).At(0f, -5f, 0f);
            Kit.Make("CameraHookingPoint", global).At(0f, -4.5f, 8f);
            Kit.Make("CameraOriginPosition", global).At(0f, -1f, 12f);
            Kit.Make("LineOriginPosition", global).At(0f, -1f, 3f);
            Kit.Make("FishTankStartPosition", global).At(0f, -5f, 0f);
            Kit.Make("FishPositions", global).At(0f, -5f, 3f);
            // FishTank is made at the scene root, not under Global, so moving Global does not
            // carry it.
            Kit.Make<CubeFish>("FishTank").size = new Vector3(10f, 4f, 8f);

            // The seabed lies 20 below Underwater. Its module list is replaced with a new list
            // that holds only the two modules made here.
            ModuleGenerator generator = Kit.Make<ModuleGenerator>("Seabed", underwater);
            generator.gameObject.At(0f, -20f, 0f);
            generator.modules = new System.Collections.Generic.List<Module>();
            for (int i = 0; i < 2; i++)
            {
                Module module = Kit.Make<Module>("Module" + i, generator.gameObject);
                module.gameObject.AddComponent<MeshRenderer>();
                BoxCollider box = module.gameObject.AddComponent<BoxCollider>();
                box.isTrigger = true;
                // moduleLength is read from the generator as it stands when the modules are made,
                // so each trigger box's depth comes from the generator's own value.
                box.size = new Vector3(100f, 5f, generator.moduleLength);
                generator.modules.Add(module);
            }
            Kit.Fill(underwater);

            // All four reference transforms are placed at the same point, (0, 2, 5).
            foreach (string name in new[] { "FishEndingTransform", "CameraFinishScreenTransform", "CameraEndingTransform", "ParticleSplashReference" })
                Kit.Make(name).At(0f, 2f, 5f);
            GameObject capture = Kit.Make("FishCaptureObject");
            Kit.Make<Camera>("CameraFishCaptured", capture).enabled = false;
            // GameObjectVueltas is made as a child of the Turntable that holds ForceApplyToFish,
            // and the Turntable is a child of FishCaptureObject.
            Kit.Make("GameObjectVueltas", Kit.Make<ForceApplyToFish>("Turntable", capture).gameObject);
        }

        /// <summary>
        /// Each trigger is 1000 by 1000 across and 50 deep. The centre given by the caller shifts
        /// the box to one side of the object's origin.
        /// </summary>
        static void Trigger(GameObject go, Vector3 center)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = center;
            box.size = new Vector3(1000f, 1000f, 50f);
        }

        // The sonar's fishing spots on the water, straight out: near, in the middle and far. Each round the sonar
        // shows one of them, the good one, at random; its hint says where.
        static void Sonar()
        {
            global::Sonar sonar = Kit.Make<global::Sonar>("Sonar");
            // Five entries, all identical, are set in fishingSpotsSpecsPerLevel.
            sonar.fishingSpotsSpecsPerLevel = new[] { new Vector3(1f, 1f, 20f), new Vector3(1f, 1f, 20f), new Vector3(1f, 1f, 20f), new Vector3(1f, 1f, 20f), new Vector3(1f, 1f, 20f) };
            string[] hints = { "HINT-NEAR", "HINT-MIDDLE", "HINT-FAR" };
            for (int i = 0; i < 3; i++)
            {
                // The spots sit at z = 25 + 30 × i: 25, 55 and 85, all between the walls at 10 and
                // 100. hints[i] follows the same near-to-far order.
                GameObject spot = Kit.Make("FishingSpot" + i).At(0f, 0f, 25f + 30f * i);
                spot.AddComponent<MeshRenderer>();
                Kit.Make<MeshRenderer>("Ring", spot);
                FishingSpotSonar s = spot.AddComponent<FishingSpotSonar>();
                s.hintKey = hints[i];
                s.goodFishingSpotColor = Color.green;
                s.normalFishinSpotColor = Color.yellow;
                // Each spot is filled once its renderer, its Ring and its FishingSpotSonar all
                // exist. The sonar itself is filled only after all three spots are made.
                Kit.Fill(spot);
            }
            Kit.Fill(sonar.gameObject);
        }

        // ---- the interface ---------------------------------------------------------------------------------

        static void Interface()
        {
            // The UI root sits at x = 5000, far from the lake, on the Gui2D layer.
            GameObject root = Kit.Make("UI Root").At(5000f, 0f, 0f);
            root.layer = Layers.Gui2D;
            UIRoot uiRoot = root.AddComponent<UIRoot>();
            GameObject camObject = Kit.Make("Camera", root).At(0f, 0f, -100f);
            Camera cam = camObject.AddComponent<Camera>();
            cam.orthographic = true;
            // Half the screen height as the orthographic size gives 1 unit a pixel; for example, a
            // 640-pixel-high screen gives a size of 320.
            cam.orthographicSize = UnityEngine.Screen.height / 2f;
            camObject.AddComponent<UICamera>();
            // The panel sits 100 in front of a camera that is itself 100 back, which puts the
            // panel at the root's own depth.
            GameObject panel = Kit.Make("Panel", camObject).At(0f, 0f, 100f);
            panel.AddComponent<UIPanel>();

            UIController ui = Kit.Make<UIController>("UIController");
            ui.rootScript = uiRoot;
            // uiCamera must be set before Casting runs, because the slingshot copies it from ui.
            ui.uiCamera = cam;
            Casting(ui, Kit.Make("01_CastingGUI", panel));
            Hooking(Kit.Make("02_HookingGUI", panel));
            Reeling(ui, Kit.Make("03_ReelingGUI", panel));
            Pause(ui, Kit.Make("04_PauseGUI", panel));
            GameObject finish = Kit.Make("05_FinishScreen", panel, false);
            finish.tag = "ScreenFinish";
            ui.finishScreenManager = FinishScreen(finish);
            VideoPopup(Kit.Make("06_RewardedVideoPopup", panel));
            ui.fishedLabel = Kit.Label("FishedLabel", panel, "FISH CAUGHT!");
            ui.hookedLabel = Kit.Label("HookedLabelReeling", panel, "HOOKED!");
            ui.exhaustedLabel = Kit.Label("ExhaustedLabel", panel, "THE FISH IS TIRED!");
            // Of the three state labels, only FishedLabel stays active at the start. A second
            // "HOOKED!" label, HookedLabel, is made separately in the hooking GUI.
            ui.hookedLabel.gameObject.SetActive(false);
            ui.exhaustedLabel.gameObject.SetActive(false);
            // missionFailedLabel is a plain GameObject; its text comes from the ReasonLabel child
            // made under it.
            ui.missionFailedLabel = Kit.Make("MissionFailed", panel);
            Kit.Label("ReasonLabel", ui.missionFailedLabel, "MISSION FAILED");
            Kit.Fill(ui.gameObject);
            Kit.Fill(root);
        }

        /// <summary>
        /// With 1 unit a pixel, size is a square in pixels (80 by default), and 20 is the
        /// collider's depth.
        /// </summary>
        static GameObject Button(string name, GameObject parent, float x, float y, float size = 80f)
        {
            GameObject go = Kit.Make(name, parent).At(x, y);
            go.AddComponent<BoxCollider>().size = new Vector3(size, size, 20f);
            go.AddComponent<ButtonAction>();
            return go;
        }

        // The slingshot sits at the bottom left: its surface covers the screen from (68, 20) to (308, 260).
        static void Casting(UIController ui, GameObject gui)
        {
            // The arrows stand 500 pixels left and right of the centre. The other casting buttons
            // sit on the right-hand side.
            ui.leftArrowCasting = Button("ArrowCastingLeft", gui, -500f, 0f);
            ui.rightArrowCasting = Button("ArrowCastingRight", gui, 500f, 0f);
            ui.CastingButton = Button("CastingButton", gui, 400f, -200f);
            ui.CancelCastingButton = Button("CancelCastingButton", gui, 480f, -200f);
            ui.MapButton = Button("MapButton", gui, 480f, 250f);
            ui.goBackMapButton = Button("GoBackMapButton", gui, 480f, 150f);
            // SonarButton is a plain container; the clickable object is its child, HintButton.
            ui.sonarButton = Kit.Make("SonarButton", gui);
            Button("HintButton", ui.sonarButton, 380f, 250f);
            ui.CastingGUI = Kit.Make("BonusBar", gui).At(0f, 250f);
            ui.castingBonusArrow = Kit.Make<UISprite>("BonusArrow", ui.CastingGUI).transform;
            ui.goodLabel = Kit.Label("GoodLabel", gui, "GOOD!").gameObject;
            ui.greatLabel = Kit.Label("GreatLabel", gui, "GREAT! PERFECT SPOT").gameObject;
            ui.CastingMetres = Kit.Make("CastingMetres", gui).At(0f, 200f);
            ui.CastingMetresLabel = Kit.Label("MetresLabel", ui.CastingMetres);
            ui.hintInfoGameObject = Kit.Make("HintInfo", gui);
            ui.hintInfoLabel = Kit.Label("HintLabel", ui.hintInfoGameObject);

            GameObject slingshot = Button("SlingShot", gui, -380f, -180f, 240f);
            SlingShot sling = slingshot.AddComponent<SlingShot>();
            sling.thumb = Kit.Make<UISprite>("SlingShotThumb", slingshot).transform;
            Kit.Label("LabelDrag", sling.thumb.gameObject, "Drag down to cast");
            sling.uiCamera = ui.uiCamera;
            // The drag surface is the slingshot button's own 240-unit box collider, so the area
            // you can drag matches the button.
            sling.colliderSurface = slingshot.GetComponent<Collider>();
            sling.curveScale = Kit.Curve(0f, 0f, 1f, 1f);
            sling.sensibility = 150f;
            sling.heightLimit = 0f;
            ui.castingSlingShot = sling;

            GameObject timer = Kit.Make("Timer", gui).At(0f, 290f);
            ui.TimerObject = timer.AddComponent<TimerCountDownComponent>();
            ui.TimerObject.labelCountdown = Kit.Label("TimerLabel", timer);
            ui.TimerObject.clockSound = timer.AddComponent<AudioSource>();
        }

        static void Hooking(GameObject gui)
        {
            // HookingButton sits at the bottom left and carries a HookingButtonAction as well as
            // the ButtonAction that Button adds.
            Button("HookingButton", gui, -450f, -220f).AddComponent<HookingButtonAction>().buttonType = HookingUIController.HookingButtonsUI._callAntentioon;
            GameObject quick = Kit.Make("QuicktimeButton", gui).At(0f, -150f);
            // QuicktimeButton gets its own 100-unit collider instead of using Button, so it has no
            // ButtonAction.
            quick.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 20f);
            QuickTimeButton q = quick.AddComponent<QuickTimeButton>();
            q.counterSprite = Kit.Make<UISprite>("Counter", quick);
            Kit.Make<UISprite>("Hover", quick);
            q.clockSound = quick.AddComponent<AudioSource>();
            Kit.Make<ReelButton>("ReelButton", gui);
            GameObject tries = Kit.Make("Tries", gui).At(450f, 280f);
            TriesComponentIndicator t = tries.AddComponent<TriesComponentIndicator>();
            t.spriteGameobject = tries.AddComponent<UISprite>();
            t.labelGameobject = Kit.Label("TriesLabel", tries);
            t.labelGameobjectClone = Kit.Label("TriesLost", tries);
            Kit.Label("RolledUpLabel", gui, "ROLLED UP! THE HOOK CAME BACK");
            Kit.Label("HookedLabel", gui, "HOOKED!");
            GameObject info = Kit.Make("ColliderInfoFish", gui);
            info.AddComponent<SphereCollider>().isTrigger = true;
            info.AddComponent<ColliderInfoFish>();

            // HookingBall is a 300-unit button just below the centre. Ball is made inside BallBar,
            // so it moves within the bar.
            HookingBallController ball = Button("HookingBall", gui, 0f, -60f, 300f).AddComponent<HookingBallController>();
            ball.ballBar = Kit.Make<UISprite>("BallBar", ball.gameObject).gameObject;
            ball.ball = Kit.Make<UISprite>("Ball", ball.ballBar).transform;
            Kit.Label("BallLabel", ball.ballBar, "STRIKE WHEN THE BALL IS IN THE MIDDLE");
            Kit.Fill(gui);
        }

        static void Reeling(UIController ui, GameObject gui)
        {
            ui.ReelingGUI = gui;
            // The push button is 120 units, larger than the default 80.
            ui.reelingPushButton = Button("ReelingPushButton", gui, 450f, -200f, 120f);
            Slider slider = Kit.Make<Slider>("ReelingSlider", gui);
            slider.thumb = Kit.Make<UISprite>("SliderThumb", slider.gameObject).transform;
            ui.reelingSlider = slider;
            ui.leftHelpArrow = HelpArrow("LeftHelpArrow", gui, "<< REEL TO THE LEFT");
            ui.rightHelpArrow = HelpArrow("RightHelpArrow", gui, "REEL TO THE RIGHT >>");
            ui.warning1 = Kit.Make<UISprite>("TensionWarning", gui);
            // TensionWarning gets four Edge children, Edge0 to Edge3.
            for (int i = 0; i < 4; i++) Kit.Make<UISprite>("Edge" + i, ui.warning1.gameObject);
            ui.warning2 = Kit.Make<UISprite>("DistanceWarning", gui);
            ui.brokenLineLabel = Kit.Make<UISprite>("BrokenLineLabel", gui);
            Kit.Label("BrokenLineText", ui.brokenLineLabel.gameObject, "THE LINE BROKE!");
            ui.staminaBarSprite = Kit.Make<UISprite>("StaminaBar", gui);
        }

        static GameObject HelpArrow(string name, GameObject gui, string text)
        {
            GameObject go = Kit.Make(name, gui);
            Kit.Label("Label", Kit.Make("Arrows", go), text);
            return go;
        }

        static void Pause(UIController ui, GameObject gui)
        {
            gui.tag = "PauseScreen";
            ui.PauseGUI = gui;
            PauseScreenMenu menu = gui.AddComponent<PauseScreenMenu>();
            // One pause button is stored both in the menu and in the UIController. The other
            // buttons live inside RedBox.
            menu.pauseButton = ui.PauseButton = PauseButton("PauseButton", gui, "pause");
            GameObject box = Kit.Make("RedBox", gui);
            menu.redBox = box;
            menu.resumeButton = PauseButton("ResumeButton", box, "resume");
            menu.restartButton = PauseButton("RestartButton", box, "restart");
            // QuitButton is made but not stored in any field.
            PauseButton("QuitButton", box, "quit");
            GameObject tutorial = PauseButton("TutorialButton", box, "tutorial");
            menu.tutorialButtonLabel = Kit.Label("TutorialLabel", tutorial);
            menu.tutorialButton2Label = Kit.Label("TutorialLabel2", tutorial);
            menu.infoObjective = Kit.Label("ObjectiveLabel", box);
            // barParent is the TopBar object that MenuScene builds inside RedBox.
            menu.barParent = MenuScene.TopBar(box, "00_WhiteBarParent").gameObject;
        }

        static GameObject PauseButton(string name, GameObject parent, string buttonName)
        {
            // Every pause-screen button sends the same PauseGame event. They differ only in their
            // object name and the last argument.
            return Kit.Button(name, parent, ClickEventReceiver.Events.PauseGame, "", buttonName);
        }

        static ScriptUIFinishScreen FinishScreen(GameObject finish)
        {
            ScriptUIFinishScreen screen = finish.AddComponent<ScriptUIFinishScreen>();
            screen.gameObjectLabelTitle = Kit.Label("TitleLabel", finish);
            screen.gameObjectLabelInfo = Kit.Label("InfoLabel", finish);
            screen.gameObjectLabelBillsFishSpecie = Kit.Label("BillsLabel", finish);
            screen.gameObjectLabelMissionWeigth = Kit.Label("MissionWeightLabel", finish);
            screen.gameObjectLabelUserWeight = Kit.Label("WeightLabel", finish);
            screen.gameObjectLabelMissionTime = Kit.Label("MissionTimeLabel", finish);
            screen.gameObjectLabelUserTime = Kit.Label("TimeLabel", finish);
            screen.gameObjectLabelAmountStars = Kit.Label("StarsBillsLabel", finish);
            screen.gameObjectLabelScore = Kit.Label("ScoreLabel", finish);
            screen.labelAmountStars = Kit.Label("StarsLabel", finish);
            screen.gameObjectFishStamp = Kit.Make<UISprite>("FishStamp", finish).gameObject;
            screen.gameObjectFishStampLabel = Kit.Label("StampLabel", screen.gameObjectFishStamp);
            screen.fishAdditionalInfo = Kit.Make("FishInfo", finish);
            screen.fishHeight = Kit.Label("FishSizeLabel", screen.fishAdditionalInfo);
            screen.fishWeight = Kit.Label("FishWeightLabel", screen.fishAdditionalInfo);
            // Each of the three stars carries its own ParticleSystem, stored at the same index as
            // the star.
            screen.starObjects = new GameObject[3];
            screen.particleSystemstarObjects = new ParticleSystem[3];
            for (int i = 0; i < 3; i++)
            {
                screen.starObjects[i] = Kit.Make<UISprite>("Star" + i, finish).gameObject;
                screen.particleSystemstarObjects[i] = screen.starObjects[i].AddComponent<ParticleSystem>();
            }
            screen.gameobjectButtonRetry = FinishButton("TryAgain", finish);
            // The "MainMenu" button is the one stored as gameobjectButtonNext. Gamecenter and
            // Settings are made without being stored in any field.
            screen.gameobjectButtonNext = FinishButton("MainMenu", finish);
            screen.gameobjectButtonShare = FinishButton("ShareReplay", finish);
            FinishButton("Gamecenter", finish);
            FinishButton("Settings", finish);
            MenuScene.TopBar(finish, "00_WhiteBarParent");
            return screen;
        }

        static GameObject FinishButton(string name, GameObject parent)
        {
            // The button's object name is also passed as its last argument.
            return Kit.Button(name, parent, ClickEventReceiver.Events.FinishScreen, "", name);
        }

        static void VideoPopup(GameObject popup)
        {
            VideoPopupManager manager = popup.AddComponent<VideoPopupManager>();
            manager.popupBox = Kit.Make("VideoPopupBox", popup);
            manager.messageLabel = Kit.Label("VideoMessage", manager.popupBox);
            // Both popup buttons send VideoPopupEvent and differ by name and last argument, "No"
            // or "Yes". Each stored label is the "Label" child made inside that button.
            manager.noLabel = Kit.Label("Label", Kit.Button("VideoNoButton", manager.popupBox, ClickEventReceiver.Events.VideoPopupEvent, "", "No"));
            manager.yesLabel = Kit.Label("Label", Kit.Button("VideoYesButton", manager.popupBox, ClickEventReceiver.Events.VideoPopupEvent, "", "Yes"));
        }
    }
}
