using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

// Interface sounds, a mini-game's sound, the bumpers and the music.
public class SoundTests : GameTest
{
    private string[] OneShots(string prefix)
    {
        return Log.Split('\n').Where(l => l.StartsWith("[Audio] PlayOneShot " + prefix)).Select(l => l.Trim().Split(' ').Last()).ToArray();
    }

    [Fact]
    public void EachInterfaceButtonPlaysItsSound()
    {
        GUIAudioController gui = SceneObject("Menu", null, typeof(GUIAudioController)).GetComponent<GUIAudioController>();
        gui.PlayButtonClicked();
        gui.PlayItemBought();
        gui.PlayItemUnavailable();

        Assert.Equal(new[] { "ButtonClick", "ItemBought", "ItemUnavailable" }, OneShots(""));
        Assert.Single(Object.FindObjectsOfType<SystemAudioController>());
    }

    [Fact]
    public void AMiniGamePlaysItsGroupsVoiceLinesAndFades()
    {
        OpenMiniGame<PancakeControl>(GameIdList.ePancake);
        MiniGameAudioControl audio = Object.FindObjectOfType<MiniGameAudioControl>();

        // An idle group starts; a busy one only takes the settings.
        AudioSource jump = audio.Play("Jump");
        Assert.True(jump.isPlaying);
        Assert.Null(audio.Play("Land", true, 2f, true, 0.5f));
        Assert.Equal(("Land", 2f, true, 0.5f), (jump.clip.name, jump.pitch, jump.loop, jump.volume));
        audio.PlayOneShot("Land");
        Assert.Equal(new[] { "Land" }, OneShots("Land"));

        // loop counts from Play: the ended clip's group is idle again, and a looping clip plays past its length.
        Frames(75);
        Assert.Same(jump, audio.Play("Land", true, 2f, true, 0.5f));
        Frames(75);
        Assert.True(jump.isPlaying);

        // A fade is shortened by the volume: half volume is silent first.
        AudioSource engine = audio.Play("Engine", true);
        audio.FadeOutClip("Land");
        audio.FadeOutClip("Engine");
        Frames(12);
        Assert.Equal(0, jump.volume);
        Assert.True(engine.volume > 0);
        Frames(10);
        Assert.Equal(0, engine.volume);

        // A long frame ends a fade instead of passing its end.
        audio.FadeInClip("Engine");
        Frames(5, 0.2f);
        Assert.Equal(1, engine.volume);
        audio.FadeOutClip("Engine");
        Frames(5, 0.2f);
        Assert.Equal(0, engine.volume);

        // Bonus lines come as a bag: each of the three once before any repeats.
        for (int i = 0; i < 6; i++) audio.PlayBonusSound();
        Frames(40);
        string[] bonus = OneShots("Bonus");
        Assert.Equal(3, bonus.Take(3).Distinct().Count());
        Assert.Equal(3, bonus.Skip(3).Distinct().Count());

        LanguageManager.Instance.CurrentlyLoadedCulture.languageCode = "de";
        try
        {
            audio.PlayBonusSound();
            audio.PlayStartGameSound();
            audio.PlayEndGameSound();
            Frames(40);
            Assert.Equal(6, OneShots("Bonus").Length);
            Assert.Empty(OneShots("Start"));
            Assert.Empty(OneShots("End"));
        }
        finally
        {
            LanguageManager.Instance.CurrentlyLoadedCulture.languageCode = "en";
        }
    }

    [Fact]
    public void BothBumpersPlayWithCameraAndTitleCardHiddenBetween()
    {
        GameObject camera = SceneObject("Camera", null, typeof(Camera));
        GameObject titleCard = SceneObject("TitleCardCanvas", null, typeof(Canvas));
        SceneObject("MoviePlayer", null, typeof(MoviePlayer));

        Assert.Contains("PlayFullScreenMovie cnbumper.mp4", Log);
        Assert.DoesNotContain("glitchbumper", Log);
        Assert.False(camera.activeSelf || titleCard.activeSelf);
        Frames(1);
        Assert.Contains("PlayFullScreenMovie glitchbumper.mp4", Log);
        Assert.True(camera.activeSelf && titleCard.activeSelf);
    }

    [Fact]
    public void MusicCrossFadesToTheGamesClipOnce()
    {
        MusicManager music = MusicManager.Instance;
        AudioSource first = Get<AudioSource>(music, "audioSource0"), second = Get<AudioSource>(music, "audioSource1");

        music.PlayMusicForGameId((int)GameIdList.ePancake);
        Assert.Equal("Music_Pancake", second.clip.name);
        Assert.True(second.isPlaying && second.loop);
        Frames(24);
        Assert.Equal(0.4f, second.volume, 2);
        Assert.Equal(0.4f, first.volume, 2);
        Frames(26);
        Assert.Equal(0, first.volume);
        Assert.Equal(0.8f, second.volume, 1);

        music.PlayMusicForGameId((int)GameIdList.ePancake);
        Frames(5);
        Assert.Null(first.clip);
        Assert.Equal(0, first.volume);
        Assert.Equal(0.8f, second.volume, 1);
    }
}
