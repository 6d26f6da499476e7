/*
 * Steers a lighter fish with the same scheme as BasicFish but without weight, textures or tries.
 * Update dispatches on fishState, and in the normal state the fish swims toward targetVector,
 * drawn from CubeFish, turning through the animator when off course. targetVector is a plain
 * position, so retargeting moves no transform. A selected fish not marked isAtrezzo can be drawn
 * to the hook by CallAtention for up to targetInterestTime seconds. Touching the hook while
 * selected starts the hooking controller's attack.
 */
using UnityEngine;

//Es el pez que colocamos en la diorama de puntos
[RequireComponent(typeof(Animator))]
public class BasicFishAttrezo : MonoBehaviour
{

	public bool isAtrezzo;
	
    public Animator animator;
	public float speed;
	public float speedanimation = 0.5f;

	public Transform myTransform;
	public CubeFish cubeFish;

	public bool wasSelected; // Si le has mostrado o no interés (el test)

	public Transform hookTransform;

	public AnimationCurve verticalMovements; // Curvas para cambiar la altura con la que van nadando 
    
	public bool isGotoHook;

	private float angle;

    private int mult = 1; // Multiplicador

	private bool isNeedAnimationRotate; // Si necesita hacer un giro

	private float targetAngle; // Este angulo le dice a cuánto está el pez de la dirección de su target 

    float count; // Variable para que siempre este sumando tiempo y así poder hacer las curvas sin parar

    float sin; // Resultado de hacer el seno del count

	private float interestTime; // interestTime se cuenta y en superarta el maxIntererstTime deja el target del pez en idle
    private float maxSecondsToChange = 10;	
	/// <summary>
	/// Seconds a called fish keeps chasing the hook before GotoHook drops interest.
	/// </summary>
	private float targetInterestTime = 5;

	public Transform mouthTransform;

	private float currentSecondsToChange;

    bool isRealAngle = true;
    public Transform offsetTransform;

    Vector3 targetVector;

    BasicFishStates fishState;

    public enum BasicFishStates
    {
        _normal,
        _attacking

    }

    void Awake()
    {

        myTransform = transform;
		
		fishState = BasicFishStates._normal;
    }

    void Start()
    {
        targetVector = cubeFish.GetNewRandomPosition()[0];

        // The animator is slowed to 0.7 for every fish, whatever its size.
        animator.speed = 0.7f;
    }

