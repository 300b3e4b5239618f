// 05_Playing0 and 05_Playing1: the race. The object "car" holds the game manager, the HUD and the
// death and pause UIs; Car_folder[n] holds car n and its animated image; "Main Camera" counts down;
// the track's triggers are plain objects that the host touches with the car.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static class Playing
{
    public static gamemanager gm;
    public static gamepause pause;
    public static GameObject[] Car_folder, failwords;
    public static GameObject UI_death, UI_pause, bt_pause, ad_btn, death_ok, continue_btn, menu_btn;
    public static GameObject forward, right, back, left, speedup, hyper_speedup, speeddown, shortcut, death;
    public static GameObject finishtrigger, finishobject, lastlap, finish_booster, coinmanager;
    public static GameObject[] coins, finishplane;
    public static Text playing_time, playing_coin, lapcount, death_time, death_coin;
    public static Camera cam;

    public static void Build()
    {
        // The manager object is named "car"; the car bodies are named "car_0" to "car_5", so the
        // Car and Anim lookups below never match this object.
        GameObject manager = Make("car");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<car_driftsound>().driftsound = new AudioClip("drift");
        gm = manager.AddComponent<gamemanager>();
        // The game manager is built disabled, and nothing in this method enables it.
        gm.enabled = false;
        GameObject ui = Make("UI_playing", manager);
        gm.UI_playing = ui;
        // The chained assignment makes the game manager field and the static field refer to the
        // same Text.
        gm.playing_time = playing_time = Label("playing_time", ui);
        gm.playing_coin = playing_coin = Label("playing_coin", ui);
        // Lapcount is not handed to the game manager; each of the six cars receives it in the car
        // loop.
        lapcount = Label("lapcount", ui);
        lastlap = Label("lastlap", ui, false).gameObject;
        // This one curve indicator, with its image disabled, is shared by all six cars together
        // with the two curve_ui sprites given to each car.
        GameObject curve_ui = Make("curve_ui", ui, true, typeof(RectTransform));
        curve_ui.AddComponent<Image>().enabled = false;
        GameObject hyper_booster = Make("hyper_booster", ui);
        hyper_booster.AddComponent<Image>().enabled = false;
        hyper_booster.AddComponent<hyperbooster_effect>().spt = Sprites("hyper_booster", 3);
        gm.touch_detection = Make("touch_detection", manager);

        UI_death = gm.UI_death = Make("UI_death", manager, false);
        gm.death_time = death_time = Label("death_time", UI_death);
        gm.death_coin = death_coin = Label("death_coin", UI_death);
        // Nine failword objects are made under UI_death with false, and the same array is stored
        // in both the game manager and the static field.
        gm.failwords = failwords = Enumerable.Range(0, 9).Select(i => Make("failword" + i, UI_death, false)).ToArray();
        ad_btn = Make("ad_btn", UI_death);
        ad_btn.AddComponent<Image>();
        UnityAdsHelper ads = ad_btn.AddComponent<UnityAdsHelper>();
        ads.bt_double_death = new Sprite("bt_double_death");
        ad_btn.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(ads.ShowRewardedAd);
        scenemove move = Add<scenemove>("scenemove", manager);
        move.SceneName = "01_Intro";
        // The OK button runs death_data_update first and then playing_menu on the scenemove whose
        // SceneName is 01_Intro.
        death_ok = Button("death_ok", UI_death, () => { gm.death_data_update(); move.playing_menu(); });
        GameObject fade = Make("fadeout", manager, false);
        fadeout fadeout = fade.AddComponent<fadeout>();
        fadeout.black = fade.AddComponent<Image>();
        // The fade-out object carries its own scene name, 06_Finish, which is separate from the
        // 01_Intro target used by the death and menu buttons.
        fadeout.SceneName = "06_Finish";
        gm.fadeout_ = fade;

        // the track
        forward = Trigger("curve_forward", "forward");
        right = Trigger("curve_right", "right");
        back = Trigger("curve_back", "back");
        left = Trigger("curve_left", "left");
        // Arrow uses one string as both the object's name and its tag, and loads that many
        // sprites: 3 for speedup and 6 for hyper_speedup.
        speedup = Arrow("speedup", 3);
        hyper_speedup = Arrow("hyper_speedup", 6);
        // This clears the last of the six sprites Arrow just loaded, so it has to run after Arrow
        // assigns the images array.
        hyper_speedup.GetComponent<trigger_sound>().images[5] = null;
        speeddown = Trigger("speeddown", "speeddown");
        shortcut = Trigger("shortcut", "shortcut");
        death = Trigger("death", "death");
        finishtrigger = Trigger("finishtrigger", "finishtrigger");
        finishplane = Enumerable.Range(0, 2).Select(i => Make("finishplane" + i, null, false)).ToArray();
        // The finish object is tagged "finish" rather than its own name, and it is built with
        // false, like finishplane and finish_booster.
        finishobject = Trigger("finishobject", "finish", false);
        finishobject.AddComponent<AudioSource>();
        finish_booster = Make("finish_booster", null, false);
        // Coin parents each coin to this static field, so coinmanager must be assigned before the
        // coins are made; done earlier, the coins would get a null parent.
        coinmanager = Make("coinmanager");
        coinmanager.AddComponent<Animator>();
        coinmanager.AddComponent<AudioSource>();
        coins = Enumerable.Range(0, 20).Select(i => Coin(i)).ToArray();
        // The manager's coin component holds all 20 coins, while each coin's own coin component
        // gets an empty array in Coin.
        coinmanager.AddComponent<coin>().co = coins;

        // One folder is built per car number, 0 to 5. The Car and Anim properties later pick one
        // by the PlayerPrefs key car_num.
        Car_folder = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            Car_folder[i] = Make("Car_folder" + i, null, false);
            GameObject body = Make("car_" + i, Car_folder[i]);
            body.tag = "car";
            body.AddComponent<Collider>();
            car car = body.AddComponent<car>();
            // Every car starts disabled and gets identical tuning values, so the six cars differ
            // only in their paint sprites, animators and engine clip.
            car.enabled = false;
            car.f_speed = 0.1f;
            car.accelate_value = 0.2f;
            car.reduction_value = 0.5f;
            car.t_reduction_value = 0.95f;
            car.speedup = 0.5f;
            car.speeddown = 0.6f;
            car.tot_lap = 2;
            // Each car gets four children of each effect kind (shadow, boost and hyper_boost), all
            // built with false.
            car.shadow = Enumerable.Range(0, 4).Select(n => Make("shadow" + n, body, false)).ToArray();
            car.boost = Enumerable.Range(0, 4).Select(n => Make("boost" + n, body, false)).ToArray();
            car.hyper_boost = Enumerable.Range(0, 4).Select(n => Make("hyper_boost" + n, body, false)).ToArray();
            car.finishobject = finishobject;
            car.lastlap = lastlap;
            // The car's finishtrigger field receives finish_booster, not the object tagged
            // "finishtrigger" that was made above.
            car.finishtrigger = finish_booster;
            car.coinmanager = coinmanager;
            car.finishplane = finishplane;
            car.hyper_booster = hyper_booster;
            car.lapcount = lapcount;
            car.curve_ui = curve_ui;
            car.curve_ui_sprite = Sprites("curve_ui", 2);
            // The image object is a sibling of the body in the same folder, and its name is what
            // the Anim property looks up.
            GameObject image = Make("car_" + i + "_animation", Car_folder[i]);
            image.AddComponent<SpriteRenderer>();
            image.AddComponent<Animator>().enabled = false;
            car_animation anim = image.AddComponent<car_animation>();
            // ToArray runs the Select inside this iteration, so i still holds the current car
            // number. For car 2 this yields controllers car2_paint0 to car2_paint3, matching the
            // four paint sprites.
            anim.car_animator = Enumerable.Range(0, 4).Select(p => new RuntimeAnimatorController("car" + i + "_paint" + p)).ToArray();
            anim.car_spt = Sprites("car" + i + "_paint", 4);
        }

        GameObject main = Make("Main Camera");
        cam = main.AddComponent<Camera>();
        cam.orthographicSize = 20;
        main.AddComponent<AudioSource>().enabled = false;
        main.AddComponent<camera>().enabled = false;
        playing_intro intro = main.AddComponent<playing_intro>();
        intro.Car_folder = Car_folder;
        // The fade-in and the countdown labels are placed under UI_playing, which is a child of
        // the manager object.
        intro.fadein = Intro.Fade(ui);
        // bt_pause is shared by playing_intro and the game manager, and it gets its Button only
        // once the gamepause component exists.
        bt_pause = intro.pause = Make("bt_pause", ui, false);
        intro.three = Label("three", ui, false).gameObject;
        intro.two = Label("two", ui, false).gameObject;
        intro.one = Label("one", ui, false).gameObject;
        intro.go = Label("go", ui, false).gameObject;
        intro.gamestart = Make("gamestart");
        intro.gamestart.AddComponent<AudioSource>().enabled = false;
        gm.bt_pause = bt_pause;

        GameObject engine = Make("start_engine_sound");
        engine.AddComponent<AudioSource>();
        // One engine clip is loaded per car, six in all, matching the six car folders.
        engine.AddComponent<start_engine_sound>().car_sound = Enumerable.Range(0, 6).Select(i => new AudioClip("engine" + i)).ToArray();

        GameObject pause_manager = Make("gamepause");
        pause = pause_manager.AddComponent<gamepause>();
        pause.maincamera = main;
        UI_pause = pause.UI_pause = Make("UI_pause", pause_manager, false);
        bt_pause.AddComponent<Image>();
        // This listener needs the gamepause component created just above, which is why the button
        // is added here rather than where bt_pause is made.
        bt_pause.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(pause.pause);
        continue_btn = Button("continue", UI_pause, pause.continue_);
        // The menu button reuses the death screen's scenemove, so it also goes through
        // playing_menu with 01_Intro.
        menu_btn = Button("menu", UI_pause, move.playing_menu);
    }

    /// <summary>
    /// A track trigger is a root object (null parent) with the given tag and a Collider; active
    /// defaults to true, and only finishobject passes false.
    /// </summary>
    static GameObject Trigger(string name, string tag, bool active = true)
    {
        GameObject go = Make(name, null, active);
        go.tag = tag;
        go.AddComponent<Collider>();
        return go;
    }

    // a speedup arrow: trigger_sound changes its sprites, arrow_ctrl dims it
    static GameObject Arrow(string tag, int images)
    {
        // The arrow child and its sprites are named from the same tag, for example
        // "speedup_arrow"; trigger_sound and arrow_ctrl both point at that child.
        GameObject go = Trigger(tag, tag);
        go.AddComponent<AudioSource>();
        GameObject arrow = Make(tag + "_arrow", go);
        arrow.AddComponent<SpriteRenderer>();
        trigger_sound sound = go.AddComponent<trigger_sound>();
        sound.sound_volume = 0.8f;
        sound.images = Sprites(tag + "_arrow", images);
        sound.speedup_arrow = arrow;
        go.AddComponent<arrow_ctrl>().arrow = arrow;
        return go;
    }

    static GameObject Coin(int i)
    {
        // Each coin is made with false under coinmanager, tagged "coin" and given a
        // CapsuleCollider instead of the plain Collider used by triggers.
        GameObject go = Make("coin" + i, coinmanager, false);
        go.tag = "coin";
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<coin>().co = new GameObject[0];
        return go;
    }

    // the race's car, once playing_intro has shown it
    public static car Car => GameObject.Find("car_" + PlayerPrefs.GetInt("car_num")).GetComponent<car>();
    /// <summary>
    /// The car_num key picks the index. With car_num 3, this finds "car_3_animation", the image
    /// sibling built in the loop.
    /// </summary>
    public static Animator Anim => GameObject.Find("car_" + PlayerPrefs.GetInt("car_num") + "_animation").GetComponent<Animator>();
}
