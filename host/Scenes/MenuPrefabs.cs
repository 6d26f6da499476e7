using System;
using UnityEngine;

namespace Host
{
    /// <summary>The prefabs the menu loads from Resources, the lure previews and the "Fishes" bundle.</summary>
    public static class MenuPrefabs
    {
        public static void Register()
        {
            EngineHost.BuildPrefab("Menu Prefabs/MissionScrollItem", MissionScrollItem);
            EngineHost.BuildPrefab("Menu Prefabs/Tutorial/TutorialMessage", TutorialMessage);
            EngineHost.BuildPrefab("Menu Prefabs/Pictorial/FishPictorialPrefab", FishPictorial);
            foreach (LuresManager.LureIds lure in Enum.GetValues(typeof(LuresManager.LureIds)))
                EngineHost.BuildPrefab("Game Lures Prefabs/" + lure + "_HD", () => LurePreview(lure + "_HD"));
            foreach (string fish in new[] { "Largemouth Bass", "Walleye", "Northern Pike", "Tucunare", "Pacu", "Black Spot Piranha" })
                Fish(fish);
        }

        // A row of the zone's mission list: the mission's name, its three stars and the completed tick.
        static GameObject MissionScrollItem()
        {
            GameObject root = Kit.Make("MissionScrollItem");
            var item = root.AddComponent<MissionScrollComponent>();
            item.missionNameLabel = Kit.Label("MissionLabel", root);
            item.missionBackground = Kit.Make<UISprite>("MissionBackground", root).gameObject;
            item.missionTickCompleted = Kit.Label("MissionDone", root, "done").gameObject;
            item.starsMission = new GameObject[3];
            for (int i = 0; i < 3; i++) item.starsMission[i] = Kit.Label("Star" + (i + 1), root, "*").gameObject;
            Kit.Fill(root);
            return root;
        }

        // The tutorial's message; each step names the buttons it lets through.
        static GameObject TutorialMessage()
        {
            GameObject root = Kit.Make("TutorialMessage");
            root.AddComponent<UISprite>();
            root.AddComponent<MakeComponentAlphaOnEnabled>();
            var message = root.AddComponent<TutorialComponentMessage>();
            message.messageLabel = Kit.Label("TutorialText", root);
            message.stepButtons = new[]
            {
                new TutorialComponentMessage.StepButtons { step = 0, buttons = new[] { "Ontario" } },
                new TutorialComponentMessage.StepButtons { step = 3, buttons = new[] { "Ontario" } }
            };
            Kit.Fill(root);
            return root;
        }

        // A box of the fish catalogue: the thumbnail (dark until caught), the name and the "new" stamp.
        static GameObject FishPictorial()
        {
            GameObject root = Kit.Make("Fish");
            root.AddComponent<BoxCollider>();
            root.AddComponent<ClickEventReceiver>().eventToDo = ClickEventReceiver.Events.None;
            var box = root.AddComponent<FishPictorialComponent>();
            box.textureFish = root.AddComponent<UITexture>();
            box.labelFishName = Kit.Label("FishName", root);
            box.newFishStamp = Kit.Label("NewFish", root, "new").gameObject;
            box.newFishStamp.SetActive(false);
            Kit.Fill(root);
            return root;
        }

        // The tackle box's 3D lure: an animated body with its model.
        static GameObject LurePreview(string name)
        {
            GameObject root = Kit.Make(name);
            GameObject body = Kit.Make("Lure", root);
            body.AddComponent<Animator>();
            Kit.Make<MeshRenderer>("Model", body);
            return root;
        }

        static readonly string[][] fishes =
        {
            // name, scientific name, fry/young/senior weights from (kg), largest weight (kg), smallest and largest size (cm), note
            new[] { "Largemouth Bass", "Micropterus salmoides", "0.1", "1", "3", "10", "15", "97", "Hunts near weeds and fallen trees." },
            new[] { "Walleye", "Sander vitreus", "0.1", "1", "4", "11", "20", "107", "Its big eyes see well in dark water." },
            new[] { "Northern Pike", "Esox lucius", "0.2", "2", "8", "25", "30", "150", "Waits still, then strikes fast." },
            new[] { "Tucunare", "Cichla ocellaris", "0.1", "1", "4", "13", "20", "100", "The peacock bass fights hard." },
            new[] { "Pacu", "Piaractus brachypomus", "0.2", "2", "10", "40", "20", "108", "A cousin of the piranha that eats fruit." },
            new[] { "Black Spot Piranha", "Serrasalmus rhombeus", "0.05", "0.5", "1.5", "3.5", "10", "50", "Its red eyes give it away." }
        };

        /// <summary>
        /// The prefab of a mission fish in the "Fishes" bundle, as the menu uses it: the catalogue's detail and
        /// the lures that suit it (its name is that of its Json/LuresXFish file).
        /// </summary>
        static void Fish(string name)
        {
            string[] data = Array.Find(fishes, f => f[0] == name);
            EngineHost.BuildPrefab("Fishes/" + name, () =>
            {
                GameObject root = Kit.Make(name);
                var fish = root.AddComponent<BasicFish>();
                fish.animator = root.GetComponent<Animator>();
                fish.animator.runtimeAnimatorController = GamePrefabs.FishAnimator();
                root.AddComponent<BoxCollider>().isTrigger = true;
                Kit.Make("targetPoint", root);
                Kit.Make<MeshRenderer>("Model", root);
                fish.scientificName = data[1];
                float fry = Number(data[2]), young = Number(data[3]), senior = Number(data[4]), largest = Number(data[5]);
                fish.fryCategory = new Vector2(fry, young);
                fish.youngCategory = new Vector2(young, senior);
                fish.seniorCategory = new Vector2(senior, largest);
                fish.minimumWeight = fry;
                fish.mediumWeight = young;
                fish.maximumWeight = largest;
                fish.minimumSize = Number(data[6]);
                fish.maximumSize = Number(data[7]);
                fish.mediumSize = (fish.minimumSize + fish.maximumSize) / 2f;
                fish.coriousNote = data[8];
                fish.NameFish = name;
                Kit.Fill(root);
                return root;
            });
        }

        static float Number(string text)
        {
            return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
