using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// Fade state of a group's source. Changing it from another call ends a running fade loop.
/// </summary>
enum AudioState
{
    NONE,
    FADING_IN,
    FADING_OUT
}

/// <summary>
/// Clips with the same groupIdx share one AudioSource.
/// </summary>
[System.Serializable]
public class AudioNameClip
{
    public string name;
    public AudioClip clip;
    public int groupIdx;
}

/// <summary>
/// Class to use for voice lines on any mini game, comes with plenty of functions depending on your needs.
/// </summary>
/// <remarks>
///	Use:
///		Create a MiniGameAudioControl gameobject, at the same children level as GameController.
///		Open the Inspector, and on Audio Clips, populate the list you're going to use.
///		Name them accordingly and add the reference for the audio, also add the group of the audio
///		{ -- For more info about Audio Sources: https://docs.unity3d.com/ScriptReference/AudioSource.html -- }
///		Afterwards, you can call the methods you need, keep in mind the names for each clip placed and the coroutine to fade in / out.
/// </remarks>
public class MiniGameAudioControl : MonoBehaviour
{
    #region Audio mood Clips
    
    [SerializeField]
    AudioClip[] BonusClips;
    [SerializeField]
    AudioClip[] StartGameClips;
    [SerializeField]
    AudioClip[] EndGameClips;

    AudioSource VOsource;
    #endregion

    [SerializeField]
    AudioNameClip[] audioClips;

    bool paused;

    Dictionary<string, AudioClip> audioClipDict = new Dictionary<string, AudioClip>();

    Dictionary<int, AudioSourceExt> audioSourceDict = new Dictionary<int, AudioSourceExt>();

    Dictionary<string, int> audioGroupsIdxs = new Dictionary<string, int>();
    
    float audioFadeDuration = 0.35f;

    List<AudioClip> BonusClipBag;

    void Awake()
    {
        //Add the clip to the dictionary
        foreach(AudioNameClip clipNameRef in audioClips)
        {
            
            // For a duplicate name, the first clip wins.
            if(clipNameRef != null && !audioClipDict.ContainsKey(clipNameRef.name))
            {
                audioClipDict.Add(clipNameRef.name, clipNameRef.clip);
			}
            //Add the audiosource to the dictionary
            if (!audioSourceDict.ContainsKey(clipNameRef.groupIdx))
            {
                // One AudioSource is created per distinct groupIdx.
                AudioSource source = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            	AudioSourceExt sourceExt = new AudioSourceExt(source);
            	audioSourceDict.Add(clipNameRef.groupIdx, sourceExt);
            }
            

            audioGroupsIdxs.TryAdd(clipNameRef.name, clipNameRef.groupIdx);
        }

        // A separate source is used for voice lines, so group fades never change their volume.
        VOsource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        VOsource.volume = 1;
        BonusClipBag = new List<AudioClip>();
        BonusClipBag.AddRange(BonusClips);
    }

