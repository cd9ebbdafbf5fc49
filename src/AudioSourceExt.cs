using UnityEngine;

/// <summary>
/// An AudioSource with the fade state of its group.
/// </summary>
internal class AudioSourceExt
{
    public AudioSource source;
    public AudioState state;

    public AudioSourceExt(AudioSource source)
    {
        this.source = source;
        state = AudioState.NONE;
    }
}
