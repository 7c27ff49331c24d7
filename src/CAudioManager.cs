/*
 * Persistent audio singleton that loads every AudioClip under Resources "Audio/" into a name-keyed
 * dictionary, then plays them through one shared music source and one newly spawned source per
 * sound effect. Global volumes are read from or written to PlayerPrefs at startup. The final
 * volume of a source is the per-call base volume times the global music or sfx multiplier.
 * LateUpdate prunes finished effects except while effects are paused. Music methods other than
 * PlayMusic assume PlayMusic has already built the music source.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CAudioManager : MonoBehaviour {
	/// <summary>
	/// Filled by Awake; when unset, Inst creates a new GameObject whose added component registers
	/// itself here during its own Awake.
	/// </summary>
	static CAudioManager _inst;

	Dictionary<string, AudioClip> _clips;

	AudioSource _musicSource;
	float _currentMusicBasicVolume;

	List<AudioSource> _sfxSources;
	bool _sfxPaused;

	//adjust this value during entire game on persistent audiomanager
	public float _musicVolume = 1;
	public float _sfxVolume = 1;


    public static CAudioManager Inst
    {
        get
        {
			if (_inst == null) {
				GameObject go = new GameObject("AudioManager");
				return go.AddComponent<CAudioManager>();
			} else {
				return _inst;
			}
        }
    }

	void Awake() {
		// A second instance destroys its own GameObject, so only the first one keeps the clips and
		// state.
		if (_inst != null && _inst != this) {
			GameObject.Destroy(this.gameObject);
			return;
		}
		
		// Set before the PlayerPrefs block so that Inst there returns this object instead of
		// building another.
		_inst = this;

		
		_clips = new Dictionary<string, AudioClip>();
		_sfxSources = new List<AudioSource> ();
		AudioClip[] loadedObjects;
		loadedObjects = Resources.LoadAll<AudioClip>("Audio/");

		for (int i = 0; i < loadedObjects.Length; i++) {

			// Dictionary.Add throws on a duplicate key, so two clips sharing a name under Audio/
			// would end Awake at this point.
			_clips.Add(loadedObjects[i].name, loadedObjects[i]);
		}
		
		Debug.Log("audios loaded: " + loadedObjects.Length + " _clips added " + _clips.Count);

		// A stored value overrides the inspector default; when none is stored, the default is
		// saved instead.
		if (PlayerPrefs.HasKey ("_musicVolume")) {
			_musicVolume = PlayerPrefs.GetFloat ("_musicVolume");
		} else {
			PlayerPrefs.SetFloat("_musicVolume", Inst._musicVolume);
		}
		
		if (PlayerPrefs.HasKey ("_sfxVolume")) {
			_sfxVolume = PlayerPrefs.GetFloat ("_sfxVolume");
		} else {
			PlayerPrefs.SetFloat("_sfxVolume", Inst._sfxVolume);
		}

		DontDestroyOnLoad (this);
	}
	/// <summary>
	/// Destroy non-looping sfx when there is no sound playing anymore, so next time, we play a new audiosource
	/// </summary>
	public void LateUpdate() {
		// Paused sources report isPlaying as false, so pruning during a pause would destroy them.
		if (_sfxPaused)
			return;

		// Reverse iteration keeps indices valid after RemoveAt; null entries are sources destroyed
		// elsewhere.
		for (int i = _sfxSources.Count - 1; i >= 0; i--) {
			AudioSource a = _sfxSources[i];

			if (a == null) {
				_sfxSources.RemoveAt(i);
			} else if (!a.loop && !a.isPlaying) {
				Destroy(a.gameObject);
				_sfxSources.RemoveAt(i);
			}		
		}
	}

	public void PauseAll() {
		PauseMusic ();
		PauseSFX ();
	}

	public void ResumeAll() {
		ResumeMusic ();
		ResumeSFX ();
	}
	
	void BuildMusicSource() {
		GameObject ob = new GameObject ("Music source");
		_musicSource = ob.AddComponent<AudioSource> ();
		_musicSource.playOnAwake = false;
		ob.AddComponent<CDontDestroyOnLoad> ();
	}
	
	AudioSource BuildSfxSource(string name = "") {
		GameObject ob = new GameObject ("SFX_" + name);
		AudioSource aSource = ob.AddComponent<AudioSource> ();
		aSource.playOnAwake = false;
		return aSource;
	}


	// ############ MUSIC ############

	public void PlayMusic(string name, float volume = 1, bool loops = true, Transform parent = null, bool fadeInto = true, float fadeDuration = 2)	{
		if (_musicSource == null) {
			BuildMusicSource();
		}
		
		if (!_clips.ContainsKey (name))
			return;

		// Asking for the clip that is already loaded does nothing, so repeated calls don't restart
		// the track.
		if (_musicSource.clip != null && _musicSource.clip.name == name) {
			return;
		}

		// Kept so AdjustMusicVolume can rescale the current track by the new multiplier.
		_currentMusicBasicVolume = volume;
		
		// Crossfades only when a previous clip exists; the first track is assigned directly.
		if (fadeInto && _musicSource.clip != null) {
			StartCoroutine(Fade (_musicSource, name, _currentMusicBasicVolume * _musicVolume, fadeDuration, loops));
		} else {
			_musicSource.clip = _clips [name];
			_musicSource.volume = _currentMusicBasicVolume * _musicVolume;
			_musicSource.loop = loops;
		}

		_musicSource.transform.SetParent(parent);
		_musicSource.Play ();
	}

	public void PauseMusic() {
		_musicSource.Pause ();
	}
	public void ResumeMusic() {
		_musicSource.Play ();
	}
	public void ToggleMusic() {
		if (_musicSource.isPlaying) {
			_musicSource.Pause ();
		} else {
			_musicSource.UnPause ();
		}
	}
	public void StopMusic() {
		_musicSource.Stop ();
	}

	// ############ SFX ############

	/// <summary>
	/// Plays an SFX, returns the audiosource, so you can eventually stop them one by one, for another method like this see StopSFX.
	/// </summary>
	public AudioSource PlaySFX(string name, bool loops = false, bool playOne = false, float addedPitch = 0, Transform parent = null, float aVolume = 1) {
		if (!_clips.ContainsKey (name)) {
			return null;
		}
		
		// playOne removes every existing source of this clip before the new one is spawned.
		if (playOne) {
			StopSFX(name, true);
		}
		
		AudioSource aSource = BuildSfxSource(name);
		aSource.clip = _clips [name];

		aSource.loop = loops;
		aSource.volume = _sfxVolume * aVolume;

		// A new AudioSource starts at pitch 1, so an addedPitch of 0.2 gives 1.2.
		aSource.pitch += addedPitch;

		aSource.transform.SetParent(parent);
		aSource.Play ();

		_sfxSources.Add(aSource);

		return aSource;
	}
	
	public void PauseSFX() {
		_sfxPaused = true;
		
		for (int i = 0; i < _sfxSources.Count; i++) {
			if (_sfxSources[i] != null)
				_sfxSources[i].Pause();
		}
	}
	public void ResumeSFX() {
		_sfxPaused = false;
		
		for (int i = 0; i < _sfxSources.Count; i++) {
			if (_sfxSources[i] != null)
				_sfxSources[i].UnPause();
		}
	}
	public void ToggleSFX() {
		if (_sfxPaused) {
			ResumeSFX();
		} else {
			PauseSFX();
		}
	}
	
	public void StopSFX(string name, bool all = false) {
		for (int i = _sfxSources.Count - 1; i >= 0; i--) {
			AudioSource a = _sfxSources[i];

			// Scans from the newest entry, so without all only the most recently added matching
			// source is removed.
			if (a != null && a.clip != null && a.clip.name == name) {
				if (_sfxSources[i] != null)
					Destroy(a.gameObject);

				_sfxSources.RemoveAt(i);
				if (!all)
					return;
			}
		}
	}
	
	public void StopSFX(AudioSource source)
	{
		// Only sources registered by PlaySFX are found; any other source is left untouched.
		int index = _sfxSources.IndexOf(source);

		if (index < 0) {
			return;
		}
		
		Destroy(source.gameObject);
		_sfxSources.RemoveAt(index);
	}

	//fade coroutine
	public IEnumerator Fade( AudioSource aSource, string name, float finalVolume, float fadeDuration = 1.75f, bool loops = true) 
	{
		float time = 0.0f;
		// Each half takes half of fadeDuration: with 2 seconds, 1 second fades out to 0, the clip
		// is swapped, then 1 second fades in to finalVolume.
		float maxTime = fadeDuration/2.0f;
		float startVolume = aSource.volume;

		while (time/maxTime <= 1.0f) {
			time += Time.deltaTime;

			yield return new WaitForEndOfFrame();

			aSource.volume = Mathfx.Hermite(startVolume, 0, time/maxTime);
		}

		aSource.clip = _clips[name];
		aSource.loop = loops;
		aSource.Play ();

		time = 0;
		startVolume = 0;

		while (time/maxTime <= 1.0f) {
			time += Time.deltaTime;

			yield return new WaitForEndOfFrame();

			aSource.volume = Mathfx.Hermite(startVolume, finalVolume, time/maxTime);
		}

		yield return null;

	}


	public void AdjustMusicVolume(float aVolume) {
		// The slider value is inverted, doubled and clamped to 0..2: 0 gives 2, 0.5 gives 1, 1
		// gives 0.
		aVolume = 1.0f - aVolume;
		aVolume *= 2.0f;
		
		_musicVolume = Mathf.Clamp (aVolume, 0, 2);

		_musicSource.volume = _currentMusicBasicVolume * _musicVolume;
	}
	
	public void AdjustSfxVolume(float aVolume) {
		aVolume = 1.0f - aVolume;
		aVolume *= 2.0f;

		// Only effects spawned afterwards use the new value; playing sources keep their volume.
		_sfxVolume = Mathf.Clamp (aVolume, 0, 2.0f);
	}

}
