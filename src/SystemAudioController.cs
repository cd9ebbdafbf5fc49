/*
 * Plays named sound clips through one AudioSource per group index, built from the inspector list
 * in Awake. Instance loads and instantiates the _SystemAudioController prefab from Resources when
 * no instance exists. Awake sets instance unconditionally, so the copy whose Awake ran last is the
 * one used.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemAudioController : MonoBehaviour {

    public static SystemAudioController instance;

    [SerializeField] AudioNameClip[] audioClips;

    public static SystemAudioController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject mManager = Instantiate(Resources.Load("_SystemAudioController", typeof(GameObject))) as GameObject;
                instance = mManager.GetComponent<SystemAudioController>();
                if (instance != null)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }

            return instance;
        }
    }

    void Awake () {
        instance = this;

        foreach (AudioNameClip audioClip in audioClips)
        {
            // A repeated name keeps its first clip; clips that share a group index share one added
            // AudioSource.
            if (audioClip != null && !audioClipDict.ContainsKey(audioClip.name))
            {
                audioClipDict.Add(audioClip.name, audioClip.clip);
            }
            if (!audioSourceDict.ContainsKey(audioClip.groupIdx))
            {
                AudioSource source = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
                AudioSourceExt sourceExt = new AudioSourceExt(source);
                audioSourceDict.Add(audioClip.groupIdx, sourceExt);
            }

            // TryAdd likewise keeps the first group for a repeated name.
            audioGroupsIdxs.TryAdd(audioClip.name, audioClip.groupIdx);
        }
    }

    public void PlayOneShot(string audioClipName)
    {
        // An unknown name throws KeyNotFoundException at this lookup.
        int idx = audioGroupsIdxs[audioClipName];
		AudioSource audioSource = audioSourceDict[idx].source;

        // PlayOneShot lets clips in the same group overlap on one source.
        audioSource.PlayOneShot(audioClipDict[audioClipName]);
    }
    /// <summary>
    /// Field initializers run before Awake, so these dictionaries already exist when Awake fills
    /// them.
    /// </summary>
    Dictionary<string, AudioClip> audioClipDict = new Dictionary<string, AudioClip>();
    Dictionary<int, AudioSourceExt> audioSourceDict = new Dictionary<int, AudioSourceExt>();
    Dictionary<string, int> audioGroupsIdxs = new Dictionary<string, int>();
}
