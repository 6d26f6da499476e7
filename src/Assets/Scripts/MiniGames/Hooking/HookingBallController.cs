using UnityEngine;

/// <summary>
/// The attack: when a fish goes for the hook, a ball runs along a bar (on real time, while the game is
/// slowed down) and the player strikes by pressing it. Struck inside the zone, the fish bites; outside it,
/// the fish gets away and a try is lost; not struck in time, the fish swims away.
/// </summary>
public class HookingBallController : MonoBehaviour
{
	private static HookingBallController instance;

	public static HookingBallController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<HookingBallController>();
			return instance;
		}
	}

	public enum BallState
	{
		Idle,
		Running
	}

	public GameObject ballBar;
	public Transform ball;
	public float barWidth = 300f;
	public float ballSpeed = 0.5f;
	public float strikeZoneStart = 0.4f;
	public float strikeZoneEnd = 0.6f;
	public float attackTime = 3f;

	public BallState state;
	public float ballPosition;

	private float elapsed;

	void Awake()
	{
		ballBar.SetActive(false);
	}

	public void ChangeStateToStart()
	{
		state = BallState.Running;
		elapsed = 0f;
		ballPosition = 0f;
		ballBar.SetActive(true);
	}

	void Update()
	{
		if (state != BallState.Running)
			return;

		elapsed += Time.unscaledDeltaTime;
		float run = elapsed * ballSpeed % 2f;
		ballPosition = run <= 1f ? run : 2f - run;
		ball.localPosition = new Vector3((ballPosition - 0.5f) * barWidth, 0f, 0f);

		if (elapsed >= attackTime)
		{
			End();
			LevelController2.Instance.hookingScreen.Controller.EndedQuickTimeButton();
		}
	}

	void OnPress(bool isDown)
	{
		if (!isDown || state != BallState.Running)
			return;

		End();
		if (ballPosition >= strikeZoneStart && ballPosition <= strikeZoneEnd)
			LevelController2.Instance.hookingScreen.Controller.PressCorrectQuickTimeButton();
		else
			LevelController2.Instance.hookingScreen.Controller.PressFailQuickTimeButton();
	}

	private void End()
	{
		state = BallState.Idle;
		ballBar.SetActive(false);
	}
}
