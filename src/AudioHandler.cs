/*
 * Plays the game's sounds over the AudioSources the scene gives it, and keeps them across scene
 * loads so the menu music and clicks go on while scenes change.
 */
using UnityEngine;

public class AudioHandler : MonoBehaviour {
	public AudioSource au_kick;
	public AudioSource au_defense;
	public AudioSource au_gameEndVictory;
	public AudioSource au_gameEndDefeat;
	public AudioSource au_menuClick;
	public AudioSource au_menuBackClick;
	public AudioSource au_crowd;
	public AudioSource au_entranceMusic;

	public static AudioHandler instance;

	void Awake() {
		if(instance) {
			DestroyImmediate(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	public void PlayMenuClick() {
		au_menuClick.Play();
	}

	public void PlayMenuBackClick() {
		au_menuBackClick.Play();
	}

	public void StartCrowd() {
		au_crowd.Play();
	}

	public void PauseCrowd() {
		au_crowd.Pause();
	}

	public void ContinueCrowd() {
		au_crowd.Play();
	}

	public void StopCrowd() {
		au_crowd.Stop();
	}

	public void StopAllSounds() {
		au_kick.Stop();
		au_defense.Stop();
		au_gameEndVictory.Stop();
		au_gameEndDefeat.Stop();
		au_menuClick.Stop();
		au_menuBackClick.Stop();
		au_crowd.Stop();
		au_entranceMusic.Stop();
	}

	public void PlayEntranceMusic() {
		// The menu scene is loaded again on returning from a level; music already playing goes on.
		if(!au_entranceMusic.isPlaying) {
			au_entranceMusic.Play();
		}
	}

	public void StopEntranceMusic() {
		au_entranceMusic.Stop();
	}
}
