using UnityEngine;
using System;

/// <summary>
/// This class is a Singleton derived from MonoBehaviour
/// Controls all the sounds of the app
/// </summary>
public class SoundController : Garletra.Utils.SceneSingleton<SoundController>
{
	// DICTIONARIES //
	[Header("MUSIC")]
	[Range(0, 1)]
	public float musicVolume;
	public MusicDict musics;
	
	[Header("SOUND FXs")]
	[Range(0,1)]
	public float soundVolume;
	public SoundFXDict soundFXs;

	[Header("ENEMIES SOUND")]
	[Range(0,1)]
	public float enemiesVolume;
	public EnemiesDict enemiesSounds;

	// Audio Sourse that executes the music on this app
	private AudioSource musicAudioSource;
	//Audio Source that executes the sound go this app
	private AudioSource soundAudioSource;
	//Audio Source that execute the enemeis loop
	private AudioSource enemiesAudioSource;


	// Use this for initialization
	void Start()
	{
		// Each channel gets its own source so music, effects and the enemy loop can be stopped and
		// muted independently; all start muted when the saved setting has sound off.
		musicAudioSource = gameObject.AddComponent<AudioSource>();
		musicAudioSource.volume = musicVolume;
		musicAudioSource.loop = true;
		musicAudioSource.playOnAwake = false;
		musicAudioSource.mute = !SaveController.SoundEnabled;

		soundAudioSource = gameObject.AddComponent<AudioSource>();
		soundAudioSource.volume = soundVolume;
		soundAudioSource.playOnAwake = false;
		soundAudioSource.mute = !SaveController.SoundEnabled;

		enemiesAudioSource = gameObject.AddComponent<AudioSource>();
		enemiesAudioSource.loop = true;
		enemiesAudioSource.volume = enemiesVolume;
		enemiesAudioSource.playOnAwake = false;
		enemiesAudioSource.mute = !SaveController.SoundEnabled;
	}

	// Public methods
	/// <summary>
	/// This method play one music
	/// </summary>
	/// <param name="music">music to be played</param>
	public static void PlayMusic(Music music)
	{
		// On a missing key the previous clip stays assigned, so after the error is logged Play
		// restarts the old music rather than staying silent.
		Instance.musicAudioSource.Stop();

		if(Instance.musics.ContainsKey(music))
			Instance.musicAudioSource.clip = Instance.musics[music];
		else
			Debug.LogError (string.Format("Music {0} don't exist in dictionary", music.ToString()));

		Instance.musicAudioSource.Play();
	}
	/// <summary>
	/// This method execute one SFX, different that music that is a effect
	/// </summary>
	/// <param name="sound">SFX to be played</param>
	public static void PlaySound(SoundFX sound)
	{
		// PlayOneShot lets effects overlap on one source without replacing its clip, unlike the
		// music and enemy channels.
		if(Instance.soundFXs.ContainsKey(sound))
			Instance.soundAudioSource.PlayOneShot(Instance.soundFXs[sound]);
		else
			Debug.LogError (string.Format("Sound {0} don't exist in dictionary", sound.ToString()));
		
	}
	/// <summary>
	/// This method plays an enemy sound
	/// </summary>
	/// <param name="sound">SFX to be played</param>
	public static void PlayEnemiesSound(EnemiesSound sound)
	{
		// Only one enemy loop plays at a time; a new request stops the current one first, and a
		// missing key replays the old clip.
		Instance.enemiesAudioSource.Stop();

		if(Instance.enemiesSounds.ContainsKey(sound))
			Instance.enemiesAudioSource.clip = Instance.enemiesSounds[sound];
		else
			Debug.LogError (string.Format("Enemy sound {0} don't exist in dictionary", sound.ToString()));

		Instance.enemiesAudioSource.Play();
	}
	/// <summary>
	/// This method turns on or off all the sounds in the app
	/// </summary>
	public void ToggleSound()
	{
		// The saved flag is flipped first because all three mute states are derived from it.
		SaveController.SoundEnabled = !SaveController.SoundEnabled;

		Instance.musicAudioSource.mute = !SaveController.SoundEnabled;
		Instance.soundAudioSource.mute = !SaveController.SoundEnabled;
		Instance.enemiesAudioSource.mute = !SaveController.SoundEnabled;
	}
	/// <summary>
	/// This method stops the playing music and enemy loop and nulls their audio clips
	/// </summary>
	public static void StopAllSounds()
	{
		// The effects source is left alone so one-shots already playing finish naturally.
		Instance.musicAudioSource.Stop();
		Instance.musicAudioSource.clip = null;

		Instance.enemiesAudioSource.Stop();
		Instance.enemiesAudioSource.clip = null;
	}
	/// <summary>
	/// This method mutes the sound application before an ad is played
	/// </summary>
	public static void MuteForAds()
	{
		// Ad muting does not touch the saved setting, so UnmuteForAds can restore whatever the
		// player chose.
		Instance.musicAudioSource.mute = true;
		Instance.soundAudioSource.mute = true;
		Instance.enemiesAudioSource.mute = true;
	}
	/// <summary>
	/// This method unmutes the sound application after an ad is played
	/// </summary>
	public static void UnmuteForAds()
	{
		// Restores from the saved flag, not from the state before the ad, so a toggle made
		// meanwhile is respected.
		Instance.musicAudioSource.mute = !SaveController.SoundEnabled;
		Instance.soundAudioSource.mute = !SaveController.SoundEnabled;
		Instance.enemiesAudioSource.mute = !SaveController.SoundEnabled;
	}
}
/// <summary>
/// Dictionary of enum Music and AudioClip to reference each and know which one to play
/// </summary>
[Serializable] public class MusicDict : SerializableDictionary<Music, AudioClip> {}
/// <summary>
/// Dictionary of enum SoundFX and AudioClip to reference each and know which one to paly
/// </summary>
[Serializable] public class SoundFXDict : SerializableDictionary<SoundFX, AudioClip> {}
/// <summary>
/// Dictionary of enum EnemiesSound and AudioClip to reference each and know which one to play
/// </summary>
[Serializable] public class EnemiesDict : SerializableDictionary<EnemiesSound, AudioClip> {}
