using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameMusic
{
    public int gameId;
    public AudioClip musicClip;
}

public class MusicManager : MonoBehaviour {

    private static MusicManager _instance;
    public static MusicManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject mManager = Instantiate(Resources.Load("_MusicManager", typeof(GameObject))) as GameObject;
                _instance = mManager.GetComponent<MusicManager>();
                if (_instance != null)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    [SerializeField]
    List<GameMusic> gameMusic;

    [SerializeField]
    AudioSource audioSource0;
    [SerializeField]
    AudioSource audioSource1;

    [SerializeField]
    float musicVolume;

    int currSource;

    Dictionary<int, GameMusic> gameMusicDict = new Dictionary<int, GameMusic>();

    int currSongId = -10;

    Coroutine crossFadeCoroutine;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);

            foreach (GameMusic gm in gameMusic)
            {
                gameMusicDict.Add(gm.gameId, gm);
            }

            currSource = 0;
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

    }

    public void PlayMusicForGameId(int songId)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        if(GlitchNative.IsMusicPlaying())
        {
            return;
        }
#endif

        if (currSongId == songId)
        {
            return;
        }
        currSongId = songId;

        AudioSource source, inUseSource;
        if (currSource == 0)
        {
            source = audioSource1;
            inUseSource = audioSource0;
        }
        else
        {
            source = audioSource0;
            inUseSource = audioSource1;
        }

        currSource = currSource == 0 ? 1 : 0;

        AudioClip mClip = gameMusicDict[songId].musicClip;
        source.loop = true;
        source.volume = 0.0f;
        source.clip = mClip;
        source.Play();
        if (crossFadingActive && crossFadeCoroutine != null)
        {
            this.StopCoroutine(crossFadeCoroutine);
        }
        crossFadeCoroutine = StartCoroutine(CrossFadeSources(source, inUseSource, 0.8f));
    }

    bool crossFadingActive = false;
    IEnumerator CrossFadeSources(AudioSource audioSource, AudioSource inUseAudioSource, float duration)
    {
        float fadeTimer = duration;
        crossFadingActive = true;

        while (fadeTimer > 0.0f)
        {
            fadeTimer -= Time.unscaledDeltaTime;
            audioSource.volume = (1.0f - fadeTimer / duration) * musicVolume;
            inUseAudioSource.volume = (fadeTimer / duration) * musicVolume;

            yield return null;
        }

        crossFadingActive = false;
    }
}
