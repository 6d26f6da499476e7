/*
 * Drives a paged grid of fish icons and a detail panel for one fish. Start or BeginScreen builds
 * 34 icons into three grid objects once the "Fishes" bundle is loaded, and BeginScreen refreshes
 * each icon from PictorialController's info list. A press named "fishPictorial-<index>" animates
 * that icon, fills the detail labels, spawns a 3D fish under a separate camera and lets Update
 * grow two fill bars; "CloseDetail" fades the panel out and destroys that fish. Update also turns
 * the scroll panel's horizontal offset into a page index that switches the bullet objects. The
 * showingDetail flag blocks another detail from opening until the panel is closed or the chosen
 * icon turns out to be locked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScriptUIScreenPictorial : AbstractScreenMenu
{
    /// <summary>
    /// One bullet per page; disablePageControlBullets activates only the one whose array position
    /// equals the current page.
    /// </summary>
    public GameObject[] panelPageControllBullets;
    /// <summary>
    /// Page last shown by the bullets; Start sets it to -1 so the first computed page always
    /// refreshes them.
    /// </summary>
    private int currentPage;

    private Transform offsetScrollTransform;
    private float scrollInitialX;
    /// <summary>
    /// Fill added to each bar per Update frame, so a bar going from 0 to 1 takes about 67 frames (1
    /// / 0.015 ≈ 66.7).
    /// </summary>
    float stepFilling = 0.015f;
    /// <summary>
    /// Exclusive upper bound for page indices; Start overwrites any inspector value with 3.
    /// </summary>
    public int numberOfItemsScroll;

    public UIScrollView scrollViewPictorial;

    /// <summary>
    /// Icons in the same order as PictorialController's info list; null until
    /// fillGrillWithFishesPrefabs runs, which BeginScreen uses to avoid building them twice.
    /// </summary>
    List<GameObject> fishPrefabs;

    /// <summary>
    /// Index into fishPrefabs and the info list of the fish opened in detail; -1 until one is
    /// opened.
    /// </summary>
    int currentIndexSelected;

    public GameObject detailObject;
    public GameObject[] detailObjectIconsAnimated;
    public UISprite spriteSizeBar;
    public UISprite spriteWeightBar;
    /// <summary>
    /// Set by StartFillingDetailBars and cleared by Update once both bars reach their targets.
    /// </summary>
    bool fillingDetailBars = false;
    /// <summary>
    /// Bar targets as current value divided by the fish's maximum, set in fillDetailData.
    /// </summary>
    float objectiveSizeBar, objectiveWeightBar;

    public UILabel labelFishName;
    public UILabel labelFishLatinName;
    public UILabel labelTimeFishes;
    public UILabel labelMinTime;
    public UILabel labelSize;
    public UILabel labelWeight;
    public UILabel labelSizeMax;
    public UILabel labelWeightMax;
    public UILabel labelNote;

    GameObject cameraFishGo;
    Transform fishTransformPosition;
    ForceApplyToFish forceApplyToFish;
    /// <summary>
    /// Fish instance shown in the detail view; created in fillDetailData and destroyed on
    /// "CloseDetail".
    /// </summary>
    GameObject fish;

    public GameObject labelDownloadingContent;

    /// <summary>
    /// True while a detail is open or opening; icon presses are ignored while it is set.
    /// </summary>
    bool showingDetail;
    /// <summary>
    /// True between BeginScreen and EndScreen; reloadFishesPrefabsWithData does nothing otherwise.
    /// </summary>
    bool showingScence;

    void Awake()
    {
        // Both objects are found by scene name, so they must exist when Awake runs; the fish
        // camera stays hidden until a detail opens.
        cameraFishGo = GameObject.Find("3DGuiCameraFish");
        fishTransformPosition = GameObject.Find("FishPosition").transform;

        forceApplyToFish = cameraFishGo.transform.Find("RotationEdge").GetComponent<ForceApplyToFish>();
        forceApplyToFish.startDragging = false;

        cameraFishGo.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // Smaller scale for iPad and the devices the singleton reports as older iPhones; the same
        // check recurs in fillGrillWithFishesPrefabs and finishedAlphaBox.
        if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad() ||
            Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone())
        {
            detailObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            cameraFishGo.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        }

        // A zero-duration fade leaves the panel fully transparent, so the 0.3 s fade-in in
        // AnimateBoxIndex starts from zero.
        TweenAlpha.Begin(detailObject, 0f, 0f);
        detailObject.SetActive(false);
        currentIndexSelected = -1;

        currentPage = -1;
        // Reference X that Update measures the scroll offset against.
        scrollInitialX = scrollViewPictorial.transform.localPosition.x;
        numberOfItemsScroll = 3;

        offsetScrollTransform = scrollViewPictorial.panel.transform;



        // Icons are built only when the bundle is present; otherwise BeginScreen tries again each
        // time the screen opens.
        if (LoadedBundles.ExistAsset(("Fishes")))
        {
            fillGrillWithFishesPrefabs();
        }
    }

    void Update()
    {
        // Dragging left makes this negative; a positive offset returns early, which also skips the
        // bar filling for that frame.
        float Xpos = offsetScrollTransform.localPosition.x - scrollInitialX;

        if (Xpos > 0)
        {
            return;
        }

        Xpos = Mathf.Abs(Xpos);

        // provides value to which icon are we in now
        int sizeCategories = (int)Mathf.Round(Xpos / 568);
        // Pages are 568 units apart, e.g. Xpos 850 gives round(1.496) = 1 and 860 gives 2; results
        // outside 0..numberOfItemsScroll-1 are ignored by the callee.
        disablePageControlBullets(sizeCategories);

        // Each bar gains stepFilling per frame while below its target, otherwise it is set to the
        // target; filling stops when both are at or past their targets, so the last step can end
        // slightly above a target.
        if (fillingDetailBars)
        {
            if (spriteSizeBar.fillAmount < objectiveSizeBar)
            {
                spriteSizeBar.fillAmount = spriteSizeBar.fillAmount + stepFilling;
            }
            else
            {
                spriteSizeBar.fillAmount = objectiveSizeBar;
            }

            if (spriteWeightBar.fillAmount < objectiveWeightBar)
            {
                spriteWeightBar.fillAmount = spriteWeightBar.fillAmount + stepFilling;
            }
            else
            {
                spriteWeightBar.fillAmount = objectiveWeightBar;
            }

            if (spriteWeightBar.fillAmount >= objectiveWeightBar && spriteSizeBar.fillAmount >= objectiveSizeBar)
            {
                fillingDetailBars = false;
            }
        }
    }

    public override void BeginScreen()
    {
        Singleton<AnalyticsManager>.Instance.currentScreen = AnalyticsManager.ScreenName.Pictorial;
        showingScence = true;

        labelDownloadingContent.SetActive(false);
        // The first BeginScreen with the bundle present builds the icons; without it the
        // downloading label shows, and the reload below returns early because fishPrefabs stays
        // null.
        if (LoadedBundles.ExistAsset(("Fishes")) && fishPrefabs == null)
        {
            fillGrillWithFishesPrefabs();
        }
        else if (!LoadedBundles.ExistAsset(("Fishes")))
        {
            labelDownloadingContent.SetActive(true);
        }

        // Runs after showingScence is set, which the reload requires.
        reloadFishesPrefabsWithData();

        base.BeginScreen();
    }

    /// <summary>
    /// Instantiates 34 icons from the resource prefab and lays them out four per row and three rows
    /// per grid object across Grid1, Grid2 and Grid3.
    /// </summary>
    void fillGrillWithFishesPrefabs()
    {
        fishPrefabs = new List<GameObject>();

        GameObject fishResource = Resources.Load("Menu Prefabs/Pictorial/FishPictorialPrefab") as GameObject;

        Transform grid1Transform = scrollViewPictorial.transform.Find("Grid1");
        Transform grid2Transform = scrollViewPictorial.transform.Find("Grid2");
        Transform grid3Transform = scrollViewPictorial.transform.Find("Grid3");

        GameObject grid1 = grid1Transform.gameObject;
        GameObject grid2 = grid2Transform.gameObject;
        GameObject grid3 = grid3Transform.gameObject;

        // Local position of each grid's top-left icon and the column and row spacing; the
        // smaller-scale devices use narrower columns.
        int initialX = -184, initialY = 70;
        int pixelsScaleX = 120, pixelsScaleY = 80;

        if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad() ||
            Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone())
        {
            initialX = -154;
            pixelsScaleX = 100;
        }

        // Indices 0..11 fill Grid1, 12..23 Grid2 and 24..33 Grid3, so Grid3 holds 10 icons and its
        // last row only two.
        for (int i = 0; i < 34; i++)
        {
            GameObject icon = GameObject.Instantiate(fishResource);

            Transform prefabTransform = icon.transform;

            prefabTransform.localScale = Vector3.one;
            prefabTransform.localPosition = Vector3.zero;

            // For i = 17: column 1, row counter 4, grid 4 / 3 = 1 (Grid2), row 4 % 3 = 1, giving
            // (initialX + 120, 70 - 80) on default devices.
            int i4 = i % 4;
            int i12 = Mathf.FloorToInt(i / 4f);
            int currentGridBox = i12 / 3;

            GameObject grid = null;
            if (currentGridBox == 0)
            {
                grid = grid1;
            }
            else if (currentGridBox == 1)
            {
                grid = grid2;
            }
            else if (currentGridBox == 2)
            {
                grid = grid3;
            }

            i12 = i12 % 3;

            Vector3 boxOrientation = new Vector3(initialX + i4 * pixelsScaleX, initialY - i12 * pixelsScaleY, 0);

            icon.layer = grid.layer;
            prefabTransform.parent = grid.transform;
            prefabTransform.localPosition = boxOrientation;
            prefabTransform.localScale = Vector3.one;
            icon.name += "_" + i;

            fishPrefabs.Add(icon);


            FishPictorialComponent component = icon.GetComponent<FishPictorialComponent>();

            // Data is applied only when the list is non-empty, and the indexing then needs at
            // least 34 entries.
            if (PictorialController.Instance.PictorialFishesInfo.Count > 0)
            {
                PictorialFishInfo current = PictorialController.Instance.PictorialFishesInfo[i];
                component.ApplyData(i, current);
            }

            // Kept so finishedAlphaBox can return the icon to this slot after its zoom animation.
            component.defaultPosition = boxOrientation;

            if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad() ||
                Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone())
            {
                component.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
        }
    }

    void reloadFishesPrefabsWithData()
    {
        // Skips when there are no icons, the screen isn't showing, or there is no fish data.
        if (fishPrefabs == null || !showingScence || PictorialController.Instance.PictorialFishesInfo.Count == 0)
        {
            return;
        }

        int i = 0;
        bool allCaught = true;
        // Reapplies the info entry at each icon's index.
        foreach (GameObject prefab in fishPrefabs)
        {
            FishPictorialComponent component = prefab.GetComponent<FishPictorialComponent>();
            PictorialFishInfo current = PictorialController.Instance.PictorialFishesInfo[i];
            component.ApplyData(i, current);

            i++;
            // A single fish with FishedTimes 0 keeps allCaught false for the rest of the loop.
            allCaught = allCaught && current.FishedTimes > 0;
        }

        // Runs on every successful reload with all fish caught, which includes each BeginScreen
        // and each opened detail.
        if (allCaught)
        {
            // Reporta que ya se atrapez 1 pez de todos los del pictórico
            Singleton<SocialManager>.Instance.ReportFirstCatchAchievement();
        }
    }

    public override void EndScreen()
    {
        showingScence = false;
        base.EndScreen();
    }

    public override void FinishedEndScreen()
    {
        base.FinishedEndScreen();
    }

    public override void BtnPressed(string buttonName)
    {
        if (buttonName == string.Empty)
        {
            return;
        }
        else if (buttonName.Contains("fishPictorial"))
        {
            // Only one detail at a time; the flag is cleared on "CloseDetail" or when the chosen
            // icon is locked.
            if (showingDetail)
            {
                return;
            }

            showingDetail = true;

            Resources.UnloadUnusedAssets();

            // "fishPictorial-7" gives index 7; a name without exactly one '-' uses index 0, and a
            // non-numeric part makes int.Parse throw.
            string[] stringsOfBox = buttonName.Split('-');

            int i = 0;
            if (stringsOfBox.Length == 2)
            {
                i = int.Parse(stringsOfBox[1]);
            }

            AnimateBoxIndex(i);
        }
        else if (buttonName == "CloseDetail")
        {
            showingDetail = false;

            // Fades the panel out over 0.3 s; finishedAlphaDetail deactivates it afterwards, so it
            // stays active during the fade.
            TweenAlpha tweenAlph = TweenAlpha.Begin(detailObject, 0.3f, 0f);
            tweenAlph.delay = 0f;
            tweenAlph.eventReceiver = gameObject;
            tweenAlph.callWhenFinished = "finishedAlphaDetail";

            forceApplyToFish.startDragging = false;
            cameraFishGo.SetActive(false);

            // The pivot goes back to 90° about Y so the next detail starts from the same
            // orientation.
            forceApplyToFish.myTransform.localRotation = Quaternion.Euler(0, 90, 0);

            Destroy(fish);
        }
    }

    void finishedAlphaDetail()
    {
        detailObject.SetActive(false);
    }

    /// <summary>
    /// Zooms the chosen icon toward the centre while fading it out, then fills and fades in the
    /// detail panel; a locked icon clears showingDetail and opens nothing.
    /// </summary>
    void AnimateBoxIndex(int indexFish)
    {

        GameObject prefab = fishPrefabs[indexFish];

        FishPictorialComponent component = prefab.GetComponent<FishPictorialComponent>();

        if (component.locked)
        {
            showingDetail = false;
            return;
        }

        // The collider is off so the icon can't be pressed during its animation; finishedAlphaBox
        // turns it back on.
        prefab.GetComponent<BoxCollider>().enabled = false;

        currentIndexSelected = indexFish;

        // The 0.3 s fade finishes before the 0.7 s move and scale, and its callback then snaps the
        // icon back to its slot.
        TweenPosition.Begin(prefab, 0.7f, Vector3.zero);
        TweenScale.Begin(prefab, 0.7f, new Vector3(4f, 4f, 0f));
        TweenAlpha tweenAlpha = TweenAlpha.Begin(prefab, 0.3f, 0f);
        tweenAlpha.eventReceiver = gameObject;
        tweenAlpha.callWhenFinished = "finishedAlphaBox";


        // Icons start transparent; fillDetailData schedules their staggered fade-in.
        foreach (GameObject iconAnimated in detailObjectIconsAnimated)
        {
            TweenAlpha.Begin(iconAnimated, 0f, 0f);
        }

        fillDetailData();
        // Reloads after fillDetailData, which may have just marked this fish as shown.
        reloadFishesPrefabsWithData();

        detailObject.SetActive(true);
        TweenAlpha.Begin(detailObject, 0.3f, 1f);
    }

    void fillDetailData()
    {
        PictorialFishInfo info = PictorialController.Instance.PictorialFishesInfo[currentIndexSelected];

        if (info == null)
        { 
            return;
        }

        // The first view of a caught fish sets isShow and saves the pictorial; later views skip
        // the save.
        if (!info.isShow && info.FishedTimes > 0)
        {
            info.isShow = true;
            PictorialController.Instance.SetFishAsSwowed(info.Name, true);
            PictorialController.Instance.SavePictorial();
        }

        cameraFishGo.SetActive(true);
        forceApplyToFish.startDragging = true;

        // Loads the model by name and instantiates it, then disables its BasicFish component while
        // keeping its animator at speed 1.
        fish = GameObject.Instantiate(FishController.Instance.LoadFish(info.Name));
        BasicFish bf = fish.GetComponent<BasicFish>();
        bf.AdjustDataFish(info.CurrentWeight, false, true);


        bf.enabled = false;
        bf.animator.speed = 1f;

        fish.transform.parent = fishTransformPosition;

        // These four names use scale 1.69; every other fish uses 2.6.
        if (info.Name.Equals("Black Spot Piranha") ||
            info.Name.Equals("Giant Red Piranha") ||
            info.Name.Equals("Pacu") ||
            info.Name.Equals("Tiger Green Piranha"))
        {
            fish.transform.localScale = new Vector3(1.69f, 1.69f, 1.69f);
        }
        else
        {
            fish.transform.localScale = new Vector3(2.6f, 2.6f, 2.6f);
        }

        fish.transform.localPosition = Vector3.zero;
        fish.transform.localRotation = Quaternion.identity;

        // Ratios, e.g. size 30 against a maximum of 60 gives 0.5, so the size bar fills to half.
        objectiveSizeBar = info.CurrentSize / bf.maximumSize;
        objectiveWeightBar = info.CurrentWeight / bf.maximumWeight;

        labelTimeFishes.text = info.FishedTimes.ToString();
        labelMinTime.text = secondToString(info.MinimumTime);

        labelSize.text = Utils.GetSizeCmsString(info.CurrentSize);
        labelWeight.text = Utils.GetWeightKgString(info.CurrentWeight);
        labelSizeMax.text = Utils.GetSizeCmsString(bf.maximumSize);
        labelWeightMax.text = Utils.GetWeightKgString(bf.maximumWeight);
        labelNote.text = bf.coriousNote;

        int i = 0;
        // The localization key is the name with spaces removed, e.g. "Black Spot Piranha" becomes
        // "BlackSpotPiranha".
        labelFishName.text = Localization.instance.Get(info.Name.Replace(" ", string.Empty));
        labelFishLatinName.text = bf.scientificName;
        // Icon k fades in over 0.2 s after a delay of 0.6 + 0.15k s, e.g. the third icon starts at
        // 0.9 s.
        foreach (GameObject iconAnimated in detailObjectIconsAnimated)
        {
            TweenAlpha tweenAlph = TweenAlpha.Begin(iconAnimated, 0.2f, 1f);
            tweenAlph.delay = 0.6f + 0.15f * i;
            i++;
        }

        // Bars restart empty, and Update begins filling them 0.4 s later through
        // StartFillingDetailBars.
        spriteWeightBar.fillAmount = 0f;
        spriteSizeBar.fillAmount = 0f;
        Invoke("StartFillingDetailBars", 0.4f);
    }

    void StartFillingDetailBars()
    {
        fillingDetailBars = true;
    }

    /// <summary>
    /// Runs when the icon's fade-out ends: it goes straight back to its slot and grid scale, gets
    /// its collider again and fades back in after 0.5 s.
    /// </summary>
    void finishedAlphaBox()
    {

        GameObject prefab = fishPrefabs[currentIndexSelected];

        prefab.GetComponent<BoxCollider>().enabled = true;

        Vector3 defaultPosition = prefab.GetComponent<FishPictorialComponent>().defaultPosition;
        TweenPosition.Begin(prefab, 0f, defaultPosition);
        if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad() ||
            Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone())
        {
            TweenScale.Begin(prefab, 0f, new Vector3(0.85f, 0.85f, 1f));
        }
        else
        {
            TweenScale.Begin(prefab, 0f, Vector3.one);
        }
        
        TweenAlpha tweenAlpha = TweenAlpha.Begin(prefab, 0.3f, 1f);
        tweenAlpha.delay = 0.5f;
    }

    void disablePageControlBullets(int activated)
    {

        // Out-of-range pages leave the bullets unchanged.
        if (activated < 0 || activated >= numberOfItemsScroll)
        {
            return;
        }

        // Bullets are switched only when the page changes, not every frame.
        if (currentPage != activated)
        {
            int i = 0;
            foreach (GameObject bullet in panelPageControllBullets)
            {
                bullet.SetActive(i == activated);
                i++;
            }
            currentPage = activated;
        }
    }

    /// <summary>
    /// Recursively counts all descendants, e.g. a root with two children, one of which has three
    /// children, gives 5.
    /// </summary>
    int CountChildren(Transform T)
    {
        int result = 0;
        foreach (Transform child in T)
        {
            result++;
            result += CountChildren(child);
        }
        return result;
    }


    /// <summary>
    /// Formats seconds as "MM:SS", e.g. 125 gives 2 minutes and 5 seconds, "02:05"; more than 99
    /// minutes prints more digits.
    /// </summary>
    string secondToString(int secondsToConvert)
    {
        int seconds = secondsToConvert;

        int minutes = Mathf.FloorToInt(seconds / 60.0F);

        seconds -= minutes * 60;

        string niceTime = (minutes).ToString("D2") + ":" + seconds.ToString("D2");

        return niceTime;
    }
}