    public void SetFishState(BasicFishStates newState)
    {
        fishState = newState;

        switch (fishState)
        {
            case BasicFishStates._normal:
                firstCallNormalBehaviour();
                break;
            case BasicFishStates._attacking:
                firstCallAttackBehaviour();
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (fishState)
        {
            case BasicFishStates._normal:
                normalBehaviour();
                break;
            case BasicFishStates._attacking:
                attackBehaviour();
                break;
        }
    }


	private void firstCallNormalBehaviour()
	{
	}

	private void normalBehaviour()
	{
		if (currentSecondsToChange >= maxSecondsToChange)
		{
			currentSecondsToChange = 0;

		}
		else
		{
			currentSecondsToChange += Time.deltaTime;
		}
		
		CheckDistanceFromTarget();

		// Atrezzo fish never steer for the hook, even when selected.
		if (wasSelected && !isAtrezzo)
		{
			GotoHook();
		}

		CheckPositionFromTarget();

		if (!isNeedAnimationRotate)
		{
			Walk();
		}
		else
		{
			
			Rotate();
		}
	}


    private void firstCallAttackBehaviour()
    {
		// Same entry step as BasicFish: follow the hook, with no root motion.
		myTransform.parent = LevelController2.Instance.hookingScreen.Parameters.hookTransform;
		
		animator.applyRootMotion = false;
    }

	private bool animatingAttack = false;
	
    private void attackBehaviour()
    {			
		Vector3 offset = offsetTransform.position - myTransform.position;
        // Moves at 1 unit per second toward the point that puts offsetTransform on the attack
        // point.
        myTransform.position = Vector3.MoveTowards(myTransform.position, LevelController2.Instance.hookingScreen.Parameters.hookAttackPoint.position - offset, Time.deltaTime);

        Vector3 temMag = (myTransform.position - LevelController2.Instance.hookingScreen.Parameters.hookAttackPoint.position + offset);
        Debug.Log(temMag.magnitude);

		// Bite Bait fires once, when within 0.4 units.
		if (((myTransform.position - LevelController2.Instance.hookingScreen.Parameters.hookAttackPoint.position) + offset).magnitude < 0.4 && !animatingAttack)
        {		
			animator.SetTrigger("Bite Bait");	
		
			animatingAttack = true;
		}

    }

    private void CheckDistanceFromTarget()
    {
        // Within 3 units a new random target is drawn.
        if ((myTransform.position - targetVector).magnitude < 3)
        {
            targetVector = cubeFish.GetNewRandomPosition()[0];

        }
    }
	bool isShortRotation = false;


	public void CallAtention()
	{

		// Calling restarts the interest timer, giving a full 5 seconds of chasing.
		if (wasSelected)
		{
			isGotoHook = true;

			interestTime = 0f;
		}
	}

	private void GotoHook()
	{

		// Interest lasts targetInterestTime seconds. After that, a target still exactly at the
		// hook position is swapped for a random one so the fish swims off.
		if (isGotoHook)
		{
			targetVector = LevelController2.Instance.hookingScreen.Parameters.hookTransform.position;

			interestTime += Time.deltaTime;

			if (interestTime >= targetInterestTime)
			{
				interestTime = 0f;

				isGotoHook = false;
			}

		}
		else if (targetVector == LevelController2.Instance.hookingScreen.Parameters.hookTransform.position)
		{
			targetVector = cubeFish.GetNewRandomPosition()[0];
		}
	}

	public void UnInterest()
	{
		isGotoHook = false;

		wasSelected = false;

		interestTime = 0f;

		// Forces a turn away for 0.3 seconds before ChangeDirection restores real angle
		// measurement.
		targetAngle = -110f;


        isRealAngle = false;

		angle = 0f;


		LevelController2.Instance.hookingScreen.Controller.DiscardFish();

		Invoke("ChangeDirection", 0.3f);
    }

    private void ChangeDirection()
    {
        isRealAngle = true;

    }

    void CheckPositionFromTarget()
    {
        if (isRealAngle)
        {
            targetAngle = Quaternion.Angle(myTransform.rotation,
                Quaternion.LookRotation(targetVector - myTransform.position)
                );

        }

        if (targetAngle > 90f && isShortRotation)
        {

            targetAngle = 90f;
        }


        // Turning starts above 2 degrees here, and angle steps at 40 per second.
        if (targetAngle > 2f && !isNeedAnimationRotate)
        {
            isNeedAnimationRotate = true;

            animator.SetTrigger("rotateLarge");

            angle = 0;
        }

        if (myTransform.InverseTransformPoint(targetVector).x < 0)
        {
            mult = -1;
        }
        else
        {
            mult = 1;

        }


        if (angle > targetAngle * mult)
        {
            angle -= Time.deltaTime * 40f;
        }
        else
        {
            angle += Time.deltaTime * 40f;
        }

        count += Time.deltaTime;
        // sin swings between -4 and 4 and adds a bob to pitch in Walk and Rotate.
        sin = Mathf.Sin(count) * 4;

    }

    Quaternion targetRotation;

    void Walk()
    {
        targetRotation = Quaternion.LookRotation(targetVector - myTransform.position);

        targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x + sin, targetRotation.eulerAngles.y, 0);
		
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, Time.deltaTime * 1f);

        animator.SetFloat("Direction", 0);



        // Speed ramps at 250 per second up to 100.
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

        // Each trigger fires once when the distance to the target crosses 2 units.
        if ((myTransform.position - targetVector).magnitude < 2f
         && !isShortRotation)
        {
            isShortRotation = true;


            animator.SetTrigger("rotateShort");

        }
        else if ((myTransform.position - targetVector).magnitude >= 2f
            && isShortRotation)
        {
            isShortRotation = false;


            animator.SetTrigger("rotateLarge");

        }

        if (isGotoHook)
        {

            targetRotation = Quaternion.LookRotation(targetVector - myTransform.position);

            targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x, myTransform.rotation.eulerAngles.y,
                myTransform.rotation.eulerAngles.z);

        }
        else
        {
            targetRotation = Quaternion.Euler(myTransform.rotation.eulerAngles.x + sin, myTransform.rotation.eulerAngles.y, 0);

        }



		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, Time.deltaTime * 1f);

        animator.SetFloat("Direction", angle);
        animator.SetFloat("Speed", speed);

        // The fish goes back to walking once both angles drop under 2.
        if (targetAngle < 2f && angle < 2f)
        {
            isNeedAnimationRotate = false;

            animator.SetTrigger("move");
        }

    }

	public void SlowMotion()
	{
		
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.tag.Equals("Hook"))
		{
            // Any selected fish touching the hook starts the attack, with no position check or
            // random roll.
            if (wasSelected)
            {
               LevelController2.Instance.hookingScreen.Controller.StartAttacking();
            }
            
			
		}
	}
}
