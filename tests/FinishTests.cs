/*
 * Drives finished races on map 1 to the finish screen and checks what that screen shows and
 * writes. Finished seeds two rows with Host.Player before the race, so the player's rank and best
 * time are known in advance. Left_behind then writes a faster row after the screen is left. By the
 * asserts, Player's arguments run name, coins, icon, map 0 time, map 1 time, map 0 car, map 1 car,
 * and a time of 100000 reads as no record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class FinishTests
{
    // a race on map 1 to the finish screen, with the database's other rows set first
    static float Finished(int car_num, double my_best)
    {
        Play.ToMapSelect();
        // The car must be set before Go because the finish screen names the car raced; 3 gives
        // W-80 and 0 gives BONI.
        PlayerPrefs.SetInt("car_num", car_num);
        // This row's map 1 time of 2.0 beats any finish here, so the player ranks second, shown as
        // "0000002".
        Player("ACE", 900, 1, 41.25, 2.0, 3, 5);
        // my_best is the player's stored map 1 time: 100000 lets the race set a new record, while
        // 3.5 beats a race of 4 to 4.5 s and keeps the normal view.
        Player(Host.nickname, 200, 2, 100000, my_best, -1, 0);
        Play.Go(1);
        Play.Finish(3);
        Until("06_Finish");
        return PlayerPrefs.GetFloat("time_record");
    }

    /// <summary>
    /// Truncates to milliseconds and pads to six digits, so 4.2519 s becomes 4251 and then
    /// "004251".
    /// </summary>
    static string Six(double time) { return ((int)Math.Floor(time * 1000)).ToString("D6"); }

    [Fact]
    public void A_new_record_shows_its_time_car_and_rank()
    {
        float time = Finished(3, 100000);
        Run(0.1f);
        finish f = Finish.screen;
        Assert.True(f.newrecord_obj.activeSelf);
        Assert.False(f.normal_obj.activeSelf);
        Assert.Equal("W-80", f.newrecord_car_name.text);
        Assert.Equal("0000002", Finish.Digits(f.newrecord_my_rank));
        Run(0.8f);
        // At 0.9 s only the two leading digits need to match; by 2.5 s the whole time does.
        Assert.StartsWith(Six(time).Substring(0, 2), Finish.Digits(f.newrecord_finish_time));
        Run(1.6f);
        Assert.Equal(Six(time), Finish.Digits(f.newrecord_finish_time));
        // NEO's 1.5 on map 1 would push the player to third, so an unchanged "0000002" shows that
        // the left screen no longer updates.
        Assert.Equal("0000002", Left_behind(f.newrecord_my_rank));
    }

    // the rank digits of a finish screen that was left, after a faster player is written
    static string Left_behind(Text[] rank)
    {
        Press(Finish.home_btn);
        Run(0.1f);
        Player("NEO", 50, 0, 47.8, 1.5, 2, 4);
        Run(0.1f);
        return Finish.Digits(rank);
    }

    [Fact]
    public void The_normal_view_shows_the_best_time_and_rank_from_the_database()
    {
        float time = Finished(0, 3.5);
        Run(2.5f);
        finish f = Finish.screen;
        Assert.True(f.normal_obj.activeSelf);
        Assert.Equal("BONI", f.car_name.text);
        Assert.Equal(Six(time), Finish.Digits(f.finish_time));
        Assert.Equal("003500", Finish.Digits(f.best_time));
        Assert.Equal("0000002", Finish.Digits(f.my_rank));
        Assert.Equal("0000002", Left_behind(f.my_rank));
    }

    [Fact]
    public void The_bonus_adds_what_it_shows_and_home_adds_the_coins_to_COIN()
    {
        Finished(0, 100000);
        Run(1);
        // After one second the bonus button does not take a press; by 2.5 s it takes exactly one.
        Assert.False(Engine.Press(Finish.screen.newrecord_randomcoin_bt));
        Run(1.5f);
        int before = PlayerPrefs.GetInt("coin_record");
        Assert.True(Engine.Press(Finish.screen.newrecord_randomcoin_bt));
        Assert.False(Engine.Press(Finish.screen.newrecord_randomcoin_bt));
        Run(2);
        string shown = Finish.screen.newrecord_bonus_coin_text.text;
        Assert.StartsWith("FINISH COIN +", shown);
        int bonus = int.Parse(shown.Substring("FINISH COIN +".Length));
        Assert.Equal(before + bonus, PlayerPrefs.GetInt("coin_record"));

        Press(Finish.home_btn);
        Run(0.1f);
        // Home adds the coin record, bonus included, to the 200 coins in the COIN row.
        Assert.Equal(200 + before + bonus, Play.Coin);
        Assert.Equal("02_Garage", Scene);
    }

    [Fact]
    public void A_guest_touches_no_database_and_goes_home_to_the_map_select()
    {
        Play.ToMapSelect(guest: true);
        Play.Go(1);
        Play.Finish(3);
        Until("06_Finish");
        Run(3);
        Assert.True(Finish.screen.newrecord_obj.activeSelf == false && Finish.screen.normal_obj.activeSelf);
        // A guest has no stored best time or rank, so both fields are empty.
        Assert.Equal("", Finish.Digits(Finish.screen.best_time) + Finish.Digits(Finish.screen.my_rank));
        Press(Finish.home_btn);
        Run(0.1f);
        Assert.Equal(200, Play.Coin);
        // MAP1_SCORE keeps its no-record value of 100000.
        Assert.Equal(100000L, Row("MAP1_SCORE"));
        Assert.Equal("08_MapSelect", Scene);
    }
}
