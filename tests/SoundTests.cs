/*
 * Tests how SoundManager handles AudioSources on its own object. Play reuses the source bound to a
 * clip name, PlayFX takes a finished or new source, and Create makes one ahead of time; fades,
 * muting, clearing and the PlaySound component are covered as well. Sound boots and waits one
 * frame before handing out the manager. Sources counts the AudioSource components on the manager,
 * which is how the tests tell reuse from creation.
 */
using UnityEngine;
using Xunit;

public class SoundTests : World
{
    const string Song = "SpaceAdventure", Shot = "EnergyRifle_Impact1";

    SoundManager Sound()
    {
        Boot();
        Run("wait 1");
        return SoundManager.Instance;
    }

    static int Sources(SoundManager sound) { return sound.GetComponents<AudioSource>().Length; }

    [Fact]
    public void PlayReusesTheClipsSourceWhilePlayFXTakesAFreeOrNewOne()
    {
        SoundManager sound = Sound();
        sound.Play(Song, true);
        AudioSource song = sound.GetSource(Song);
        // Playing the same clip again reuses its source and applies the new loop flag, which is
        // false by default.
        sound.Play(Song);
        Assert.Same(song, sound.GetSource(Song));
        Assert.True(song.isPlaying && !song.loop);

        // The first shot is still playing, so the second needs its own source: one for the song
        // plus two for shots. GetSource reports the newest, at 0.4.
        sound.PlayFX(Shot, 0.3f, false);
        sound.PlayFX(Shot, 0.4f, false);
        Assert.Equal(3, Sources(sound));
        Assert.Equal(0.4f, sound.GetSource(Shot).volume);
        // After 40 frames both shots have ended, so the next PlayFX reuses a finished source
        // instead of adding one.
        Run("wait 40");
        Assert.False(sound.GetSource(Shot).isPlaying);
        sound.PlayFX(Shot, 0.5f, false);
        Assert.Equal(3, Sources(sound));

        // PlayWithVolume also reuses a source, setting both volume and loop on it.
        sound.PlayWithVolume(Shot, 0.6f, true);
        Assert.Equal(3, Sources(sound));
        Assert.True(sound.GetSource(Shot).isPlaying && sound.GetSource(Shot).loop);
        Assert.Equal(0.6f, sound.GetSource(Shot).volume);
    }

    [Fact]
    public void CreateMakesADedicatedSourceThatPlayUses()
    {
        SoundManager sound = Sound();
        // Create adds a stopped source, and Play uses it; this is the only source on the manager.
        sound.Create(Shot, true);
        AudioSource created = sound.GetSource(Shot);
        Assert.False(created.isPlaying);
        sound.Play(Shot);
        Assert.Same(created, sound.GetSource(Shot));
        Assert.True(created.isPlaying);
        Assert.Equal(1, Sources(sound));

        // Pause and Stop both leave the source not playing.
        sound.Pause(Shot);
        Assert.False(created.isPlaying);
        sound.Play(Shot);
        sound.Stop(Shot);
        Assert.False(created.isPlaying);
    }

    [Fact]
    public void FadesStepEachFrameAndMuteHoldsThem()
    {
        SoundManager sound = Sound();
        sound.Play(Song);
        AudioSource song = sound.GetSource(Song);
        // FadeIn applies one step at once and another each frame, capped at 1: 0.25 now, 0.5 after
        // one frame, 1 within five more.
        sound.FadeIn(Song, 0.25f);
        Assert.Equal(0.25f, song.volume);
        Run("wait 1");
        Assert.Equal(0.5f, song.volume);
        Run("wait 5");
        Assert.Equal(1, song.volume);

        // FadeOut steps down from 1 to 0.75 at once and bottoms out at 0, with the source still
        // playing.
        sound.FadeOut(Song, 0.25f);
        Assert.Equal(0.75f, song.volume);
        Run("wait 5");
        Assert.Equal(0, song.volume);
        Assert.True(song.isPlaying);

        sound.Play(Song);
        // Calling MuteAll twice is harmless. While muted, fades and new volumes stay at 0, and
        // UnMuteAll sets both sources to 1, not to the 0.7 asked for.
        sound.MuteAll();
        sound.MuteAll();
        Assert.Equal(0, song.volume);
        sound.FadeIn(Song, 0.25f);
        sound.PlayWithVolume(Shot, 0.7f);
        Run("wait 2");
        Assert.Equal(0, song.volume);
        Assert.Equal(0, sound.GetSource(Shot).volume);
        sound.UnMuteAll();
        Assert.Equal(1, song.volume);
        Assert.Equal(1, sound.GetSource(Shot).volume);
    }

    [Fact]
    public void ClearAllSourcesDestroysThemAndReportsMissingOnes()
    {
        SoundManager sound = Sound();
        sound.Play(Song);
        sound.PlayFX(Shot, 1, false);
        // ClearAllSources logs its message, and one frame later the components are gone, so
        // GetSource gives null.
        sound.ClearAllSources();
        Assert.Contains("AudioSources cleared.", Logs);
        Run("wait 1");
        Assert.Equal(0, Sources(sound));
        Assert.Null(sound.GetSource(Song));

        sound.Play(Song);
        sound.PlayFX(Shot, 1, false);
        // Destroying one source outside the manager makes the next clear report that not all
        // sources were stopped or destroyed.
        Object.Destroy(sound.GetSource(Shot));
        Run("wait 1");
        sound.ClearAllSources();
        ExpectError("SoundManager done goofed! Not all AudioSources were stopped!");
        ExpectError("SoundManager done goofed! Not all AudioSources were destroyed!!!");
    }

    [Fact]
    public void UnknownClipLogsAnError()
    {
        SoundManager sound = Sound();
        // An unknown clip logs an error, and the source on the manager does not play.
        sound.Play("Nope");
        ExpectError("Unable to find clip by the name Nope");
        Assert.False(sound.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void PlaySoundPlaysOnAwakeAndByItsStaticPlay()
    {
        SoundManager sound = Sound();
        GameObject go = new GameObject("Sound");
        // Fields are set while the object is inactive, so activating it plays the song at 0.5,
        // looping.
        go.SetActive(false);
        PlaySound play = go.AddComponent<PlaySound>();
        play.clip = Song;
        play.volume = 0.5f;
        play.loop = true;
        go.SetActive(true);
        AudioSource song = sound.GetSource(Song);
        Assert.True(song.isPlaying && song.loop);
        Assert.Equal(0.5f, song.volume);

        // The static Play goes through the same manager, adding a second source for the shot.
        PlaySound.Play(Shot, 0.2f, false);
        Assert.True(sound.GetSource(Shot).isPlaying);
        Assert.Equal(2, Sources(sound));
    }
}
