// 01_Intro: the music, the sound button, the quit popup, the start button and the fade-in.
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static class Intro
{
    public static GameObject sound_btn, start_btn, quit_popup, quit_yes, quit_no;
    public static AudioSource bgm;

    public static void Build()
    {
        bgm = Music();
        sound_btn = Sound();
        GameObject ui = Make("UI");
        quit_popup = Make("quit_popup", ui, false);
        quit_on quit = ui.AddComponent<quit_on>();
        quit.UI_quit = quit_popup;
        quit_yes = Button("quit_yes", quit_popup, quit.quit_);
        quit_no = Button("quit_no", quit_popup, quit.UIquit_off);
        scenemove move = Add<scenemove>("scenemove", ui);
        move.SceneName = "08_MapSelect";
        start_btn = Button("start_btn", ui, move.OnMouseDown);
        Fade(ui, true);
    }

    // the music object of a menu scene: bgm_script keeps one instance alive through the menus
    public static AudioSource Music()
    {
        GameObject bgm = Make("bgm");
        AudioSource source = bgm.AddComponent<AudioSource>();
        bgm.AddComponent<bgm_script>();
        return source;
    }

    // the sound setting button: sound_on_off flips the setting, soundplay plays the click
    public static GameObject Sound()
    {
        sound_on_off sound = Add<sound_on_off>("sound");
        GameObject button = Make("sound_btn");
        button.AddComponent<AudioSource>();
        soundplay click = button.AddComponent<soundplay>();
        click.sound_volume = 1;
        button.AddComponent<Image>();
        UnityEngine.UI.Button b = button.AddComponent<UnityEngine.UI.Button>();
        b.onClick.AddListener(sound.sound_btn_ctrl);
        b.onClick.AddListener(click.OnMouseDown);
        sound.sound_btn = button;
        sound.sound_spt = Sprites("sound", 2);
        return button;
    }

    public static GameObject Fade(GameObject parent, bool active = false)
    {
        GameObject black = Make("fadein", parent, active);
        black.AddComponent<fadein>().black = black.AddComponent<Image>();
        return black;
    }
}
