/*
 * Plays, fades, stops and pauses clips by name through a pool of AudioSource components that it
 * adds to its own GameObject. Clips come from a list filled by the AudioClip overloads or loaded
 * from soundFolderPath through ObjectManager. Sources are matched back to a clip by the name of
 * the clip they currently hold. Play reuses the source already holding a clip, while PlayFX always
 * takes an idle or new one. MuteAll and UnMuteAll push one volume to every pooled source.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Ixrebex/Utils/Sound/SoundManager")]
public class SoundManager : MonoBehaviour
{
	//----- Private -----//
    List<AudioSource> source = new List<AudioSource>();
    
    //----- Load sound clips from Resources -----//
    //--- List of clips from resources ---//
    List<AudioClip> clips = new List<AudioClip>();
    
    //--- Enables sound manager to load music and sfx from folder ---//
    public string soundFolderPath = "Sounds";
    
    /// <summary>
    /// Volume used by Play and Create and pushed to every source by UnMuteAll and MuteAll;
    /// PlayWithVolume, PlayFX and the fades set their own.
    /// </summary>
    public float globalVolume = 1f;
   		
   	private bool muteAll = false;
   	/// <summary>
   	/// Starts at 0, so UnMuteAll before any MuteAll sets globalVolume to 0.
   	/// </summary>
   	private float previousVolume = 0;
   	
   	private static SoundManager mInstance;
    
	/// <summary>
	/// Unlike Singleton, searches only while the cached field is null. It tries an object named
	/// _SoundManager, then Resources path Prefabs/SoundManager, then a new GameObject with this
	/// component.
	/// </summary>
	public static SoundManager Instance
    {
        get
        {
            if ( mInstance == null )
            {
                GameObject go = GameObject.Find ( "_SoundManager" );
                if ( go == null )
                {
                    UnityEngine.Object prefab = ObjectManager.LoadResource("Prefabs/", "SoundManager");
                    if( prefab != null )
                    {
                        GameObject go2 = Instantiate(prefab) as GameObject;
                        go2.name = "_SoundManager";
                        mInstance = go2.GetComponent<SoundManager>();
                    }
                    else
                    {
                        GameObject newGo = new GameObject ( "_SoundManager" );
                        newGo.transform.position = Vector3.zero;
                        newGo.AddComponent<SoundManager> ();
                        mInstance = newGo.GetComponent<SoundManager>();
                    }
                }
                else
                {
                    mInstance = go.GetComponent <SoundManager> ();
                }
            }
            
            return mInstance;
        }
    }
    
    void Awake()
    {
    	// Any SoundManager that wakes takes over the static instance.
    	mInstance = this;
    	
    	// muteAll starts false, so only a globalVolume of 0 mutes here; MuteAll then saves 0 as
    	// previousVolume, and UnMuteAll restores 0.
    	if(globalVolume == 0 || muteAll == true)
    	{
    		MuteAll();
    	}
    }

	//============================== PLAY METHODS ==============================//
	// Play Normal
    public void Play(AudioClip clip)
    {
    	// The AudioClip overloads append the clip on every call, so it can appear several times;
    	// GetClip takes the last match.
    	AddClip(clip);
        Play(clip.name);
    }
    
    public void Play(AudioClip clip, bool loop)
    {
    	AddClip(clip);
        Play(clip.name, loop);
    }
    
    public void Play(AudioClip clip, bool loop, bool forceNewSource)
    {
    	AddClip(clip);
        Play(clip.name, loop, forceNewSource);
    }
    
    public void Play(string clip)
    {
        Play(clip, false);
    }
    
    public void Play(string clip, bool loop)
    {
    	Play (clip, loop, false);
    }
    
    /// <summary>
    /// If the name is in the clip list, this reuses the last source holding that clip, which
    /// restarts it. Otherwise, or when no source holds it, forceNewSource adds a new source, and
    /// false takes an idle or new one.
    /// </summary>
    public void Play(string clip, bool loop, bool forceNewSource)
    {
    	AudioSource temp = null;
    	
	    for (int i = 0; i < clips.Count; i++)
	    {
	        if (clips[i] != null && clip == clips[i].name)
	        {
	       		temp = GetSource (clip);
	        }
	    }
	    
	    if (temp == null)
	    {
	    	if (forceNewSource == true)
			{
				temp = ForceCreateNewSource();
			}
		    else
		    {
		    	temp = GetNextSource();
		    }
	    }
	    
	    if (temp != null)
        {
        	temp.playOnAwake = false;
            temp.loop = loop;
            // A failed load leaves a null clip on the source, and nothing plays.
            temp.clip = GetClip (clip);
            // Zero while muted, so this playback stays silent until UnMuteAll.
            temp.volume = globalVolume;
            
            if(temp.clip != null)
            {
            	temp.Play();
            }
        }
    }
    
    // Play With Volume
 	public void PlayWithVolume(AudioClip clip, float volume)
    {
    	AddClip(clip);
        PlayWithVolume(clip.name, volume);
    }
    
    public void PlayWithVolume(AudioClip clip, float volume, bool loop)
    {
    	AddClip(clip);
        PlayWithVolume(clip.name, volume, loop);
    }

    public void PlayWithVolume(string clip, float volume)
    {
        PlayWithVolume(clip, volume, false);
    }
    
    /// <summary>
    /// Chooses a source the way Play does without the forced option. The given volume replaces
    /// globalVolume, or is 0 while muted; UnMuteAll later sets globalVolume, not this value.
    /// </summary>
    public void PlayWithVolume(string clip, float volume, bool loop)
    {
    	AudioSource temp = null;
    	
    	for (int i = 0; i < clips.Count; i++)
	    {
	        if (clips[i] != null && clip == clips[i].name)
	        {
	       		temp = GetSource(clip);
	        }
	    }
	    
	    if (temp == null)
	    {
	    temp = GetNextSource();
	    }

	    if (temp != null)
	    {
            temp.clip = GetClip (clip);
            temp.volume = muteAll == true ? 0 : volume;
            temp.loop = loop;
            temp.playOnAwake = false;

            if(temp.clip != null)
            {
            	temp.Play();
            }
        }
    }

    public void PlayFX(AudioClip clip, float volume, bool loop)
    {
    	PlayFX(clip.name, volume, loop);
    }

    /// <summary>
    /// Never picks the source already holding the clip, so repeated calls layer the same clip on
    /// several sources without interrupting busy ones.
    /// </summary>
    public void PlayFX(string clip, float volume, bool loop)
    {
    	AudioSource temp = null;

	    if (temp == null)
	    {
	    	temp = GetNextSource();
	    }

	    if (temp != null)
	    {
            temp.clip = GetClip(clip);
            temp.volume = muteAll == true ? 0 : volume;
            temp.loop = loop;
            temp.playOnAwake = false;

            if (temp.clip != null)
            {
            	temp.Play();
            }
        }
    }

	//====================== Fade Methods ======================//
	public void FadeIn(AudioClip clip, float speed)
	{
		AddClip(clip);
		FadeIn(clip.name, speed);
	}
	
	public void FadeIn(string clip, float speed)
	{	
		StartCoroutine(FadeClipIn(clip, speed));
	}
	
	/// <summary>
	/// Raises the last matching source from 0 by speed once per frame and never starts playback.
	/// With speed 0.25 the frames set 0.25, 0.5, 0.75, 1.0 and 1.25, then the loop ends. While
	/// muted the loop still runs but the volume stays 0. A speed of zero or less runs until the
	/// source is destroyed.
	/// </summary>
	IEnumerator FadeClipIn(string clip, float speed)
	{
		AudioSource temp = null;
		temp = GetSource(clip);
		
		float volume = 0;

		if(temp != null)
		{
			temp.volume = volume;
			
			while(temp != null && volume <= 1)
			{
				volume += speed;
				if(muteAll != true)
				{
					temp.volume = volume;
				}
				yield return null;
			}
		}
	}

	public void FadeOut(AudioClip clip, float speed)
	{
		AddClip(clip);
		FadeOut(clip.name, speed);
	}
	
	public void FadeOut(string clip, float speed)
	{
		StartCoroutine(FadeClipOut(clip, speed));
	}

	/// <summary>
	/// Lowers the volume by speed per frame until it falls below 0.01, without stopping the source.
	/// From 1 with speed 0.3 the frames set 0.7, 0.4, 0.1 and -0.2. While muted it starts from 0,
	/// so the loop is skipped.
	/// </summary>
	IEnumerator FadeClipOut(string clip, float speed)
	{
		AudioSource temp = null;
		temp = GetSource(clip);
		
		float volume = 0;
		
		if(temp != null)
		{
			if(muteAll != true)
			{
				volume = temp.volume;
			}
			
			while(temp != null && volume >= 0.01f)
			{			
				volume -= speed;
				temp.volume = volume;
				
				yield return null;
			}
		}
	}

	//============================== OTHER METHODS ==============================//
	public void Create(AudioClip clip, bool loop)
	{
		AddClip(clip);
		Create(clip.name, loop);
	}
	
    /// <summary>
    /// Prepares a new source with the clip, loop flag and globalVolume but does not play it.
    /// </summary>
    public void Create(string clip, bool loop)
    {
    	AudioSource temp = null;
    	
    	temp = ForceCreateNewSource();

	    if (temp != null)
        {
        	temp.playOnAwake = false;
            temp.loop = loop;
            temp.clip = GetClip (clip);
            temp.volume = globalVolume;
        }
    }
    
    /// <summary>
    /// An entry destroyed elsewhere tests null, so the count falls short of the list size and an
    /// error is logged.
    /// </summary>
    public void StopAllSources ()
    {
    	int cleared = 0;
		for (int i = 0; i < source.Count; i++)
		{
			if(source[i] != null)
			{
				source[i].Stop();
				cleared++;
			}
		}
		
		if(cleared == source.Count)
		{
			Debug.Log("All AudioSources stopped.");
		}
		else
		{
			Debug.LogError("SoundManager done goofed! Not all AudioSources were stopped!");
		}
    }

	public void Stop(AudioClip clip)
	{
		Stop (clip.name);
	}

    /// <summary>
    /// Stop and Pause affect only the last source holding that name; other copies, such as those
    /// left by PlayFX, keep playing.
    /// </summary>
    public void Stop(string clip)
    {
    	AudioSource temp = null;
	    temp = GetSource(clip);

    
	    if (temp != null)
	    {
        	temp.Stop();
        }
    }

	public void Pause(AudioClip clip)
	{
		Pause (clip.name);
	}

    public void Pause(string clip)
    {
    	AudioSource temp = null;
	    temp = GetSource (clip);

	    if (temp != null)
	    {
        	temp.Pause();
        }
    }
    
    //============================== LOADING/SWAP METHODS ==============================//
    private AudioClip GetClip(string clip)
    {
        AudioClip temp = null;
        bool isPresent = false;

        // Takes the last non-null clip with this name.
        for (int i = 0; i < clips.Count; i++)
        {
            if (clips[i] != null && clips[i].name == clip)
            {
                temp = clips[i];
                isPresent = true;
            }
        }

        // On a miss, "Sounds" and "Hit" load Sounds/Hit. The result is appended even when null,
        // and null entries never match, so a missing name reloads on each call.
        if (isPresent == false)
        {
        	Debug.Log("New AudioClip loaded.");
            temp = ObjectManager.LoadResource(soundFolderPath + "/", clip) as AudioClip;
            clips.Add(temp);
        }

        if (temp == null)
        {
            Debug.LogError("Unable to find clip by the name " + clip);
        }

        return temp;
    }

	private void AddClip(AudioClip clip)
	{
		clips.Add(clip);
	}
	
    /// <summary>
    /// Takes the last non-null source that is not playing, which includes a paused one. If the pool
    /// is empty or every source is busy, it adds a new AudioSource.
    /// </summary>
    private AudioSource GetNextSource ()
    {
        AudioSource temp = null;
        bool isFound = false;

		if(source != null && source.Count > 0)
        {
			for (int i = 0; i < source.Count; i++)
			{
                if (source[i] != null && source[i].isPlaying == false)
				{
                    temp = source[i];
                    isFound = true;
        	    }
			}
        }

        if (isFound == false)
        {
        	Debug.Log("New AudioSource created.");
           	temp = this.gameObject.AddComponent<AudioSource>();
           	source.Add(temp);
        }
        
        if (temp == null)
        {
            Debug.LogWarning("There is no hope for you.");
        }
        
        return temp;
    }
    
    /// <summary>
    /// Adds a component even when idle sources exist, so the pool grows by one per call.
    /// </summary>
    private AudioSource ForceCreateNewSource ()
    {
    	AudioSource temp = null;
    	
       	Debug.Log("New AudioSource FORCEFULLY created.");
    	
    	temp = this.gameObject.AddComponent<AudioSource>();
    	source.Add(temp);
    	
    	return temp;
    }

	// Source retrieval
	public AudioSource GetSource(AudioClip clip)
    {
    	return GetSource(clip.name);
    }
    
	/// <summary>
	/// Returns the last source whose current clip has this name, or null; a source given another
	/// clip no longer answers to the old name.
	/// </summary>
	public AudioSource GetSource(string clip)
    {
    	AudioSource temp = null;

	    for (int i = 0; i < source.Count; i++)
	    {
	        if (source[i] != null && source[i].clip != null && source[i].clip.name == clip)
	        {
	            temp = source[i];
	        }
	    }

        return temp;
    }

	// Destroy everything.
    public void ClearAllSources()
    {
    	// Fades are halted so that no coroutine keeps writing to a source that is being destroyed.
    	StopAllSources();
    	StopAllCoroutines();
    	
		int cleared = 0;
		
		for (int i = 0; i < source.Count; i++)
		{
			if(source[i] != null)
			{
				Destroy(source[i]);
				cleared++;
			}
		}
		
		if(cleared == source.Count)
		{
			Debug.Log("AudioSources cleared.");
			source.Clear();
		}
		else
		{
			Debug.LogError("SoundManager done goofed! Not all AudioSources were destroyed!!!");
		}
    }
    
    /// <summary>
    /// ObjectManager's cache still lists these clips, but destroyed objects compare equal to null
    /// there, so a later lookup loads them again.
    /// </summary>
    private void ClearAllClips()
    {
		int cleared = 0;
		
		for (int i = 0; i < clips.Count; i++)
		{
			if(clips[i] != null)
			{
				
				Destroy(clips[i]);
				cleared++;
			}
		}
		
		if(cleared == clips.Count)
		{
			Debug.Log("AudioClips cleared.");
			clips.Clear();
		}
    }

	public void MuteAll()
	{
		// Saved only when not muted yet, so a second call keeps the volume UnMuteAll restores.
		if(muteAll == false)
		{
			previousVolume = globalVolume;
		}
		globalVolume = 0;
		muteAll = true;
		UpdateSources();
	}
	
	public void UnMuteAll()
	{
		globalVolume = previousVolume;
		muteAll = false;
		UpdateSources();
	}
	
	/// <summary>
	/// Replaces any per-source volume set by PlayWithVolume, PlayFX or a fade.
	/// </summary>
	private void UpdateSources()
	{
		for (int i = 0; i < source.Count; i++)
		{
			if(source[i] != null)
			{
				source[i].volume = globalVolume;
			}
		}
	}
    
    void OnDestroy()
    {
        ClearAllClips();
        ClearAllSources();
        StopAllCoroutines();
    }
}
