/*
 * Drives one catchable fish: it picks its weight band, skins and scales the model to match, loads
 * which lures each age class prefers, and steers it around the tank each frame. Update dispatches
 * on fishState. In the normal state it retargets a child target point inside CubeFish, measures
 * the turn angle, then either swims forward or plays a turn animation. The attacking state is
 * entered through SetFishState; it parents the fish to the hook and pulls its offset point onto
 * the hook's attack point. Hook interest flows through iswasSelected, isGotoHook and
 * isPenalization, changed by CallAttention, UnInterest and trigger contacts. AdjustDataFish or
 * AdjustDataFishAttrezo fixes weightFish, widthFish and the one-time real-size scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

[RequireComponent(typeof(Animator))]
public class BasicFish : BaseMono
{
    public Animator animator;

    public Transform centerTransform;
    public Transform mouthTransform;
    /// <summary>
    /// Point whose offset from the fish root is cancelled in AttackBehaviour, so this point, not
    /// the root, lands on the hook's attack point.
    /// </summary>
    public Transform offsetTransform;

    public GameObject exclamation;

    [Header("For Fry textures")]

    ////////////////////////FRY//////////////////////////////
    public Texture2D fryTexture;
    public Texture2D youngTexture;
    public Texture2D seniorTexture;

    public Texture2D fryMatCapTexture;
    public Texture2D youngMatCapTexture;
    public Texture2D seniorMatCapTexture;

    public Texture2D fryMatCapBaseTexture;
    public Texture2D youngMatCapBaseTexture;
    public Texture2D seniorMatCapBaseTexture;

    ////////////////////Categorias del Peso///////////////////////
    public enum SizeRange
    {
        _small,
        _medium,
        _huge
    }
    
    public enum WeightCategory 
    { 
        _fry,
        _young,
        _senior
    }
    
    public SizeRange sizeRange;
    public WeightCategory weightCategory;

    /// <summary>
    /// Each vector is a weight band, x the lower bound and y the upper; fry and young exclude y,
    /// senior includes it. GetWeightRange and getAffinity test them in fry, young, senior order, so
    /// overlapping bands resolve to the earlier one.
    /// </summary>
    public Vector2 fryCategory, youngCategory, seniorCategory;

    /// <summary>
    /// AdjustDataFish maps weight from minimumWeight to maximumWeight linearly onto size from
    /// minimumSize to maximumSize.
    /// </summary>
    public float minimumSize,mediumSize,maximumSize;
    public float minimumWeight,mediumWeight,maximumWeight;

    ///////////////////Compatibilidad con los señuelos///////////////

    public int[] affinityFryLures;
    /// <summary>
    /// Lure affinity lists per age class, overwritten by LoadLuresXFish and chosen by weight in
    /// getAffinity.
    /// </summary>
    public int[] affinityYoungLures;
    public int[] affinitySeniorLures;

    public string coriousNote;
    public string scientificName;

    //-----------------------------------------------
 
    private CubeFish cubeFish;
    /// <summary>
    /// Child named targetPoint; Start reparents it to the tank so moving the fish does not drag its
    /// own goal along.
    /// </summary>
    private Transform targetTransform;
    /// <summary>
    /// Renderer.material gives a per-renderer material instance, so texture swaps affect only this
    /// fish.
    /// </summary>
    private Material modelMaterial;

    private Quaternion targetRotation;

    private BasicFishStates fishState;

    private bool isTarget;
    private bool iswasSelected;
    private bool isGotoHook;
    private float speed;
    /// <summary>
    /// Signed turn value sent to the animator's Direction parameter, stepped toward targetAngle
    /// times multiplier at 80 per second.
    /// </summary>
    private float angle;
    /// <summary>
    /// Unsigned angle between facing and target direction, or a forced value (-110, -180) while
    /// isRealAngle is false.
    /// </summary>
    private float targetAngle;
    private float count;
    private float sin;
    private float currentSecondsToChange;
    private int totalAttemptsToBite;
    /// <summary>
    /// Count as passed to SetAttempts, kept so resetAttempts can restore totalAttemptsToBite.
    /// </summary>
    private int originalAttemptsToBite;
    private bool isNeedAnimationRotate;
    private bool isShortRotation;

    private float maxSecondsToChange = 2;

    private int multiplier = 1;

    /// <summary>
    /// When false, CheckPositionFromTarget keeps the forced targetAngle instead of measuring it;
    /// ChangeDirection sets it back.
    /// </summary>
    private bool isRealAngle = true;
    private bool isInGame = true;
    private bool animatingAttack ;

    private float widthFish;
    private float weightFish;

    private float currentTimeUnselectedGoToHook;
    private float targetTimeUnselectedGoToHook = 1f;

    public enum BasicFishStates
    {
        _normal,
        _attacking
        
    }

    private string nameFish;
    public bool IsTarget
    {
        get { return isTarget; }
        set { isTarget = value; }
    }

    public bool IsWasSelected
    {
        get { return iswasSelected; }
        set { iswasSelected = value; }
    }

    public bool IsGotoHook
    {
        get { return isGotoHook; }
        set { isGotoHook = value; }
    }

    public bool IsInGame
    {
        get { return isInGame; }
        set { isInGame = value; }
    }

    public int TotalAttemptsToBite
    {
        get { return totalAttemptsToBite; }
        set { totalAttemptsToBite = value; }
    }

    public float WidthFish
    {
        get { return widthFish; }
        set { widthFish = value; }
    }

    public float WeightFish
    {
        get { return weightFish; }
        set { weightFish = value; }
    }

    public string NameFish
    {
        get 
        {
            // Falls back to the GameObject name when no display name was assigned.
            if(nameFish.Equals(string.Empty))
            {
                return this.name;
            }
            else
            {
                return nameFish;
            }
            
        }
        set { nameFish = value; }
    }

    #region main
    
    private void Awake ()
	{
		myTransform = transform;
        
		// Workaround to prevent exception
		fishState = BasicFishStates._normal;

		if (exclamation != null)
		{
			exclamation.SetActive(false);
		}

		// Find returns null when no child has this name, and Start then fails on it.
		targetTransform = myTransform.Find("targetPoint");

        modelMaterial = myTransform.Find("Model").GetComponent<Renderer>().material;

        // Outside the menu the fish swims in the FishTank's CubeFish, and only in-game fish
        // outside the loading scene subscribe to the zero-tries event. The menu copy just idles
        // its animation with root motion off.
        if (Application.loadedLevelName != "MenuScene")
        {
            cubeFish = GameObject.Find("FishTank").GetComponent<CubeFish>();

            if (Application.loadedLevelName != "Loading Scene" && isInGame)
            {
                LevelController2.Instance.hookingScreen.VisualSetUp.onZeroTriesEvent += new HookingVisualSetUp.OnZeroTriesEventHandler(OnZeroTriesEvent);
                LoadLuresXFish();
            }    
        }
        else
        {
            animator.SetFloat("Speed", 0.11f);
            animator.applyRootMotion = false;
            LoadLuresXFish();
        }
	}

	private void Start ()
	{
		// Runs after Awake, so targetTransform is set; the target starts at a random spot and is
		// parented to the tank so it stays put while the fish moves.
		targetTransform.position = cubeFish.GetNewRandomPosition()[0];
		targetTransform.parent = cubeFish.myTransform;
	}

    private void Update ()
	{
		switch (fishState)
		{
		case BasicFishStates._normal:
			NormalBehaviour();
			break;
		case BasicFishStates._attacking:
			AttackBehaviour();
			break;
		}
	}

    public void RestarPosition(Vector3 position)
    {
        // Reuses the fish: x is shifted by 0 to 1 unit and yaw picked from 0 to 360 in hundredths.
        // The target moves to a new random spot, and animatingAttack is cleared so AttackBehaviour
        // can play StartLure again. Root motion, which FirstCallAttackBehaviour turned off, is
        // turned back on.
        myTransform.position = position.getVector3X(position.x + Random.Range(0f, 1000f) / 1000f);
        myTransform.rotation = Quaternion.Euler(1f, Random.Range(0f, 36000f) / 100f, 1f);
        targetTransform.position = cubeFish.GetNewRandomPosition()[0];
        animatingAttack = false;
        animator.Play("GoFoward");
        fishState = BasicFishStates._normal;
        this.enabled = true;
        

        animator.applyRootMotion = true;
    }
    #endregion 

    #region States

    private Vector2 GetWeightRange(float weight)
    {
        // Fetched here when still null, so the method works whether or not Awake has run.
        if (modelMaterial == null)
        {
            modelMaterial = myTransform.Find("Model").GetComponent<Renderer>().material;
        }

        // Classifies the weight into a band, swapping in that band's base, MatCap and MatCap
        // specular textures where assigned and setting weightCategory. A weight outside every band
        // returns Vector2.zero and leaves textures and category as they were.
        if (weight >= fryCategory.x && weight < fryCategory.y)
        {
            if (fryTexture != null)
            {
                modelMaterial.mainTexture = fryTexture;
            }

            if (fryMatCapTexture != null)
            {
                modelMaterial.SetTexture("_MatCap", fryMatCapTexture);
            }

            if (fryMatCapBaseTexture != null)
            {
                modelMaterial.SetTexture("_MatCapSpecular", fryMatCapBaseTexture);
            }
            

            weightCategory = WeightCategory._fry;

            return fryCategory;
        }
        else if (weight >= youngCategory.x && weight < youngCategory.y)
        {
            if (youngTexture != null)
            {
                modelMaterial.mainTexture = youngTexture;
            }

            if (youngMatCapTexture != null)
            {
                modelMaterial.SetTexture("_MatCap", youngMatCapTexture);
            }

            if (youngMatCapBaseTexture != null)
            {
                modelMaterial.SetTexture("_MatCapSpecular", youngMatCapBaseTexture);
            }

            weightCategory = WeightCategory._young;

            return youngCategory;
        }
        else if (weight >= seniorCategory.x && weight <= seniorCategory.y)
        {
            if (seniorTexture != null)
            {
                modelMaterial.mainTexture = seniorTexture;
            }

            if (seniorMatCapTexture != null)
            {
                modelMaterial.SetTexture("_MatCap", seniorMatCapTexture);
            }

            if (seniorMatCapBaseTexture != null)
            {
                modelMaterial.SetTexture("_MatCapSpecular", seniorMatCapBaseTexture);
            }

            weightCategory = WeightCategory._senior;

            return seniorCategory;
        }

        return Vector2.zero;
    }

    public int[] getAffinity(float weight)
    {

        // Same band tests as GetWeightRange but without side effects; a weight outside all bands
        // falls back to the fry list.
        if (weight >= fryCategory.x && weight < fryCategory.y)
        {
            return affinityFryLures;
        }
        else if (weight >= youngCategory.x && weight < youngCategory.y)
        {
            return affinityYoungLures;
        }
        else if (weight >= seniorCategory.x && weight <= seniorCategory.y)
        {
            return affinitySeniorLures;
        }

        return affinityFryLures;
    }

    public WeightCategory AdjustDataFish(float weight, bool hasWarning,bool isLucky)
    {

        Vector2 weightRange = GetWeightRange(weight);

        if (hasWarning)
        {
            // With a warning the draw range is capped just under the passed weight: band (0.5, 2)
            // with weight 1.2 gives (0.5, 1.15). If weight - 0.05 is not above the lower bound,
            // the range collapses to that bound.
            weightRange = new Vector2(weightRange.x, weightRange.x < (weight - 0.05f) ? (weight - 0.05f) : weightRange.x);

        }
        else
        {
            int diceRoll;

            if (isLucky)
            {
                diceRoll = 0;
            }
            else
            {
                // Rolls 0 to 99; 0 to 75, that is 76 of 100 outcomes, draws at or above the
                // weight, the rest below it. isLucky forces 0 and so always takes the upper
                // branch.
                diceRoll = UnityEngine.Random.Range(0, 100);
            }
            
            if (diceRoll <= 75)
            {
                weightRange = new Vector2(weight, weightRange.y);
            }
            else
            {
                weightRange = new Vector2(weightRange.x, weightRange.x < (weight - 0.05f) ? (weight - 0.05f) : weightRange.x);
            }
        }
        

        // Drawing in thousandths and dividing keeps three decimals before the one-decimal rounding
        // below.
        weightFish = Random.Range(weightRange.x * 1000, weightRange.y * 1000) / 1000;

        // Linear map from weight to size: weights 1 to 11 and sizes 10 to 60 with weightFish 6
        // give percentage 50 and widthFish 35. A weight under minimumWeight yields a size under
        // minimumSize, hence the clamp.
        float percentage = (weightFish - minimumWeight) * 100 / (maximumWeight - minimumWeight);

        widthFish = ((maximumSize - minimumSize) * percentage / 100) + minimumSize;

        if(widthFish < minimumSize)
        {
            widthFish = minimumSize;
        }

        // Both values are rounded to one decimal through a string round trip, e.g. 35.46 becomes
        // 35.5.
        widthFish = float.Parse(widthFish.ToString("f1"));

        weightFish = float.Parse(weightFish.ToString("f1"));

        // isScaled makes the real-size scale apply once per fish instance; later calls change
        // weight and size data but not the transform scale.
        if (!isScaled)
        {
            AdjustScaleFishToRealSize();
            isScaled = true;
        }

        return weightCategory;
    }

    bool isScaled = false;

    public void AdjustDataFishAttrezo(WeightCategory weightCategory)
    {
        Vector2 weightRange;

        // Picks textures and weight band from a given category instead of from a weight. It then
        // draws weight and size as AdjustDataFish does, over the full band. Unlike GetWeightRange
        // it uses modelMaterial without re-fetching it.
        switch (weightCategory)
        {
            case WeightCategory._fry:
                if (fryTexture != null)
                {
                    modelMaterial.mainTexture = fryTexture;
                }

                if (fryMatCapTexture != null)
                {
                    modelMaterial.SetTexture("_MatCap", fryMatCapTexture);
                }

                if (fryMatCapBaseTexture != null)
                {
                    modelMaterial.SetTexture("_MatCapSpecular", fryMatCapBaseTexture);
                }

                weightRange = fryCategory;
                break;
            case WeightCategory._young:
                if (youngTexture != null)
                {
                    modelMaterial.mainTexture = youngTexture;
                }

                if (youngMatCapTexture != null)
                {
                    modelMaterial.SetTexture("_MatCap", youngMatCapTexture);
                }

                if (youngMatCapBaseTexture != null)
                {
                    modelMaterial.SetTexture("_MatCapSpecular", youngMatCapBaseTexture);
                }

                weightRange = youngCategory;
                break;
            case WeightCategory._senior:
                if (seniorTexture != null)
                {
                    modelMaterial.mainTexture = seniorTexture;
                }

                if (seniorMatCapTexture != null)
                {
                    modelMaterial.SetTexture("_MatCap", seniorMatCapTexture);
                }

                if (seniorMatCapBaseTexture != null)
                {
                    modelMaterial.SetTexture("_MatCapSpecular", seniorMatCapBaseTexture);
                }

                weightRange = seniorCategory;
                break;
            default:
                weightRange = Vector2.zero;
                break;
        }
        
        
        weightFish = Random.Range(weightRange.x * 1000, weightRange.y * 1000) / 1000;

        float percentage = (weightFish - minimumWeight) * 100 / (maximumWeight - minimumWeight);

        widthFish = ((maximumSize - minimumSize) * percentage / 100) + minimumSize;
        if (widthFish < minimumSize)
        {
            widthFish = minimumSize;
        }

        widthFish = float.Parse(widthFish.ToString("f1"));

        weightFish = float.Parse(weightFish.ToString("f1"));

        if (!isScaled)
        {
            AdjustScaleFishToRealSize();
            isScaled = true;
        }
    }

    public void ScaleFishBySize()
    {

        // Multiplies the current scale, so repeated calls compound. Small halves; medium halves
        // only fry; huge doubles all but fry; the divide-by-one branches leave the scale
        // unchanged.
        switch (sizeRange)
        {
            case SizeRange._small:
                myTransform.localScale  = myTransform.localScale / 2;
                break;
            case SizeRange._medium:
                if (weightCategory == WeightCategory._fry)
                {
                    myTransform.localScale = myTransform.localScale / 2;
                }
                else
                {
                    myTransform.localScale = myTransform.localScale / 1;
                }
                break;
            case SizeRange._huge:
                if (weightCategory == WeightCategory._fry)
                {
                    myTransform.localScale = myTransform.localScale / 1;
                }
                else
                {
                    myTransform.localScale = myTransform.localScale * 2;
                }
                break;
        }

    }

    public void AdjustScaleFishToRealSize()
    {
        float minScale = 0.7f;
        float maxScale = 7.5f;

        float minLong = 0.8f;
        float maxLong = 450f;
        
        float scaleRange = maxScale - minScale;
        float readRange = maxLong - minLong;
        // Maps widthFish linearly from the 0.8 to 450 span onto scale 0.7 to 7.5: widthFish 100
        // gives 6.8 × 100 / 449.2 + 0.7 ≈ 2.21 uniform scale.
        float realfScaleToApply = ((scaleRange * widthFish) / readRange) + minScale;

        // The animation speed is set from the same scale, so bigger fish animate more slowly.
        AdjustAnimationSpeed(realfScaleToApply);

        myTransform.localScale = realfScaleToApply.getVector3XYZ();
    }

    /// <summary>
    /// Adjust the slow motion of the fish random effect. It uses the fish scale as ref.
    /// </summary>
    /// <param name="scale">Value of the fish scale.</param>
    public void AdjustAnimationSpeed(float scale)
    {
        // Speed is 2 / scale capped at 1.9: scale 4 gives 0.5, and scale 1 gives 2, which is
        // capped. Any scale below about 1.05 hits the cap.
        animator.speed = 2 / scale;

        if (animator.speed > 1.9f)
        {
            animator.speed = 1.9f;
        }
    }

    public float GetWidth()
    {
        return widthFish;
    }

    /// <summary>
    /// Sets the attempts.
    /// </summary>
    /// <param name="attempts">Attempts.</param>
    public void SetAttempts(int attempts)
    {
        totalAttemptsToBite = attempts;

        originalAttemptsToBite = attempts;
    }

    public bool isZeroAttempts()
    {
        // Tests the count given to SetAttempts, not the remaining totalAttemptsToBite.
        if (originalAttemptsToBite == 0)
        {
            return true;
        }
        return false;
    }

    public void resetAttempts()
    {
        totalAttemptsToBite = originalAttemptsToBite;
    }

    public void SetFishState(BasicFishStates newState)
    {
        fishState = newState;

        // Runs the new state's one-time entry step; Update then runs that state's behaviour every
        // frame.
        switch (fishState)
        {
        case BasicFishStates._normal:
            FirstCallNormalBehaviour();
            break;
        case BasicFishStates._attacking:
            FirstCallAttackBehaviour();
            break;
        }
    }
    
    #endregion

    #region Helpers
    public void CallAttention()
    {
        // Only a fish already selected and not serving a penalization starts heading for the hook.
        if (iswasSelected && !isPenalization)
        {
            isGotoHook = true;
        }
    }

    public void UnCallAttention()
    {
        isGotoHook = false;
    }

    public void UnInterest(bool isFail)
    {
        isGotoHook = false;

        iswasSelected = false;

        // Only a failed interaction reduces the hooking screen's tries by one.
        if (isFail)
        {
            LevelController2.Instance.hookingScreen.VisualSetUp.reduceTriesByOne();
        }

        // Forces a turn away. With isRealAngle false, CheckPositionFromTarget keeps this -110
        // instead of measuring the real angle, until ChangeDirection restores it after 0.6
        // seconds.
        targetAngle = -110f;

        isRealAngle = false;

        angle = 0f;

        LevelController2.Instance.hookingScreen.Controller.DiscardFish();

        Invoke("ChangeDirection", 0.6f);
    }

    public string GetFishInfo()
    {
        // The localization key is nameFish with spaces removed, so nameFish must be set; unlike
        // the NameFish property, this has no fallback to the object name.
        return string.Format("{0} {1}  {2}", Localization.instance.Get(nameFish.Replace(" ", string.Empty)), weightFish.GetWeightKgString(), widthFish.GetSizeCmsString());
    }
     

    #endregion

    #region States Helpers

    private void FirstCallNormalBehaviour()
    {
    }

    private void NormalBehaviour()
    {
        // Every maxSecondsToChange (2) seconds the fish gets a fresh random target and any turn in
        // progress is cancelled.
        if (currentSecondsToChange >= maxSecondsToChange)
        {
            currentSecondsToChange = 0;
            isNeedAnimationRotate = false;
            targetTransform.position = cubeFish.GetNewRandomPosition()[0];
        }
        else
        {
            currentSecondsToChange += Time.deltaTime;
        }

        CheckDistanceFromTarget();

        // Hook steering runs after the distance check, so its target can override a random
        // retarget made earlier in the same frame.
        if (iswasSelected)
        {
			GotoHook();
		}

		CheckPositionFromTarget();

		// Walk swims toward the target; Rotate plays the turn animation until both angles fall
		// under 10.
		if (!isNeedAnimationRotate)
		{
			Walk();
		}
		else
		{
			Rotate();
		}
    }

    private void FirstCallAttackBehaviour()
    {
        // Parenting to the hook makes the fish follow it, and root motion is turned off so the
        // animator does not move it off the attack point.
        myTransform.parent = LevelController2.Instance.hookingScreen.Parameters.hookTransform;
        animator.applyRootMotion = false;
    }

    public bool isPenalization;

    private void AttackBehaviour()
	{
		// Workaround to prevent the offset from "hookAttackPosition"
		Vector3 offset = offsetTransform.position - myTransform.position;
		// offset is offsetTransform's position relative to the root, so aiming the root at
		// hookAttackPoint minus offset lands that point on the attack point. It moves at 3 units
		// per second and stops within 0.02. Meanwhile rotation eases toward looking from
		// offsetTransform to the attack point.
		if (((myTransform.position - LevelController2.Instance.hookingScreen.Parameters.hookAttackPoint.position) - offset).magnitude > 0.02f)
		{
			myTransform.position = Vector3.MoveTowards(
				myTransform.position, LevelController2.Instance.hookingScreen.Parameters.hookAttackPoint.position - offset
				, Time.deltaTime * 3f);

            targetRotation = 
				Quaternion.LookRotation(LevelController2.Instance.hookingScreen.Parameters.hookAttackPoint.position - offsetTransform.position);
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, Time.deltaTime * 4f);
		}

		// StartLure plays once per attack; RestarPosition clears the flag.
		if (!animatingAttack)
		{
            animator.Play("StartLure");
            animatingAttack = true;
		}
	}

    #endregion

    #region other methods
    
    /// <summary>
    /// Raises the zero tries event event.
    /// </summary>
    void OnZeroTriesEvent()
    {

        // When the hooking screen runs out of tries, each subscribed fish moves itself into
        // exitFishes and out of the discarded and unselected lists.
        LevelController2.Instance.hookingScreen.Parameters.exitFishes.Add(this);

        LevelController2.Instance.hookingScreen.Parameters.discardedFishes.Remove(this);

        LevelController2.Instance.hookingScreen.Parameters.unSelectedFishes.Remove(this);
    }

    private void CheckDistanceFromTarget()
	{
		// Within 3 units of its target the fish gets a new random target, so it keeps roaming.
		if ((myTransform.position - targetTransform.position).magnitude < 3f)
		{
			targetTransform.position = cubeFish.GetNewRandomPosition()[0];
		}
	}

	private void GotoHook()
	{
		// While heading for the hook, the target follows the hook as long as the hook is calling;
		// once it stops, interest is dropped.
		if (isGotoHook)
		{
			if (LevelController2.Instance.hookingScreen.Parameters.hook.isCalling)
			{
	            targetTransform.position = LevelController2.Instance.hookingScreen.Parameters.hookTransform.position;
			}
			else
			{
				isGotoHook = false;
			}
		}
		else
		{

            // A selected fish not yet heading in chases the hook only from more than 4 units away
            // and more than 0.1 below the hook's z. Otherwise it gets a random target, redrawn
            // every frame while within 4 units.
            Vector3 tempMagnitud = (myTransform.position - LevelController2.Instance.hookingScreen.Parameters.hookTransform.position);

            if(tempMagnitud.magnitude > 4)
            {
                Vector3 pos = myTransform.position;
                if (pos.z < (LevelController2.Instance.hookingScreen.Parameters.hookTransform.position.z) - 0.1f)
                {
                    targetTransform.position = LevelController2.Instance.hookingScreen.Parameters.hookTransform.position;
                }
                else
                {
                    targetTransform.position = cubeFish.GetNewRandomPosition()[0];
                }
            }
            else
            {
                targetTransform.position = cubeFish.GetNewRandomPosition()[0];
            }            
		}
    }

    private void ChangeDirection()
    {
        isRealAngle = true;
    }

    private void CheckPositionFromTarget()
	{
		if (isRealAngle)
		{
			// Unsigned angle, 0 to 180, between the fish's facing and the direction to its target.
			targetAngle = Quaternion.Angle(myTransform.rotation, Quaternion.LookRotation(targetTransform.position - myTransform.position)
			);
		}

        if (targetAngle > 90f && isShortRotation)
        {
            targetAngle = 90f;
        }
		

        // Going over 10 degrees enters turn mode once, firing rotateLarge and restarting angle
        // from 0.
        if (targetAngle > 10 && !isNeedAnimationRotate)
        {
            isNeedAnimationRotate = true;
			
            animator.SetTrigger("rotateLarge");

            angle = 0f;
        }

        // A target with negative local x lies to the left, so angle is driven negative:
        // targetAngle 60 on the left makes angle head for -60 at 80 per second.
        if (myTransform.InverseTransformPoint(targetTransform.position).x < 0)
        {
            multiplier = -1;
        }
        else
        {
            multiplier = 1;
        }

        if (angle > targetAngle * multiplier)
        {
            angle -= Time.deltaTime * 80f;
        }
        else
        {
            angle += Time.deltaTime * 80f;
        }

        // sin swings between -4 and 4 over time and is added to pitch in Walk and Rotate as a
        // gentle bob.
        count += Time.deltaTime;
        sin = Mathf.Sin(count) * 4;
    }

    void Walk()
    {
        targetRotation = Quaternion.LookRotation(targetTransform.position - myTransform.position);
        // Roll is zeroed and pitch gets the sin wobble; Lerp with deltaTime eases the turn rather
        // than snapping it.
        targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x + sin, targetRotation.eulerAngles.y, 0);

        myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, Time.deltaTime * 1f);

        animator.SetFloat("Direction", 0);

        // Speed ramps at 250 per second up to 100, reaching it 0.4 seconds from a standstill.
        if (speed < 100)
        {
            speed += Time.deltaTime * 250;
        }

        if (speed > 100)
        {
            speed = 100;
        }

        animator.SetFloat("Speed", speed);
    }

    void Rotate()
    {
        // The isShortRotation flag makes each trigger fire once when the distance crosses 2 units,
        // switching between short and large turn animations.
        if ((myTransform.position - targetTransform.position).magnitude < 2f
            && !isShortRotation
        )
        {
            isShortRotation = true;
			
            animator.SetTrigger("rotateShort");
        }
        else if ((myTransform.position - targetTransform.position).magnitude >= 2f
            && isShortRotation
        )
        {
            isShortRotation = false;
			
            animator.SetTrigger("rotateLarge");
        }

        // When heading for the hook only the pitch is aimed at the target, with yaw and roll left
        // to the turn animation; otherwise only the wobble is applied.
        if (isGotoHook)
        {
            targetRotation = Quaternion.LookRotation(targetTransform.position - myTransform.position);
            targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x, myTransform.rotation.eulerAngles.y, myTransform.rotation.eulerAngles.z);
        }
        else
        {
            targetRotation = Quaternion.Euler(myTransform.rotation.eulerAngles.x + sin, myTransform.rotation.eulerAngles.y, 0);
        }

        myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, Time.deltaTime * 1f);

        animator.SetFloat("Direction", angle);
        animator.SetFloat("Speed", speed);

        // Both the measured and the animated angle must drop under 10 before the fish goes back to
        // walking.
        if (targetAngle < 10 && angle < 10)
        {
            isNeedAnimationRotate = false;

            animator.SetTrigger("move");
        }
    }

    /// <summary>
    /// Meneo some samples.
    /// </summary>
    public void meneo()
    {
        AudioManager.Instance.PlayMeneoFx();
    }

    public void BiteTheHook()
    {
        LevelController2.Instance.hookingScreen.Controller.SetState(HookingController.HokkingState._Bite);	
    }

    #endregion

    #region Collistion_Triggers

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Hook"))
        {
            if (iswasSelected && isGotoHook)
            {
                Vector3 pos = myTransform.position;
                // Contact counts only when the fish is more than 0.1 below the hook's z and not
                // already penalized.
                if (pos.z < (LevelController2.Instance.hookingScreen.Parameters.hookTransform.position.z) - 0.1f && !isPenalization)
                {
                    // Integer division turns 1000 to 99999 into 1 to 99. Values 1 to 94, 94 of 99
                    // outcomes, start the attack; the rest impose a 1.2-second penalization that
                    // drops hook interest and hides the fish info.
                    if ((UnityEngine.Random.Range(1000, 100000) / 1000) < 95)
                    {
                        LevelController2.Instance.hookingScreen.Controller.StartAttacking();
                    }
                    else
                    {
                        isPenalization = true;

                        isGotoHook = false;

                        Invoke("CancelPenalization", 1.2f);

                        LevelController2.Instance.hookingScreen.VisualSetUp.hideInfoFish(this);
                    }
                }

            }
        }
        else if (collider.tag.Equals("MainCamera"))
        {
            // Touching the camera forces a turnaround by fixing targetAngle at -180 with
            // real-angle measurement off.
            targetAngle = -180;
            isRealAngle = false;
        }
    }

    void CancelPenalization()
    {
        isPenalization = false;
    }

    void OnTriggerExit(Collider collider)
    {

    }
    #endregion

    #region JsonParser

    public void LoadLuresXFish()
    {
        // The resource name is the object name up to the first '(', so a clone named Name(Clone)
        // loads Json/LuresXFish/Name.
        TextAsset mytxtData = (TextAsset)Resources.Load(string.Format("Json/LuresXFish/{0}", this.name.Split('(')[0]));

        IList myDataa = JsonReader.Deserialize<IList>(mytxtData.ToString());

        // Each list item overwrites the three arrays, so the last item wins; all three are sized
        // from the Fry entry and filled element by element.
        foreach (var item in myDataa)
        {
            IDictionary dataDictionary = (IDictionary)item;

            affinityFryLures = new int[((int[])dataDictionary["Fry"]).Length];
            affinityYoungLures = new int[((int[])dataDictionary["Fry"]).Length];
            affinitySeniorLures = new int[((int[])dataDictionary["Fry"]).Length];

            for (int i = 0; i < affinityFryLures.Length; i++)
            {
                affinityFryLures[i] = ((int[])dataDictionary["Fry"])[i];
                affinityYoungLures[i] = ((int[])dataDictionary["Young"])[i];
                affinitySeniorLures[i] = ((int[])dataDictionary["Senior"])[i];
            }
        }
    }

    #endregion
}
