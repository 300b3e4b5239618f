/*
 * Drives races through the map select, the countdown, the car's controls and pickups, the finish
 * and the crash screen. Play.Race and Go press a map and start, wait for "05_Playing" plus the map
 * number, and by default wait out 5.7 s of countdown. Finish holds a touch, runs, touches the
 * finish trigger, then crosses the finish line twice. Speeds are read from car.Speed before and
 * after each touch, so each boost or slowdown is checked as the exact change it makes.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class RaceTests
{
    [Fact]
    public void Map_select_names_the_map_and_loads_its_race()
    {
        Play.ToMapSelect();
        // Map 0 is chosen on entry and stored in map_num.
        Assert.Equal("BALSAN VILLAGE", MapSelect.select.map_name_english.text);
        Assert.Equal(0, PlayerPrefs.GetInt("map_num"));
        Assert.True(MapSelect.guest_object.activeSelf);

        // Map 1 sets both names, map_num and the background.
        Press(MapSelect.map_btn[1]);
        Assert.Equal("한국", MapSelect.select.map_name_korea.text);
        Assert.Equal("KOREA", MapSelect.select.map_name_english.text);
        Assert.Equal(1, PlayerPrefs.GetInt("map_num"));
        Assert.Equal("map_background_1", MapSelect.background.GetComponent<UnityEngine.UI.Image>().sprite.name);

        Press(MapSelect.start_btn);
        // At 1.4 s the scene is still map select; by 1.6 s map 1's race has loaded.
        Run(1.4f);
        Assert.Equal("08_MapSelect", Scene);
        Run(0.2f);
        Assert.Equal("05_Playing1", Scene);
    }

    [Fact]
    public void Countdown_holds_the_car_then_starts_the_race()
    {
        // The countdown is not waited out, so the car is still held.
        Play.Race(1, countdown: false);
        Run(0.1f);
        car car = Playing.Car;
        Engine.TouchDown(new Vector3(500, 900, 0));
        // At 4.1 s the held touch has not moved the car, and the car, game manager and animator
        // are all disabled, as is the pause button.
        Run(4);
        Assert.Equal(0, car.Speed);
        Assert.False(car.enabled || Playing.gm.enabled || Playing.Anim.enabled);
        Assert.False(Playing.bt_pause.activeSelf);

        // By 5.8 s all three run, the camera script does too, and the held touch moves the car.
        Run(1.7f);
        Assert.True(car.enabled && Playing.gm.enabled && Playing.Anim.enabled);
        Assert.True(Playing.cam.GetComponent<camera>().enabled);
        Assert.True(Playing.bt_pause.activeSelf);
        Assert.True(car.Speed > 0);
    }

    [Fact]
    public void Touch_speeds_up_and_release_at_a_curve_turns()
    {
        Play.Race(0);
        car car = Playing.Car;
        Engine.TouchDown(new Vector3(500, 900, 0));
        Run(1);
        float fast = car.Speed;
        // Holding for one second raises speed above f_speed.
        Assert.True(fast > car.f_speed);
        Vector3 at = car.transform.position;

        // Touching the right curve while the touch is held keeps the car going forward.
        Play.Touch(Playing.right);
        Assert.Equal(carstate.forward, car.cs);
        // Releasing takes the curve: the state turns right, direction is 1, the car slows and it
        // moves along +x.
        Engine.TouchUp();
        Run(0.2f);
        Assert.Equal(carstate.right, car.cs);
        Assert.Equal(1, Playing.Anim.GetInteger("direction"));
        Assert.True(car.Speed < fast);
        Assert.True(car.transform.position.x > at.x);

        // The back curve sets direction 2.
        Play.Touch(Playing.back);
        Run(0.1f);
        Assert.Equal(carstate.back, car.cs);
        Assert.Equal(2, Playing.Anim.GetInteger("direction"));
    }

    [Fact]
    public void Coins_count_once_and_boosts_stack()
    {
        Play.Race(0);
        car car = Playing.Car;
        Assert.InRange(Playing.coins.Count(c => c.activeSelf), 1, 10);
        GameObject coin = Playing.coins.First(c => c.activeSelf);
        // Two touches of one coin count it once and destroy it, which Unity's == null reports.
        Play.Touch(coin);
        Play.Touch(coin);
        Run(0.3f);
        Assert.Equal(1, car.coin);
        Assert.True(coin == null);
        Assert.Equal("1", Playing.playing_coin.text);

        float speed = car.Speed;
        Play.Touch(Playing.speedup);
        // A first speedup adds 0.2, for example 3.0 to 3.2, and shows the boost.
        Assert.Equal(speed + 0.2f, car.Speed, 3);
        Assert.True(car.boost[0].activeSelf);
        Run(0.1f);
        speed = car.Speed;
        Play.Touch(Playing.speedup);
        // A second speedup 0.1 s later adds 0.3 and shows the hyper boost.
        Assert.Equal(speed + 0.3f, car.Speed, 3);
        Assert.True(car.hyper_boost[0].activeSelf);
        Run(0.6f);
        // Both effects are off 0.7 s after the first boost.
        Assert.False(car.boost[0].activeSelf || car.hyper_boost[0].activeSelf);

        Run(0.3f);
        speed = car.Speed;
        // At 1.0 s the stacking has lapsed, so this speedup adds 0.2 again and shows no hyper
        // boost.
        Play.Touch(Playing.speedup);
        Assert.Equal(speed + 0.2f, car.Speed, 3);
        Assert.False(car.hyper_boost[0].activeSelf);
        // The arrow sprite switches to 1 on contact and back to 0 within 1.1 s.
        Assert.Equal("speedup_arrow_1", Playing.speedup.GetComponent<trigger_sound>().sprite_this.sprite.name);
        Run(1.1f);
        Assert.Equal("speedup_arrow_0", Playing.speedup.GetComponent<trigger_sound>().sprite_this.sprite.name);

        // The hyper speedup shows the booster image for under 1.2 s and tints its arrow to a red
        // channel of 0.58.
        Play.Touch(Playing.hyper_speedup);
        Assert.True(car.hyper_booster.GetComponent<UnityEngine.UI.Image>().enabled);
        Run(0.2f);
        Assert.Equal("hyper_speedup_arrow_2", Playing.hyper_speedup.GetComponent<trigger_sound>().sprite_this.sprite.name);
        Assert.Equal(0.58f, Playing.hyper_speedup.GetComponent<arrow_ctrl>().arrow.GetComponent<SpriteRenderer>().color.r);
        Run(1);
        Assert.False(car.hyper_booster.GetComponent<UnityEngine.UI.Image>().enabled);

        speed = car.Speed;
        Play.Touch(Playing.speeddown);
        // Speeddown multiplies speed by 0.6, for example 5 to 3.
        Assert.Equal(speed * 0.6f, car.Speed, 4);
        Run(0.1f);
        // The car sprite's red channel drops to 130/255, about 0.51, and is back to 1 within 0.7
        // s.
        Assert.Equal(130f / 255f, GameObject.Find("car_0_animation").GetComponent<SpriteRenderer>().color.r, 4);
        Run(0.6f);
        Assert.Equal(1f, GameObject.Find("car_0_animation").GetComponent<SpriteRenderer>().color.r);
    }

    [Fact]
    public void With_the_sound_off_the_race_is_silent()
    {
        Play.ToMapSelect();
        // Sound 1 means off, and it is set before Go so each source starts silent.
        PlayerPrefs.SetInt("sound", 1);
        Play.Go(0, countdown: false);
        Run(0.1f);
        Assert.Equal(0, GameObject.Find("car").GetComponent<AudioSource>().volume);
        Assert.Equal(0, Playing.coinmanager.GetComponent<AudioSource>().volume);
        Assert.Equal(0, Playing.speedup.GetComponent<AudioSource>().volume);
        Assert.Equal(0, GameObject.Find("start_engine_sound").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Shortcut_slows_every_car_but_GADE()
    {
        Play.Race(0);
        float speed = Playing.Car.Speed;
        Play.Touch(Playing.shortcut);
        // The shortcut cuts car 0's speed by the same 0.6 factor.
        Assert.Equal(speed * 0.6f, Playing.Car.Speed, 4);

        Play.ToMapSelect();
        PlayerPrefs.SetInt("car_num", 1);
        Play.Go(0);
        speed = Playing.Car.Speed;
        Play.Touch(Playing.shortcut);
        Assert.Equal("car_1", Playing.Car.gameObject.name);
        // Car 1, GADE, keeps its speed.
        Assert.Equal(speed, Playing.Car.Speed);
    }

    [Fact]
    public void A_faster_finish_is_a_new_record()
    {
        Play.Race(1);
        Play.Finish(3);
        Assert.Equal(carstate.finish, Playing.Car.cs);
        float time = PlayerPrefs.GetFloat("time_record");
        // The stored time falls between 4 and 4.5 s.
        Assert.InRange(time, 4, 4.5);
        Assert.Equal(1, PlayerPrefs.GetInt("new_record"));
        Assert.Equal(time, (double)Row("MAP1_SCORE"), 4);
        // The record row takes the car raced, 0, while map 0 keeps 100000.
        Assert.Equal(0L, Row("MAP1_BEST_CAR"));
        Assert.Equal(100000L, Row("MAP0_SCORE"));
        Until("06_Finish");
        Assert.Equal("06_Finish", Scene);
    }

    [Fact]
    public void A_three_lap_race_ends_on_the_third_crossing()
    {
        Play.Race(0);
        car car = Playing.Car;
        // The lap total is raised to 3 before any crossing.
        car.tot_lap = 3;
        Play.Touch(Playing.finishtrigger);
        Play.Touch(Playing.finishtrigger);
        Play.Touch(Playing.finishobject);
        // After one crossing the display reads lap 2 and the last-lap sign stays off.
        Assert.Equal("2    ", Playing.lapcount.text);
        Assert.False(Playing.lastlap.activeSelf);
        // The second crossing reaches lap 3, the last, and shows its sign.
        Play.Touch(Playing.finishobject);
        Assert.Equal("3    ", Playing.lapcount.text);
        Assert.True(Playing.lastlap.activeSelf);
        // The third crossing finishes the race.
        Play.Touch(Playing.finishobject);
        Assert.Equal(carstate.finish, car.cs);
    }

    [Fact]
    public void A_slower_finish_writes_nothing()
    {
        Play.Race(0);
        // The stored map 0 best of 2.5 with car 4 beats a run of about 4 s.
        Player(Host.nickname, 200, 2, 2.5, 100000, 4, -1);
        Play.Finish(3);
        Run(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("new_record"));
        // Both rows keep their values.
        Assert.Equal(2.5, Row("MAP0_SCORE"));
        Assert.Equal(4L, Row("MAP0_BEST_CAR"));
    }

    [Fact]
    public void A_crash_shows_the_death_UI_and_the_ad_doubles_the_coins()
    {
        Play.Race(0);
        // Three coins are picked up before the crash.
        foreach (GameObject c in Playing.coins.Where(c => c.activeSelf).Take(3)) Play.Touch(c);
        Play.Touch(Playing.death);
        Run(0.1f);
        Assert.Equal(carstate.death, Playing.Car.cs);
        Assert.True(Playing.UI_death.activeSelf);
        Assert.False(Playing.gm.UI_playing.activeSelf);
        Assert.False(Playing.cam.GetComponent<AudioSource>().enabled);
        // Exactly one of the fail words is shown.
        Assert.Single(Playing.failwords, w => w.activeSelf);
        Assert.Equal("3", Playing.death_coin.text);

        // The ad doubles the coin record from 3 to 6, and only once.
        Press(Playing.ad_btn);
        Run(0.1f);
        Assert.Equal(6, PlayerPrefs.GetInt("coin_record"));
        Assert.Equal("6", Playing.death_coin.text);
        Assert.False(Engine.Press(Playing.ad_btn));

        Press(Playing.death_ok);
        Run(0.1f);
        // OK adds the 6 coins to the 200 in COIN and returns to the garage.
        Assert.Equal(206, Play.Coin);
        Assert.Equal("02_Garage", Scene);
    }

    [Fact]
    public void Pause_stops_the_race_and_continue_resumes_it()
    {
        Play.Race(0);
        Engine.TouchDown(new Vector3(500, 900, 0));
        Run(0.5f);
        // Escape pauses mid-race with the touch still held.
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        car car = Playing.Car;
        float speed = car.Speed;
        Vector3 at = car.transform.position;
        string time = Playing.playing_time.text;
        // During a second of pause, speed, z and the timer text stay fixed.
        Run(1);
        Assert.True(Playing.UI_pause.activeSelf);
        Assert.Equal(speed, car.Speed);
        Assert.Equal(at.z, car.transform.position.z);
        Assert.Equal(time, Playing.playing_time.text);

        Press(Playing.continue_btn);
        // Continue resumes the race: the held touch keeps speeding the car up and the timer moves
        // again.
        Run(0.5f);
        Assert.False(Playing.UI_pause.activeSelf);
        Assert.True(car.Speed > speed);
        Assert.NotEqual(time, Playing.playing_time.text);
    }
}
