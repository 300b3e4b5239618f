/*
 * Toggles the intro's sound button twice and checks the "sound" preference, the button sprite and
 * the music volume: 1 means off with volume 0, and 0 means on with volume 1. Tests in this
 * assembly run one at a time because they share the static Host and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class IntroTests
{
    [Fact]
    public void Sound_button_turns_the_sound_off_and_on()
    {
        Host.Start();
        Host.Run(0.5f);
        Image sprite = Intro.sound_btn.GetComponent<Image>();
        Assert.Equal(1, Intro.bgm.volume);

        Host.Press(Intro.sound_btn);
        Host.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound_1", sprite.sprite.name);
        Assert.Equal(0, Intro.bgm.volume);

        Host.Press(Intro.sound_btn);
        Host.Run(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound_0", sprite.sprite.name);
        Assert.Equal(1, Intro.bgm.volume);
    }
}