    #region Play audio mood
    /// <summary>
    /// Plays the part of bonus sounds
    /// </summary>
    public void PlayBonusSound()
    {
        // Voice lines play only when the loaded culture is English.
        if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode.Equals("en"))
        {
            if (BonusClips.Length == 0) return;

            // Works as a bag: every bonus clip plays once before any repeats, and the bag refills
            // when empty.
            if (BonusClipBag.Count == 0)
            {
                BonusClipBag.AddRange(BonusClips);
            }
            int rand = Random.Range(0, BonusClipBag.Count);
            var bonusClip = BonusClipBag[rand];
            BonusClipBag.RemoveAt(rand);
            Timer.DelayedExecute(
                () =>
                {
                    VOsource.PlayOneShot(bonusClip);
                }
			, 0.5f, true);
        }
    }

    /// <summary>
    /// Plays the part of starting instructions of thing to do sounds
    /// </summary>
    public void PlayStartGameSound()
    {
        if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode.Equals("en"))
        {
            if (StartGameClips.Length == 0) return;
            // Start and end clips are drawn with repeats allowed, unlike bonus clips.
            int rand = Random.Range(0, StartGameClips.Length);
            Timer.DelayedExecute(
                () =>
                {
                    VOsource.PlayOneShot(StartGameClips[rand]);
                }
			, 0.5f, true);
        }
    }

    /// <summary>
    /// Plays the part of Ending game sounds
    /// </summary>
    public void PlayEndGameSound()
    {
        if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode.Equals("en"))
        {
            if (EndGameClips.Length == 0) return;
            int rand = Random.Range(0, EndGameClips.Length);
            Timer.DelayedExecute(
                () =>
                {
                    VOsource.PlayOneShot(EndGameClips[rand]);
                }
			, 0.5f, true);
        }
    }
    #endregion

    #region Audio Mixer
    /// <summary>
    /// Plays the specified Clip, on the audio source of the group it belongs to
    /// </summary>
    public AudioSource Play(string audioClipName, bool loop = false, float pitch = 1f, bool changeVolume = true, float volume = 1f)
    {
        int groupIdx = audioGroupsIdxs[audioClipName];
        AudioSourceExt sourceExt = audioSourceDict[groupIdx];
        AudioSource source = audioSourceDict[groupIdx].source;

        // Setting NONE ends any fade running on this group. Volume then stays where the fade left
        // it unless changeVolume is set.
        sourceExt.state = AudioState.NONE;

        source.pitch = pitch;
        source.loop = loop;
        if (changeVolume)
            source.volume = volume;
        source.clip = audioClipDict[audioClipName];

        // When the group is already playing, the settings are applied but playback is not started,
        // and null is returned.
        if (source.isPlaying) return null;
        
        source.Play();

        return source;
    }

    /// <summary>
    /// Plays the specified Clip one shot, on the audio source of the group it belongs to
    /// </summary>
    public void PlayOneShot(string audioClipName)
    {
        int groupIdx = audioGroupsIdxs[audioClipName];
        AudioSource source = audioSourceDict[groupIdx].source;
        // Layers the clip over whatever the group source is playing, using that source's current
        // volume and pitch.
        source.PlayOneShot(audioClipDict[audioClipName]);
    }

    ///<summary>
    /// Fades in/out according to the parameter audios once a pause is done 
    ///</summary>
    public void GamePaused(bool paused)
    {
        // This flag also blocks new clip fades while paused, and ends the pause fade going the
        // other way.
        this.paused = paused;
        foreach (KeyValuePair<int, AudioSourceExt> audioSource in audioSourceDict)
        {
            AudioSourceExt sourceExt = audioSource.Value;

            if (paused)
            {
                // Only sources playing at this moment are faded. Pause fades use unscaled time.
                if (sourceExt.source.isPlaying)
                    StartCoroutine(PauseFadeOut(sourceExt));
            }
            else
            {
                if (sourceExt.source.isPlaying)
                    StartCoroutine(PauseFadeIn(sourceExt));
            }
        }
    }
    #endregion

    #region FadeOut/FadeIn funcs
    //Fade in and Fade  Coroutine functions
    /// <summary>
    /// Fades out a clip given a duration
    /// </summary>
    public void FadeOutClip(string audioClipName, float fadeDuration = 0.35f, bool onlyIfPlaying = false)
    {
        int groupIdx = audioGroupsIdxs[audioClipName];
        AudioSourceExt source = audioSourceDict[groupIdx];

        if (onlyIfPlaying && !source.source.isPlaying) return;

        StartCoroutine(FadeOutClipRoutine(source, fadeDuration));
    }

    /// <summary>
    /// Fades in a clip given a duration
    /// </summary>
    public void FadeInClip(string audioClipName, float fadeDuration = 0.35f, bool onlyIfPlaying = false)
    {
        int groupIdx = audioGroupsIdxs[audioClipName];
        AudioSourceExt source = audioSourceDict[groupIdx];

        if (onlyIfPlaying && !source.source.isPlaying) return;

        StartCoroutine(FadeInClipRoutine(source, fadeDuration));
    }

    IEnumerator FadeOutClipRoutine(AudioSourceExt audioSource, float fadeDuration)
    {
        if (audioSource.state != AudioState.FADING_OUT && !paused)
        {
            audioSource.state = AudioState.FADING_OUT;
            float duration = fadeDuration;
            // The fade is shortened in proportion to the current volume, so volume 0.5 with 0.35 s
            // gives 0.175 s.
            if (audioSource.source.volume < 0.99)
            {
                duration = fadeDuration * audioSource.source.volume;
            }

            float fadeTimer = duration;
            // Ends when another call changes the state or the volume drops to 0.01. Volume is
            // snapped to 0 only if this fade was not interrupted.
            while (audioSource.state == AudioState.FADING_OUT && audioSource.source.volume > 0.01)
            {
                audioSource.source.volume = Mathf.Pow(fadeTimer / fadeDuration,2f);
                fadeTimer -= Time.smoothDeltaTime;
                fadeTimer = fadeTimer < 0 ? 0 : fadeTimer;

                yield return null;
            }
            if (audioSource.state == AudioState.FADING_OUT)
                audioSource.source.volume = 0;

            audioSource.state = AudioState.NONE;
        }
    }

    IEnumerator FadeInClipRoutine(AudioSourceExt audioSource, float fadeDuration)
    {
        if (audioSource.state != AudioState.FADING_IN && !paused)
        {
            audioSource.state = AudioState.FADING_IN;
            float duration = fadeDuration;
            
            // The fade is shortened by the volume already present, so volume 0.6 gives 0.35 × 0.4
            // = 0.14 s.
            if(audioSource.source.volume > 0.01)
            {
                duration = fadeDuration * (1 - audioSource.source.volume);
            }

            float fadeTimer = duration;
            while (audioSource.state == AudioState.FADING_IN && audioSource.source.volume < 0.99)
            {
                audioSource.source.volume = 1 - Mathf.Pow(fadeTimer / fadeDuration,2f);
                fadeTimer -= Time.smoothDeltaTime;
                fadeTimer = fadeTimer < 0 ? 0 : fadeTimer;

                yield return null;
            }
            if (audioSource.state == AudioState.FADING_IN)
                audioSource.source.volume = 1;

            audioSource.state = AudioState.NONE;
        }
    }

    IEnumerator PauseFadeOut(AudioSourceExt audioSource)
    {
        // Fades linearly to 0 over 0.35 s, and stops early if the pause is lifted.
        float timer = audioFadeDuration;

        while (paused && timer > 0)
        {
            timer -= Time.unscaledDeltaTime;

            //Avoid negative time on inspector
            timer = timer < 0 ? 0 : timer;
            
            audioSource.source.volume = timer / audioFadeDuration;
            
            yield return null;
        }
    }
    IEnumerator PauseFadeIn(AudioSourceExt audioSource)
    {
        float timer = audioFadeDuration;

        while (!paused && timer > 0)
        {
            timer -= Time.unscaledDeltaTime;

            //Avoid negative time on inspector
            timer = timer < 0 ? 0 : timer;

            // Always ends at volume 1, whatever the volume was before the pause.
            audioSource.source.volume = 1 - (timer / audioFadeDuration);
            

            yield return null;
        }
    }
    #endregion
}
