/*
 * Plays game sound through three AudioSources: a background track, plus two sources for
 * overlapping one-shot effects, one for UI sounds and one for in-game object sounds. Callers reach
 * it through the static instance and choose a clip by enum value. Every play or resume call first
 * checks the GameManager audio flag. Pause and stop calls ignore that flag.
 */
using UnityEngine;

//game audio
public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it is null until this component has awoken; if several exist, the last one
	/// to wake replaces the others.
	/// </summary>
	public static AudioManager instance;
	
	public enum ObjAudioTypeEnum
	{
		PlayerClick,
		PlayerKnockDie,
		PlayerBurnDie,
		GalaxyLight,
		GetEnergy,
	}
	
	public enum UIAudioTypeEnum
	{
		ColdCountDown,
		ClickButton,
		StartButtonClick,
		PlanetUnlock,
	}

	[SerializeField]
	AudioSource uiAudioSource;
	[SerializeField]
	AudioSource objAudioSource;
	[SerializeField]
	AudioSource backGroundAudioSource;
	[SerializeField]
	AudioClip backGroundAudio;
	[SerializeField]
	AudioClip playerClickAudio;
	[SerializeField]
	AudioClip playerKnockDieAudio;
	[SerializeField]
	AudioClip playerBurnDieAudio;
	[SerializeField]
	AudioClip galaxyLightAudio;
	[SerializeField]
	AudioClip getEnergyAudio;
	[SerializeField]
	AudioClip coldCountDownAudio;
	[SerializeField]
	AudioClip clickButtonAudio;
	[SerializeField]
	AudioClip startButtonClickAudio;
	[SerializeField]
	AudioClip planetUnlockAudio;

	void Awake()
	{
		instance=this;
	}
	
	/// <summary>
	/// The first call assigns the background clip and starts it. Later calls start it only when it
	/// is not already playing, so repeated calls never restart the track from the beginning.
	/// </summary>
	public void PlayBackGroundMusic()
	{
		if(!GameManager.GetInstance().AudioEnable)
		{
			return;
		}

		if(backGroundAudioSource.clip==null)
		{
			backGroundAudioSource.clip=backGroundAudio;
			backGroundAudioSource.Play();
		}
		else
		{
			if(!backGroundAudioSource.isPlaying)
			{
				backGroundAudioSource.Play();
			}
		}
	}
	
	/// <summary>
	/// PlayOneShot lets clips overlap on the single UI source, so StopUIAudio, PauseUIAudio and
	/// ResumeUIAudio act on every UI sound at once.
	/// </summary>
	public void PlayUIAudio(UIAudioTypeEnum audioEnum)
	{
		if(!GameManager.GetInstance().AudioEnable)
		{
			return;
		}

		switch (audioEnum) 
		{
		case UIAudioTypeEnum.ColdCountDown:
			uiAudioSource.PlayOneShot(coldCountDownAudio);
			break;
		case UIAudioTypeEnum.ClickButton:
			uiAudioSource.PlayOneShot(clickButtonAudio);
			break;
		case UIAudioTypeEnum.StartButtonClick:
			uiAudioSource.PlayOneShot(startButtonClickAudio);
			break;
		case UIAudioTypeEnum.PlanetUnlock:
			uiAudioSource.PlayOneShot(planetUnlockAudio);
			break;
		}
	}
	
	public void StopUIAudio()
	{
		uiAudioSource.Stop();
	}

	public void PauseUIAudio()
	{
		uiAudioSource.Pause();
	}

	/// <summary>
	/// Resumes the one-shot sounds paused by PauseUIAudio.
	/// </summary>
	public void ResumeUIAudio()
	{
		uiAudioSource.UnPause();
	}

	public void PauseBackAudio()
	{
		backGroundAudioSource.Pause();
	}
	
	/// <summary>
	/// Unlike PauseBackAudio, this is gated by the audio flag, so with audio disabled the track
	/// stays paused.
	/// </summary>
	public void ResumeBackAudio()
	{
		if(!GameManager.GetInstance().AudioEnable)
		{
			return;
		}
		backGroundAudioSource.Play();
	}
	
	/// <summary>
	/// Object sounds use their own source, so stopping them with StopObjAudio leaves UI sounds and
	/// music untouched.
	/// </summary>
	public void PlayObjAudio(ObjAudioTypeEnum audioEnum)
	{
		if(!GameManager.GetInstance().AudioEnable)
		{
			return;
		}

		switch (audioEnum) 
		{
		case ObjAudioTypeEnum.GalaxyLight:
			objAudioSource.PlayOneShot(galaxyLightAudio);
			break;
		case ObjAudioTypeEnum.GetEnergy:
			objAudioSource.PlayOneShot(getEnergyAudio);
			break;
		case ObjAudioTypeEnum.PlayerBurnDie:
			objAudioSource.PlayOneShot(playerBurnDieAudio);
			break;
		case ObjAudioTypeEnum.PlayerClick:
			objAudioSource.PlayOneShot(playerClickAudio);
			break;
		case ObjAudioTypeEnum.PlayerKnockDie:
			objAudioSource.PlayOneShot(playerKnockDieAudio);
			break;
		}
	}
	
	public void StopObjAudio()
	{
		objAudioSource.Stop();
	}

	/// <summary>
	/// Halts each source that is currently playing. The background clip stays assigned, so
	/// PlayBackGroundMusic later takes its not-playing branch and calls Play again.
	/// </summary>
	public void StopAudio()
	{
		if(backGroundAudioSource.isPlaying)
		{
			backGroundAudioSource.Stop();
		}

		if(uiAudioSource.isPlaying)
		{
			uiAudioSource.Stop();
		}

		if(objAudioSource.isPlaying)
		{
			objAudioSource.Stop();
		}
	}
}
