/*
 * Keeps sound state by name rather than playing audio. Looping sounds and music live in a set that
 * IsPlaying reads; effects only overwrite lastEffect. Each public method passes a fixed name to
 * Play, Stop, PlayMusic or PlayEffect. Play and PlayEffect check the sound setting on every call,
 * while Stop and the music swap never do.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's music and sound effects. A sound plays only while the sounds are switched on in the settings;
/// headless, the looping sounds keep their playing state and the last effect played is kept
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	/// <summary>
	/// This is a set, so playing a sound twice keeps a single entry and one Stop clears it.
	/// </summary>
	private readonly HashSet<string> playing = new HashSet<string>();

	/// <summary>
	/// The field is overwritten by every effect while sounds are on, and left untouched while they
	/// are off.
	/// </summary>
	public string lastEffect;

	protected AudioManager() { }

	public bool IsPlaying(string sound)
	{
		return playing.Contains(sound);
	}

	private void Play(string sound)
	{
		// With sounds off nothing is added, so IsPlaying stays false for this sound.
		if (Singleton<SingletonUserData>.Instance.soundsEnabled)
			playing.Add(sound);
	}

	private void PlayEffect(string effect)
	{
		if (Singleton<SingletonUserData>.Instance.soundsEnabled)
			lastEffect = effect;
	}

	private void Stop(string sound)
	{
		// The setting is ignored here; removing a name that is absent does nothing.
		playing.Remove(sound);
	}

	// A music replaces the one playing
	private void PlayMusic(string music)
	{
		// Every name ending in "Music" goes, so WinMusic replaces ReelMusic. This happens even
		// with sounds off, which leaves no music in the set.
		playing.RemoveWhere(sound => sound.EndsWith("Music"));
		Play(music);
	}

	public void playReelMusic() { PlayMusic("ReelMusic"); }
	/// <summary>
	/// This stops only ReelMusic; the game-over and win music stay until another music replaces
	/// them.
	/// </summary>
	public void stopReelMusic() { Stop("ReelMusic"); }
	public void PlayGameOverMusic() { PlayMusic("GameOverMusic"); }
	public void PlayWinMusic() { PlayMusic("WinMusic"); }

	public void PlayUnderWaterAmbient() { Play("UnderWaterAmbient"); }
	public void StopUnderWaterAmbient() { Stop("UnderWaterAmbient"); }

	public void PlayAudioReel2() { Play("Reel2"); }
	public void StopAudioReel2() { Stop("Reel2"); }
	public void PlayAudioReel3() { Play("Reel3"); }
	public void StopAudioReel3() { Stop("Reel3"); }
	public void PlayAudioReel4() { Play("Reel4"); }
	public void StopAudioReel4() { Stop("Reel4"); }
	public void PlayAudioReel5() { Play("Reel5"); }
	public void StopAudioReel5() { Stop("Reel5"); }

	public void PlayAudioMoveFishingRodBack() { PlayEffect("MoveFishingRodBack"); }
	public void PlayAudioMoveFishingRodForward() { PlayEffect("MoveFishingRodForward"); }
	public void PlayAudioDownIntoWater() { PlayEffect("DownIntoWater"); }

	public void PlayAudioSonar() { Play("Sonar"); }
	public void StopAudioSonar() { Stop("Sonar"); }
	public void PlayAudioSparks() { Play("Sparks"); }
	public void StopAudioSparks() { Stop("Sparks"); }

	public void PlayBassSound() { PlayEffect("Bass"); }
	public void PlayMeneoFx() { PlayEffect("Meneo"); }
	public void PlayPickFishFx() { PlayEffect("PickFish"); }
	public void PlayRandomFishFx() { PlayEffect("Fish"); }
	public void PlayWarningBeep() { PlayEffect("WarningBeep"); }

	public void PlayVoiceGreat() { PlayEffect("VoiceGreat"); }
	public void PlayGoodJob() { PlayEffect("GoodJob"); }
	public void PlayStarOne() { PlayEffect("StarOne"); }
	public void PlayStarTwo() { PlayEffect("StarTwo"); }
	public void PlayStarThree() { PlayEffect("StarThree"); }
	public void PlayStamp() { PlayEffect("Stamp"); }
}
