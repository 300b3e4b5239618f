// The tour: starts the game at 01_Intro as a signed-in player and plays every job, printing each screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

/// <summary>
/// Plays the game as a player would, through Host and Engine, and prints what each screen shows.
/// Every step is a press, a touch, a contact or a stretch of simulated time, and each print reads
/// the scenes' static handles right after.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Wipes the engine and PlayerPrefs, registers the scenes, writes four database rows and
        // loads 01_Intro, so every run starts from the same state.
        Start();
        Run(1);
        Say("== " + Scene + ": the sound setting");
        Music();
        // Two presses, so the printed sound pref, sprite and music volume show the state after
        // each one.
        for (int i = 0; i < 2; i++)
        {
            Press(Intro.sound_btn);
            Run(0.1f);
            Say("sound button pressed: sound=" + PlayerPrefs.GetInt("sound") + ", sprite " + Intro.sound_btn.GetComponent<Image>().sprite + ", music volume " + Intro.bgm.volume);
        }
        Press(Intro.start_btn);
        Run(0.5f);
        SelectMap(1);
        FirstRace();
        FinishScreen();
        InGarage();
        Press(Garage.start_btn);
        // Until stops after 300 frames of 1/30 s, which is 10 s of game time, and raises no error,
        // so a scene that never loads shows up only in the prints that follow.
        Until("08_MapSelect");
        SelectMap(0);
        SecondRace();
        Music();
        // Rankings starts by pressing Garage.rank_btn, so the garage's objects must be built by
        // the time it runs.
        Rankings();
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        Music();
        Press(Garage.start_btn);
        Until("08_MapSelect");
        Run(0.1f);
        // Both presses happen in the same frame with no time between them: first the tutorial
        // button, then its go button.
        Press(MapSelect.tutorial_btn);
        Press(MapSelect.tutorial_go);
        Run(0.1f);
        PlayTutorial();
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        Music();
        // Hooked before the quit, so the last printed line shows whether Application.quitting
        // fired.
        Application.quitting += () => Say("the game quits");
        // The first pass prints the popup's state after the back key and answers no. The second
        // pass prints it again, and quit_yes below answers yes, so both answers of the popup are
        // used.
        for (int i = 0; i < 2; i++)
        {
            Engine.PressKey(KeyCode.Escape);
            Run(0.1f);
            Say("back key: quit popup " + (Garage.quit_popup.activeSelf ? "shown" : "hidden"));
            if (i == 0) Press(Garage.quit_no);
        }
        Press(Garage.quit_yes);
    }

    static void Music()
    {
        // Counts every bgm_script in the loaded scenes and prints each one's AudioSource volume,
        // so a count above one after a scene change shows a second music object.
        bgm_script[] music = UnityEngine.Object.FindObjectsOfType<bgm_script>();
        Say("-- " + Scene + ": " + music.Length + " music object(s)" + string.Concat(music.Select(m => ", volume " + m.GetComponent<AudioSource>().volume)));
    }

    static void Rankings()
    {
        // The background is read 2 s after opening, then each map tab is pressed and given 0.6 s
        // before its rows are printed.
        Press(Garage.rank_btn);
        Run(0.1f);
        Music();
        Run(2);
        Say("== " + Scene + ": background " + Ranking.background.GetComponent<Image>().sprite + " 2 s after opening");
        for (int map = 0; map < 2; map++)
        {
            Press(Ranking.tabs[map]);
            Run(0.6f);
            Say("map " + map + " tab (background " + Ranking.background.GetComponent<Image>().sprite + "):");
            foreach (string row in Ranking.Rows(map)) Say("  " + row);
        }
        // Player rewrites NEO's whole row with the other fields unchanged. Only MAP1_SCORE (100000
        // to 4.25) and MAP1_BEST_CAR (-1 to 4) change, and the map 1 rows are printed again 0.6 s
        // later without pressing the tab.
        Player("NEO", 50, 0, 47.8, 4.25, 2, 4);
        Run(0.6f);
        Say("NEO's new best time 4.25 on map 1 written to the database:");
        foreach (string row in Ranking.Rows(1)) Say("  " + row);
    }

    /// <summary>
    /// Comma-joined names of the active objects, or an empty string when none is active; the death
    /// print tests for that empty string.
    /// </summary>
    static string Shown(GameObject[] objects) { return string.Join(",", objects.Where(o => o.activeSelf).Select(o => o.name)); }

    /// <summary>
    /// Walks the two tutorial pages, presses start and holds a touch for 1 s, then prints the step,
    /// whether the car is on and its speed. PlayTutorial calls it again after the retry, so the
    /// touch is put down here each time.
    /// </summary>
    static void TutorialStart()
    {
        Run(0.1f);
        Say("== " + Scene + ": page " + Shown(Tutorial.pages) + ", tutorial_first " + PlayerPrefs.GetInt("tutorial_first"));
        Press(Tutorial.next0);
        Press(Tutorial.next1);
        Say("next, next: page " + Shown(Tutorial.pages));
        Press(Tutorial.start_btn);
        Engine.TouchDown(new Vector3(500, 900, 0));
        Run(1);
        Say("start: step " + Shown(Tutorial.steps) + ", car " + (Tutorial.car.enabled ? "on" : "off") + ", speed " + Tutorial.car.Speed.ToString("F3"));
    }

    static void PlayTutorial()
    {
        Music();
        TutorialStart();
        // Each step trigger is touched in array order, and 0.5 s runs after each before the shown
        // step and the guide's step number are printed.
        foreach (GameObject trigger in Tutorial.step_triggers)
        {
            Engine.Contact(Tutorial.car.gameObject, trigger);
            Run(0.5f);
            Say(trigger.name + ": step " + Shown(Tutorial.steps) + " (step " + Tutorial.guide.step + ")");
        }
        // The curve is touched while the finger is still down, then the finger lifts, the same
        // order Turn uses in a race.
        Engine.Contact(Tutorial.car.gameObject, Tutorial.right);
        Engine.TouchUp();
        Run(0.5f);
        Say("curve: car " + Tutorial.car.cs + ", animator direction " + Tutorial.anim.GetInteger("direction") + ", camera at " + GameObject.Find("Main Camera").transform.position + ", car at " + Tutorial.car.transform.position);
        Engine.Contact(Tutorial.car.gameObject, Tutorial.death);
        Run(0.5f);
        Say("death: steps " + (Shown(Tutorial.steps) == "" ? "off" : "on") + ", regame " + (Tutorial.guide.regame.activeSelf ? "shown" : "hidden") + ", car " + Tutorial.car.cs);
        // Retry after the death: TutorialStart runs the pages and the held touch again from the
        // beginning before the finish is touched.
        Press(Tutorial.regame_btn);
        Run(0.1f);
        TutorialStart();
        Engine.Contact(Tutorial.car.gameObject, Tutorial.finish);
        Run(0.5f);
        Say("finish: finish object " + (Tutorial.guide.tutorial_finish_obj.activeSelf ? "shown" : "hidden") + ", car " + (Tutorial.car.enabled ? "on" : "off"));
        Press(Tutorial.finish_btn);
        Run(0.2f);
        // The scene and MapSelect's first-timer popup are read 0.2 s after the finish button.
        Say("finish button: scene " + Scene + ", first-timer popup " + (MapSelect.guest_object.activeSelf ? "shown" : "hidden"));
        Music();
    }

    static void Say(string line) { Console.WriteLine(line); }

    /// <summary>
    /// Reads the map screen, picks a map and presses start. The fade and the loading text are
    /// sampled 1.4 s after start, and the map index names the scene waited for, so map 1 waits for
    /// 05_Playing1.
    /// </summary>
    static void SelectMap(int map)
    {
        Run(0.1f);
        Music();
        Say("== " + Scene + ": " + MapSelect.select.map_name_english.text + ", map_num " + PlayerPrefs.GetInt("map_num") + (MapSelect.guest_object.activeSelf ? ", first-timer popup shown" : ""));
        Press(MapSelect.map_btn[map]);
        Say("map " + map + " selected: " + MapSelect.select.map_name_korea.text + " / " + MapSelect.select.map_name_english.text + ", map_num " + PlayerPrefs.GetInt("map_num")
            + ", buttons " + string.Join(" ", MapSelect.map_btn.Select(b => b.GetComponent<Image>().sprite)) + ", background " + MapSelect.background.GetComponent<Image>().sprite);
        Press(MapSelect.start_btn);
        Run(1.4f);
        Say("start pressed: fade " + (MapSelect.select.fadeout.activeSelf ? "on" : "off") + ", loading text " + (MapSelect.loading_text.activeSelf ? "shown" : "hidden"));
        Until("05_Playing" + map);
    }


    /// <summary>
    /// Samples at 2, 3, 4 and 5 s. Run(2) comes first, then the loop's increment runs Run(1) after
    /// each print, so the final Run(1) also passes and the race-on line prints at 6 s.
    /// </summary>
    static void Countdown()
    {
        string[] marks = { "three", "two", "one", "go" };
        Run(2);
        for (int i = 0; i < 4; i++, Run(1))
            Say("countdown: " + string.Join(" ", marks.Where(m => GameObject.Find(m) != null)) + ", car " + (Playing.Car.enabled ? "on" : "off"));
        Say("race on: car " + Playing.Car.enabled + ", gamemanager " + Playing.gm.enabled + ", camera " + Playing.cam.GetComponent<camera>().enabled
            + ", animator " + Playing.Anim.enabled + ", pause button " + Playing.bt_pause.activeSelf);
    }

    static void Hud() { Say("HUD: time " + Playing.playing_time.text + ", coins " + Playing.playing_coin.text + ", lap " + Playing.lapcount.text.Trim() + ", speed " + Playing.Car.Speed.ToString("F3")); }

    /// <summary>
    /// Puts a touch down on every call without lifting it. In a race only Turn lifts it, so each
    /// drive after a turn starts a new touch.
    /// </summary>
    static void Drive(float seconds)
    {
        Engine.TouchDown(new Vector3(540, 900, 0));
        Run(seconds);
    }

    /// <summary>
    /// The curve is contacted while the touch is still held, then the touch lifts. Two separate 0.1
    /// s runs pass before the car state, the animator direction and the curve UI position are
    /// printed.
    /// </summary>
    static void Turn(GameObject curve)
    {
        Engine.Contact(Playing.Car.gameObject, curve);
        Engine.TouchUp();
        Run(0.1f);
        Run(0.1f);
        Say("curve " + curve.tag + ": car " + Playing.Car.cs + ", animator direction " + Playing.Anim.GetInteger("direction") + ", curve UI at " + Playing.Car.curve_ui.transform.position);
    }

    static void Hit(GameObject item)
    {
        // No time passes between the two readings, so the printed change is what the contact alone
        // did to Speed.
        float before = Playing.Car.Speed;
        Engine.Contact(Playing.Car.gameObject, item);
        Say(item.name + ": speed " + before.ToString("F3") + " -> " + Playing.Car.Speed.ToString("F3"));
    }

    /// <summary>
    /// One lap in a fixed order: three lit coins, the right curve, two speedup hits 0.1 s apart,
    /// the hyper speedup, the back curve, speeddown, shortcut, the left curve, the finish trigger,
    /// the forward curve and the finish object. FirstRace runs it twice.
    /// </summary>
    static void Lap()
    {
        Drive(1);
        Hud();
        // Null and inactive coins are skipped before three are taken; the count after 0.3 s shows
        // how many stay lit.
        foreach (GameObject c in Playing.coins.Where(c => c != null && c.activeSelf).Take(3)) Engine.Contact(Playing.Car.gameObject, c);
        Run(0.3f);
        Say("3 coins touched: car.coin " + Playing.Car.coin + ", coins left lit " + Playing.coins.Count(c => c != null && c.activeSelf));
        Turn(Playing.right);
        Drive(0.5f);
        Hit(Playing.speedup);
        Run(0.1f);
        Hit(Playing.speedup);
        // Dimmed means the arrow's SpriteRenderer red channel is below 1.
        Say("speedup arrow: sprite " + Playing.speedup.GetComponent<trigger_sound>().sprite_this.sprite + ", dimmed " + (Playing.speedup.GetComponent<arrow_ctrl>().arrow.GetComponent<SpriteRenderer>().color.r < 1)
            + ", hyper boost " + Playing.Car.hyper_boost[0].activeSelf);
        Drive(0.7f);
        // Read after 0.7 s of driving past the second speedup hit.
        Say("boosts over: speed " + Playing.Car.Speed.ToString("F3") + ", arrow sprite " + Playing.speedup.GetComponent<trigger_sound>().sprite_this.sprite);
        Hit(Playing.hyper_speedup);
        Run(0.2f);
        Say("hyper speedup: effect " + (Playing.Car.hyper_booster.GetComponent<Image>().enabled ? "on" : "off") + " (" + Playing.Car.hyper_booster.GetComponent<Image>().sprite
            + "), arrow " + Playing.hyper_speedup.GetComponent<trigger_sound>().sprite_this.sprite);
        Drive(1);
        Turn(Playing.back);
        Drive(0.5f);
        Hit(Playing.speeddown);
        Hit(Playing.shortcut);
        Turn(Playing.left);
        Drive(0.5f);
        // The finish trigger comes before the forward curve and the finish object after it; the
        // lap text is read 0.1 s after the finish object.
        Engine.Contact(Playing.Car.gameObject, Playing.finishtrigger);
        Turn(Playing.forward);
        Drive(0.5f);
        Engine.Contact(Playing.Car.gameObject, Playing.finishobject);
        Run(0.1f);
        Say("finish line: lap " + Playing.lapcount.text.Trim() + (Playing.lastlap.activeSelf ? ", LAST LAP shown" : "") + (Playing.finish_booster.activeSelf ? ", final booster on" : ""));
        Hud();
    }

    static void FirstRace()
    {
        Say("== " + Scene + ": a race on map 1");
        Countdown();
        Lap();
        Lap();
        Run(0.2f);
        // The three record prefs are read 0.2 s after the second lap's finish object.
        Say("finished: car " + Playing.Car.cs + ", HUD " + (Playing.gm.UI_playing.activeSelf ? "on" : "off") + ", time_record " + PlayerPrefs.GetFloat("time_record").ToString("F3")
            + ", coin_record " + PlayerPrefs.GetInt("coin_record") + ", new_record " + PlayerPrefs.GetInt("new_record"));
        // Row blocks on GetValueAsync().Result, so these are the database values as they stand at
        // this moment.
        Say("database row: MAP1_SCORE " + Row("MAP1_SCORE") + ", MAP1_BEST_CAR " + Row("MAP1_BEST_CAR") + ", COIN " + Row("COIN"));
        Until("06_Finish");
    }

    static void FinishScreen()
    {
        Run(0.1f);
        finish f = Finish.screen;
        // record follows whichever view is active 0.1 s in, and every later read and press uses
        // the matching field of that view.
        bool record = f.newrecord_obj.activeSelf;
        Say("== " + Scene + ": " + (record ? "new-record view" : "normal view") + ", car " + (record ? f.newrecord_car_name : f.car_name).text);
        Run(0.9f);
        Say("time digits rolling at 1 s: " + Finish.Digits(record ? f.newrecord_finish_time : f.finish_time));
        // The first bonus press comes at 1 s, while the digits are still rolling; the bonus text's
        // active state is printed to show whether the press took.
        Press(record ? f.newrecord_randomcoin_bt : f.randomcoin_bt);
        Say("bonus button pressed at 1 s: " + (record ? f.newrecord_bonus_coin_text : f.bonus_coin_text).gameObject.activeSelf);
        Run(1.5f);
        Say("at 2.5 s: time " + Finish.Digits(record ? f.newrecord_finish_time : f.finish_time) + " (time_record " + PlayerPrefs.GetFloat("time_record").ToString("F3") + "), rank "
            + Finish.Digits(record ? f.newrecord_my_rank : f.my_rank) + (record ? "" : ", best time " + Finish.Digits(f.best_time)) + ", coins " + (record ? f.newrecord_coin_text : f.coin_text).text);
        // The second press comes at 2.5 s, and the bonus text, the coins and coin_record are read
        // 2 s later.
        Press(record ? f.newrecord_randomcoin_bt : f.randomcoin_bt);
        Run(2);
        Say("bonus button pressed: \"" + (record ? f.newrecord_bonus_coin_text : f.bonus_coin_text).text + "\", coins " + (record ? f.newrecord_coin_text : f.coin_text).text + ", coin_record " + PlayerPrefs.GetInt("coin_record"));
        // COIN is read before and after home, since the home button runs coin_data_update before
        // it leaves the scene.
        Say("COIN before home " + Row("COIN"));
        Press(Finish.home_btn);
        Run(0.1f);
        Say("home: COIN " + Row("COIN") + ", scene " + Scene);
    }

    static void Store(string what)
    {
        // Puts the database COIN and ICON beside the garage's coin text, both unlock strings and
        // the two box prices, so each purchase's effect can be compared.
        Say(what + ": COIN " + Row("COIN") + ", coin text " + Garage.code.coin_text.text + ", ICON " + Row("ICON") + ", cars_open " + PlayerPrefs.GetString("cars_open")
            + ", paints_open " + PlayerPrefs.GetString("paints_open") + ", prices " + Garage.code.car_box_coin_text.text + "/" + Garage.code.paint_box_coin_text.text);
    }

    /// <summary>
    /// Opens the box's popup and buys. After 0.5 s the box counts as bought only if it is active in
    /// the hierarchy, which needs its purchase box parent and the store to be on. If not, the fail
    /// image is read twice, a second apart, and the popup is cancelled. If so, the box is pressed
    /// and 1.4 s runs for it to open.
    /// </summary>
    static void Buy(GameObject box_btn, GameObject box)
    {
        Press(box_btn);
        Say("store popup: " + Garage.code.store_pop_up_text.text + " " + Garage.code.store_pop_up_coin_text.text);
        Press(Garage.buy_btn);
        Run(0.5f);
        if (!box.activeInHierarchy)
        {
            Say("not bought: fail image " + (Garage.code.purchase_fail_image.activeSelf ? "shown" : "hidden"));
            Run(1);
            Say("a second later: fail image " + (Garage.code.purchase_fail_image.activeSelf ? "shown" : "hidden"));
            Press(Garage.cancel_btn);
            return;
        }
        Press(box);
        Run(1.4f);
    }

    static void InGarage()
    {
        Run(1);
        Say("== " + Scene + ": " + Garage.code.nickname_text.text + ", coins " + Garage.code.coin_text.text + ", icon " + Garage.Shown(Garage.icon) + ", car " + Garage.show.carn.text
            + ", owned cars " + string.Join(",", Enumerable.Range(0, 6).Where(i => Garage.code.cars_open[i].activeSelf)) + ", box prices " + Garage.code.car_box_coin_text.text + "/" + Garage.code.paint_box_coin_text.text);
        // -2*400+30 is -770 and the swipe back is +750, so the content ends 20 left of where it
        // began.
        Garage.Swipe(-2 * Garage.distance + 30);
        Say("swiped to " + Garage.show.carn.text + ": car_num " + PlayerPrefs.GetInt("car_num") + ", model shown " + Garage.show.carstate[2].activeSelf);
        Garage.Swipe(2 * Garage.distance - 50);
        Say("swiped back to " + Garage.show.carn.text + ": car_num " + PlayerPrefs.GetInt("car_num") + ", paint buttons " + string.Join(" ", Enumerable.Range(0, 5).Select(p => GameObject.Find("paint0_" + p).GetComponent<Button>().enabled ? "on" : "off")));
        Press(Garage.store_btn);
        Store("store opened");
        Buy(Garage.car_box_btn, Garage.car_box);
        Say("car box opened: \"" + Garage.store.car_name.text + "\", licence " + Garage.Shown(Garage.store.car_license));
        Store("after the car box");
        Press(Garage.car_ok);
        // A second car box attempt. Buy handles both the bought and the failed outcome, so either
        // one prints.
        Buy(Garage.car_box_btn, Garage.car_box);
        Buy(Garage.paint_box_btn, Garage.paint_box);
        Say("paint box opened: \"" + Garage.store.paint_name.text + "\", licence " + Garage.Shown(Garage.store.paint_license));
        Store("after the paint box");
        Press(Garage.paint_ok);
        // The car and paint drawn by the boxes. Swipe is relative, so after the net -20 above, car
        // 2 moves the content by -800 to -820.
        int car = Garage.store.random_num, paint = Garage.store.random_paint_num;
        Garage.Swipe(-car * Garage.distance);
        Run(0.1f);
        // The button named paint{car}_{paint} calls paintnum_change with car*10+paint, for example
        // 23 for car 2 paint 3. The pref read below is keyed like 2_paint_num.
        Press(GameObject.Find("paint" + car + "_" + paint));
        Run(0.5f);
        Say("paint " + paint + " of car " + car + " chosen: car_num " + PlayerPrefs.GetInt("car_num") + ", " + car + "_paint_num " + PlayerPrefs.GetInt(car + "_paint_num")
            + ", image " + Garage.Shown(GameObject.Find("car" + car + "_" + paint)));
        Press(Garage.popup_btn);
        Run(1);
        // The popup's alpha is read 1 s after the popup button, then whether it is still shown at
        // 3 s.
        Say("purchase popup: shown " + Garage.store.purchase_popup.activeSelf + ", alpha at 1 s " + Garage.store.purchase_popup.GetComponent<Image>().color.a.ToString("F2"));
        Run(2);
        Say("purchase popup at 3 s: shown " + Garage.store.purchase_popup.activeSelf);
        Press(Garage.icon_btn);
        // icon_btns[4] calls icon_change(4) and closes the icon choice; the Store print then reads
        // ICON from the row.
        Press(Garage.icon_btns[4]);
        Run(0.1f);
        Store("icon 4 chosen");
    }

    static void SecondRace()
    {
        Say("== " + Scene + ": a race on map 0 with car " + PlayerPrefs.GetInt("car_num"));
        Countdown();
        Music();
        Drive(1);
        Hud();
        Press(Playing.bt_pause);
        // Speed is taken as pause is pressed and again after 1 s paused, along with the time text,
        // to show whether the car and the clock stop.
        float speed = Playing.Car.Speed;
        Run(1);
        Say("paused: pause UI " + Playing.UI_pause.activeSelf + ", car " + Playing.Car.enabled + ", time " + Playing.playing_time.text + ", speed " + speed.ToString("F3") + " -> " + Playing.Car.Speed.ToString("F3"));
        Press(Playing.continue_btn);
        Run(0.5f);
        Say("continued: pause UI " + Playing.UI_pause.activeSelf + ", car " + Playing.Car.enabled);
        // Four lit coins this time, then the right curve and a crash 0.3 s of driving later.
        foreach (GameObject c in Playing.coins.Where(c => c.activeSelf).Take(4)) Engine.Contact(Playing.Car.gameObject, c);
        Turn(Playing.right);
        Drive(0.3f);
        Engine.Contact(Playing.Car.gameObject, Playing.death);
        Run(0.5f);
        Say("crashed: car " + Playing.Car.cs + ", music " + (Playing.cam.GetComponent<AudioSource>().enabled ? "on" : "off") + ", death UI " + Playing.UI_death.activeSelf + ", time " + Playing.death_time.text
            + ", coins " + Playing.death_coin.text + ", fail word " + string.Join(",", Playing.failwords.Where(w => w.activeSelf).Select(w => w.name)));
        // Ad button pressed once; the coins are read again, and the button's enabled state and
        // sprite tell whether it is used up.
        Press(Playing.ad_btn);
        Run(0.1f);
        Say("ad watched: coins " + Playing.death_coin.text + ", ad button " + (Playing.ad_btn.GetComponent<Button>().enabled ? "on" : "spent") + ", sprite " + Playing.ad_btn.GetComponent<Image>().sprite);
        // COIN is read before and after death_ok, along with the scene it lands in.
        Say("COIN before " + Row("COIN"));
        Press(Playing.death_ok);
        Run(0.1f);
        Say("COIN after " + Row("COIN") + ", scene " + Scene);
    }
}
