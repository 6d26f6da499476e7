/*
 * Counts down whole seconds on a label with InvokeRepeating, and follows Time.timeScale to pause
 * and resume.
 */
using UnityEngine;

public class TimerCountDownComponent : MonoBehaviour {
	public UILabel labelCountdown;
	/// <summary>
	/// A value of -1 means idle; Update then keeps the clock sound stopped.
	/// </summary>
	private int currentSeconds;
	private int originalSeconds;
	public Color colorTick;
	public AudioSource clockSound;
	public bool isPause;
	void Awake() {
		currentSeconds = -1;
	}
	
	/// <summary>
	/// Returns the elapsed seconds; a countdown started at 60 with 45 left returns 15. The timer
	/// then goes idle.
	/// </summary>
	public int ResetTime() {
		int tempTime = originalSeconds - currentSeconds;
		originalSeconds = 0;
		currentSeconds = -1;
		PauseTimer();
		return tempTime;
	}
	
	void Update() {
		if(currentSeconds < 0) {
			clockSound.Stop();
			return;
		}
		// While running, timeScale 0 pauses the countdown and a positive timeScale resumes it. The
		// 99 passed on resume is ignored because the timer is not idle.
		if(Time.timeScale == 0 && isPause == true ) {
			PauseTimer();
			isPause = false;
		}else if( Time.timeScale > 0 && isPause == false) {
			StartCoundownWithSeconds(99);
			isPause = true;
		}
	}
	
	/// <summary>
	/// Seconds are taken only when idle; otherwise the countdown resumes. The first tick comes 0.5
	/// s later.
	/// </summary>
	public void StartCoundownWithSeconds( int seconds ) {
		if(currentSeconds <= -1) {
			originalSeconds = seconds;
			currentSeconds = seconds;
		}
		CancelInvoke("Countdown");
		InvokeRepeating("Countdown", 0.5f, 1f);
		TweenAlpha tAlpha = TweenAlpha.Begin(gameObject, 0.3f, 1f);
	}
	
	public void PauseTimer() {
		CancelInvoke("Countdown");
	}
	
	void Countdown() {
		currentSeconds--;
		int minutes = Mathf.FloorToInt(currentSeconds / 60f);
		int seconds = currentSeconds - (60 * minutes);
		
		string timeText = minutes.ToString("D2")+":"+seconds.ToString("D2");
		
		if(currentSeconds >= 0) {
			labelCountdown.text = timeText;
		}
		
		// In the last ten seconds, odd counts tick at pitch 1.05 in colorTick and even counts at
		// 1.2 in white.
		if(currentSeconds < 10 && currentSeconds >= 0) {
			clockSound.pitch = currentSeconds % 2 != 0 ? 1.05f : 1.2f;
			clockSound.Play();
			labelCountdown.color = currentSeconds % 2 != 0 ? colorTick : Color.white;
		}
	}
}
