/*
 * Plays sound through an AudioSource added on first use. Volume is scaled by maxVolume and by the
 * player's sound or music setting, depending on type. PlayOneShot uses priorities: a busy source
 * accepts a new one-shot only if it outranks the last one and sound volume is above zero.
 */
using UnityEngine;

public class SoundFXController : MonoBehaviour {

	public SoundType type;
	
	public bool playOnAwake;
	
	public bool loop;
	
	public AudioClip clip;
	public float maxVolume = 1.0f;
	
	public string sourceName = "default";
	
	private int currentPriority = 0;
	
	private AudioSource adSource;
	
	public float Volume
	{
		get
		{
			return AdSource.volume;
		}
		set
		{
			// The getter returns the scaled value, so setting 0.5 with maxVolume 0.8 reads back
			// 0.4.
			AdSource.volume = value * maxVolume;
		}
	}
	
	public bool IsPlaying
	{
		get
		{
			return AdSource.isPlaying;
		}
	}
	
	/// <summary>
	/// Any member may create the component here, and playOnAwake and loop are copied from the
	/// fields only at that moment.
	/// </summary>
	public AudioSource AdSource
	{
		get
		{
			if(adSource == null)
			{
				adSource = gameObject.AddComponent<AudioSource>();
				
				
				adSource.rolloffMode = AudioRolloffMode.Linear;
				
				adSource.playOnAwake = playOnAwake;
				
				adSource.loop = loop;
			}
			return adSource;
		}
	}
	
	void Awake()
	{
		if(clip)
		{
			AdSource.clip = clip;
		}
		
		if(playOnAwake)
		{
			if(type == SoundType.SFX)
			{
				Volume = PlayerStoreData.Instance.settings.sound;
			}
			else
			{
				Volume = PlayerStoreData.Instance.settings.music;
			}
						
			if(loop)
			{
				AdSource.Play();
			}
			else
			{
				AdSource.PlayOneShot(clip);
			}
		}
	}
	
	public void PlayOneShot(AudioClip clip,int priority = 0)
	{
		if(!AdSource.isPlaying || (priority > currentPriority && PlayerStoreData.Instance.settings.sound > 0) )
		{
			if(type == SoundType.SFX)
			{
				AdSource.volume = maxVolume*PlayerStoreData.Instance.settings.sound;
			}
			else
			{
				AdSource.volume = maxVolume*PlayerStoreData.Instance.settings.music;
			}
			
			AdSource.PlayOneShot(clip);
			
			// currentPriority stays set after the sound ends. Once the source stops, any priority
			// plays again.
			currentPriority = priority;
		}
	}
	
	public void Play()
	{
		if(clip)
		{
			if(type == SoundType.SFX)
			{
				AdSource.volume = maxVolume*PlayerStoreData.Instance.settings.sound;
			}
			else
			{
				AdSource.volume = maxVolume*PlayerStoreData.Instance.settings.music;
			}
			AdSource.Play();
		}
	}
}
