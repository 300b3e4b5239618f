// 07_Tutorial: a dummy car driven through the tutorial's steps, with its start pages, hands,
// regame and finish objects; the object "car" holds the game manager for the car's crash.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

/// <summary>
/// Tutorial builds a single dummy car with its car_tutorial guide, three start pages with a hand
/// each, three steps, regame and finish screens, and four tagged triggers.
/// </summary>
public static class Tutorial
{
    public static car_tutorial guide;
    public static car car;
    public static GameObject[] steps, pages, step_triggers;
    public static GameObject next0, next1, start_btn, restart_btn, regame_btn, finish_btn, right, death, finish;
    public static Animator anim;

    public static void Build()
    {
        // As in Playing, the manager is named "car" and its game manager starts disabled, but it
        // gets only the death time, failwords, pause button and touch detection.
        GameObject manager = Make("car");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<car_driftsound>().driftsound = new AudioClip("drift");
        gamemanager gm = manager.AddComponent<gamemanager>();
        gm.enabled = false;
        // The variable ui first holds UI_playing and is reassigned to tutorial_ui further down, so
        // the lap count and curve UI must be built before that reassignment.
        GameObject ui = gm.UI_playing = Make("UI_playing", manager);
        gm.bt_pause = Make("bt_pause", ui, false);
        gm.touch_detection = Make("touch_detection", manager);
        gm.UI_death = Make("UI_death", manager, false);
        gm.death_time = Label("death_time", gm.UI_death);
        gm.failwords = Enumerable.Range(0, 9).Select(i => Make("failword" + i, gm.UI_death, false)).ToArray();

        GameObject body = Make("tutorial_car");
        body.tag = "car";
        body.AddComponent<Collider>();
        body.AddComponent<AudioSource>();
        guide = body.AddComponent<car_tutorial>();
        car = body.AddComponent<car>();
        // The game manager is handed the body directly here, whereas in Playing no car is assigned
        // to it.
        gm.Car = body;
        // Only the four speed values are set here; speedup, speeddown and tot_lap keep their
        // defaults.
        car.enabled = false;
        car.f_speed = 0.1f;
        car.accelate_value = 0.2f;
        car.reduction_value = 0.5f;
        car.t_reduction_value = 0.95f;
        car.lapcount = Label("lapcount", ui);
        car.curve_ui = Make("curve_ui", ui, true, typeof(RectTransform));
        car.curve_ui.AddComponent<Image>().enabled = false;
        car.curve_ui_sprite = Sprites("curve_ui", 2);
        guide.car = car;
        ui = Make("tutorial_ui");
        guide.TIP = Make("TIP", ui);
        // Three step objects are made with false. Of the three start pages, only page 0 is made
        // with true.
        guide.tutorial_step = steps = Enumerable.Range(0, 3).Select(i => Make("tutorial_step" + i, ui, false)).ToArray();
        guide.tutorial_start_obj = pages = Enumerable.Range(0, 3).Select(i => Make("tutorial_start" + i, ui, i == 0)).ToArray();
        // Hand parents each hand to pages[i], so the pages array must exist before this line.
        guide.tutorial_hands = Enumerable.Range(0, 3).Select(i => Hand(i, pages[i])).ToArray();
        // next0 and next1 call tutorial_next with their page index, and the start and restart
        // buttons both sit on page 2.
        next0 = Button("next0", pages[0], () => guide.tutorial_next(0));
        next1 = Button("next1", pages[1], () => guide.tutorial_next(1));
        start_btn = Button("start", pages[2], () => guide.tutorial_start(2));
        restart_btn = Button("restart", pages[2], guide.tutorial_restart);
        guide.regame = Make("regame", ui, false);
        // The regame screen reloads this same scene, 07_Tutorial, while the finish screen goes to
        // 08_MapSelect.
        scenemove again = guide.regame.AddComponent<scenemove>();
        again.SceneName = "07_Tutorial";
        regame_btn = Button("regame_btn", guide.regame, again.OnMouseDown);
        guide.tutorial_finish_obj = Make("tutorial_finish", ui, false);
        scenemove done = guide.tutorial_finish_obj.AddComponent<scenemove>();
        done.SceneName = "08_MapSelect";
        finish_btn = Button("finish_btn", guide.tutorial_finish_obj, done.OnMouseDown);

        GameObject image = Make("car_anim");
        image.AddComponent<SpriteRenderer>();
        anim = image.AddComponent<Animator>();
        // The animation object, the camera and the game manager are all given the same body
        // object.
        image.AddComponent<anim_tutorial>().Car = body;
        GameObject main = Make("Main Camera");
        main.AddComponent<Camera>();
        main.AddComponent<AudioSource>();
        main.AddComponent<camera_tutorial>().Car = body;

        // Both step triggers share the tag "tutorial", so only their names, tutorial0 and
        // tutorial1, tell them apart.
        step_triggers = Enumerable.Range(0, 2).Select(i => Trigger("tutorial" + i, "tutorial")).ToArray();
        right = Trigger("curve_right", "right");
        death = Trigger("death", "death");
        finish = Trigger("finish", "finish");
    }

    static GameObject Hand(int i, GameObject page)
    {
        GameObject hand = Make("hand" + i, page);
        hand.AddComponent<Image>();
        // Each hand gets two hand sprites through ui_change.
        hand.AddComponent<ui_change>().spt = Sprites("hand", 2);
        return hand;
    }

    /// <summary>
    /// Unlike Playing's Trigger, this one takes no active flag and calls Make with the name alone.
    /// </summary>
    static GameObject Trigger(string name, string tag)
    {
        GameObject go = Make(name);
        go.tag = tag;
        go.AddComponent<Collider>();
        return go;
    }
}
