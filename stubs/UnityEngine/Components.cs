// Stand-in for the Unity engine (the host program, not rebuilt): camera, canvas, UI and audio
// components. Nothing is drawn or heard; a one-shot sound is written to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] private float m_Volume = 1;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch = 1;
        public bool loop;
        private float playedAt = -1;
        private bool looping;

        // A source played looping plays until stopped, another for its clip's length; loop counts from Play.
        public bool isPlaying
        {
            get { return playedAt >= 0 && (looping || clip != null && Time.unscaledTime < playedAt + clip.length); }
        }

        public void Play()
        {
            playedAt = Time.unscaledTime;
            looping = loop;
        }

        public void PlayOneShot(AudioClip clip) { Debug.Log("[Audio] PlayOneShot " + (clip == null ? "null" : clip.name)); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke() { foreach (Action call in listeners.ToList()) call(); }
        }
    }
}
