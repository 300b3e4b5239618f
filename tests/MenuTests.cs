/*
 * Walks the menus around the race: the ranking boards, the tutorial, the background music, the
 * back key and the moves between scenes. Each test starts from one of Play's paths through the
 * scenes, then drives the UI with Press, Run and Engine's key, touch and contact calls. The
 * ranking test rewrites rows through Host.Player, so the boards are expected to follow the
 * database while they are open and to stop once they are left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class MenuTests
{
    /// <summary>
    /// Opens the ranking from the garage and waits 0.1 s.
    /// </summary>
    static void ToRanking()
    {
        Play.ToGarage();
        Press(Garage.rank_btn);
        Run(0.1f);
    }

    [Fact]
    public void The_ranking_lists_times_in_order_and_follows_the_database()
    {
        ToRanking();
        // Each row reads name, time, car and icon, with 100000 shown as EMPTY or NO RECORD and no
        // car as "-". The last line is the player's own, and its percentage is rank over rows, so
        // 4 of 4 gives 100.
        Assert.Equal(new[] {
            "ACE 41.25 W-80 icon_1", "NEO 47.8 ZEET icon_0", "RUBY 60.125 BONI icon_3", "DRIFTER EMPTY - icon_2",
            "me: DRIFTER icon_2 NO RECORD - rank 4 [상위 100%]" }, Ranking.Rows(0));
        Run(2);
        // After two seconds, board 0 for map 0 is up and its background matches.
        Assert.True(Ranking.boards[0].gameObject.activeSelf && !Ranking.boards[1].gameObject.activeSelf);
        Assert.Equal("rank_background_0", Ranking.background.GetComponent<Image>().sprite.name);

        // The second tab swaps to board 1 and its background.
        Press(Ranking.tabs[1]);
        Run(0.1f);
        Assert.True(Ranking.boards[1].gameObject.activeSelf && !Ranking.boards[0].gameObject.activeSelf);
        Assert.Equal("rank_background_1", Ranking.background.GetComponent<Image>().sprite.name);
        // The player's map 1 time becomes 55.12345 with car 2, shown as 55.123 with ZEET.
        Player(Host.nickname, 200, 2, 100000, 55.12345, -1, 2);
        // NEO's map 1 time of 0 sorts to the top and is shown as EMPTY.
        Player("NEO", 50, 0, 47.8, 0, 2, 4);
        Run(0.1f);
        // The player is now third of four, and 3 over 4 gives 75.
        Assert.Equal(new[] {
            "NEO EMPTY QBEE icon_0", "ACE 52.5 RINO icon_1", "DRIFTER 55.123 ZEET icon_2", "RUBY 58.75 GADE icon_3",
            "me: DRIFTER icon_2 55.123 ZEET rank 3 [상위 75%]" }, Ranking.Rows(1));

        // the boards left behind follow the database no more
        Text my_time = Ranking.boards[1].my_time_text;
        // Escape leaves the ranking, and a faster time is written after that.
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        Player(Host.nickname, 200, 2, 100000, 40.5, -1, 2);
        Run(0.1f);
        // The kept text still shows the old time.
        Assert.Equal("55.123", my_time.text);
    }

    [Fact]
    public void The_tutorial_steps_on_triggers_and_ends_on_death_or_finish()
    {
        Play.ToMapSelect();
        // Sound is off, so the guide's audio source is disabled.
        PlayerPrefs.SetInt("sound", 1);
        Press(MapSelect.tutorial_btn);
        Press(MapSelect.tutorial_go);
        Run(0.1f);
        Assert.Equal("07_Tutorial", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_first"));
        Assert.False(Tutorial.guide.GetComponent<AudioSource>().enabled);
        Press(Tutorial.next0);
        Press(Tutorial.next1);
        // Two next presses reach page 2; the car stays disabled until start is pressed.
        Assert.True(Tutorial.pages[2].activeSelf && !Tutorial.pages[0].activeSelf);
        Assert.False(Tutorial.car.enabled);
        Press(Tutorial.start_btn);
        Assert.True(Tutorial.car.enabled && Tutorial.steps[0].activeSelf);

        Engine.Contact(Tutorial.car.gameObject, Tutorial.step_triggers[0]);
        Assert.True(Tutorial.steps[1].activeSelf && !Tutorial.steps[0].activeSelf);
        // A second contact with the same trigger is refused, and the guide stays at step 2.
        Assert.False(Engine.Contact(Tutorial.car.gameObject, Tutorial.step_triggers[0]));
        Assert.Equal(2, Tutorial.guide.step);

        // Hitting the death object hides every step, shows the regame panel and sets the car to
        // death.
        Engine.Contact(Tutorial.car.gameObject, Tutorial.death);
        Assert.True(Tutorial.guide.regame.activeSelf);
        Assert.DoesNotContain(Tutorial.steps, s => s.activeSelf);
        Assert.Equal(carstate.death, Tutorial.car.cs);

        Press(Tutorial.regame_btn);
        Run(0.1f);
        Press(Tutorial.next0);
        Press(Tutorial.next1);
        Press(Tutorial.start_btn);
        // The touch is held so the car is moving when it reaches the finish.
        Engine.TouchDown(new Vector3(500, 900, 0));
        Run(0.5f);
        Engine.Contact(Tutorial.car.gameObject, Tutorial.finish);
        Vector3 at = Tutorial.car.transform.position;
        Run(0.5f);
        Assert.True(Tutorial.guide.tutorial_finish_obj.activeSelf);
        Assert.False(Tutorial.car.enabled);
        // The same z half a second later shows the car stopped at the finish.
        Assert.Equal(at.z, Tutorial.car.transform.position.z);
    }

    /// <summary>
    /// Counts the bgm_script objects in the loaded scenes.
    /// </summary>
    static int Music() { return UnityEngine.Object.FindObjectsOfType<bgm_script>().Length; }

    [Fact]
    public void One_music_plays_through_the_menus_and_none_in_a_race()
    {
        Play.ToMapSelect();
        bgm_script music = UnityEngine.Object.FindObjectsOfType<bgm_script>().Single();
        // The music object from the intro is the only one, carried into map select.
        Assert.Same(Intro.bgm.GetComponent<bgm_script>(), music);
        Press(MapSelect.map_btn[0]);
        Press(MapSelect.start_btn);
        Until("05_Playing0");
        Run(0.1f);
        // A race scene has no music object.
        Assert.Equal(0, Music());

        Press(Playing.bt_pause);
        Run(5.7f);
        Press(Playing.bt_pause);
        Press(Playing.menu_btn);
        Until("02_Garage");
        Run(0.1f);
        // Back in the garage, its own music object is the single one.
        Assert.Same(Garage.bgm.GetComponent<bgm_script>(), UnityEngine.Object.FindObjectsOfType<bgm_script>().Single());
        Press(Garage.rank_btn);
        Run(0.1f);
        // Opening the ranking keeps exactly one.
        Assert.Equal(1, Music());
    }

    [Fact]
    public void The_back_key_closes_a_popup_or_toggles_the_quit_popup()
    {
        Play.ToGarage();
        bool quit = false;
        // The flag turns true only if Application.quitting fires.
        Application.quitting += () => quit = true;
        Press(Garage.store_btn);
        // The three quits entries mark which view the back key acts on; with the store open, it is
        // the second.
        Assert.Equal(new[] { false, true, false }, Garage.quits.Select(q => q.activeSelf));
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        Assert.False(Garage.store.store.activeSelf);
        Assert.False(Garage.quit_popup.activeSelf);
        // Escape closes the store before any quit popup opens, returning to the first entry.
        Assert.Equal(new[] { true, false, false }, Garage.quits.Select(q => q.activeSelf));

        // With nothing open, escape toggles the quit popup on and off.
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        Assert.True(Garage.quit_popup.activeSelf);
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        Assert.False(Garage.quit_popup.activeSelf);
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        // quit_no closes the popup without quitting.
        Press(Garage.quit_no);
        Assert.False(Garage.quit_popup.activeSelf);
        Assert.False(quit);
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        Assert.True(Garage.quit_popup.activeSelf);
        // quit_yes quits.
        Press(Garage.quit_yes);
        Assert.True(quit);

        Press(Garage.rank_btn);
        Run(0.1f);
        Engine.PressKey(KeyCode.Escape);
        Run(0.1f);
        // Escape on the ranking returns to the garage.
        Assert.Equal("02_Garage", Scene);
    }

    [Fact]
    public void Scene_moves_depend_on_the_guest_flag()
    {
        Play.ToMapSelect();
        Assert.True(GameObject.Find("fadein") != null);
        Run(1.2f);
        // The fadein object is gone after 1.2 s.
        Assert.True(GameObject.Find("fadein") == null);
        Press(MapSelect.back_btn);
        Run(0.1f);
        // Without the guest flag, back goes to the garage.
        Assert.Equal("02_Garage", Scene);
        Run(0.1f);
        Press(Garage.start_btn);
        Run(1.5f);
        Assert.Equal("02_Garage", Scene);
        // The garage holds for 1.5 s with a loading object, then moves to map select.
        Assert.True(GameObject.Find("loading") != null);
        Until("08_MapSelect");
        Assert.Equal("08_MapSelect", Scene);

        Play.ToMapSelect(guest: true);
        Press(MapSelect.back_btn);
        Run(0.1f);
        // A guest's back goes to the intro instead, and so does the pause menu.
        Assert.Equal("01_Intro", Scene);
        Play.ToMapSelect(guest: true);
        Play.Go(1);
        Press(Playing.bt_pause);
        Press(Playing.menu_btn);
        Run(0.1f);
        Assert.Equal("01_Intro", Scene);

        // Play.Race signs in without the guest flag.
        Play.Race(1);
        Play.Finish(2);
        Until("06_Finish");
        Press(Finish.retry_btn);
        Run(0.1f);
        // Retry reloads the race on the same map, 1.
        Assert.Equal("05_Playing1", Scene);
    }
}
