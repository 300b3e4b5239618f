/*
 * Buys boxes, swipes the car strip, and picks paints and icons in the garage, checking both the UI
 * and the PlayerPrefs strings behind it. cars_open holds one character per car and paints_open
 * five per car, with a '1' marking an owned car or paint, so car c's paint p sits at index c*5+p.
 * Buy goes through the store, the box choice and the buy button in that order. Open waits 1.4 s
 * after the press before the result is read. Coins start at 200, a car box costs 100 and a paint
 * box 50.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class GarageTests
{
    static void Buy(GameObject box_btn)
    {
        Press(Garage.store_btn);
        Press(box_btn);
        Press(Garage.buy_btn);
        Run(0.1f);
    }

    static void Open(GameObject box)
    {
        Press(box);
        Run(1.4f);
    }

    [Fact]
    public void Opening_the_garage_shows_the_player()
    {
        Play.ToMapSelect();
        PlayerPrefs.SetString("cars_open", "101" + new string('0', 18));
        Play.BackToGarage();
        Assert.Equal(Host.nickname, Garage.code.nickname_text.text);
        Assert.Equal("200", Garage.code.coin_text.text);
        Assert.Equal("icon_2", Garage.Shown(Garage.icon));
        Assert.Equal("100", Garage.code.car_box_coin_text.text);
        Assert.Equal("50", Garage.code.paint_box_coin_text.text);
        Assert.Equal("CAR : BONI", Garage.show.carn.text);
        Assert.True(Garage.show.carstate[0].activeSelf);
        // Cars 0 and 2 are owned, so car 2's open marker shows and car 1's does not.
        Assert.True(Garage.code.cars_open[2].activeSelf && !Garage.code.cars_off[2].activeSelf);
        Assert.False(Garage.code.cars_open[1].activeSelf);

        // Rewriting the row's coins to 350 reaches the garage text within 0.6 s, so the shown
        // count follows the database.
        Host.Player(Host.nickname, 350, 5, 100000, 100000, -1, -1);
        Run(0.6f);
        Assert.Equal("350", Garage.code.coin_text.text);
    }

    [Fact]
    public void A_swipe_snaps_to_the_nearest_car_and_selects_only_an_owned_one()
    {
        Play.ToGarage();
        // Swiping two car widths less 150 snaps to the nearest slot, exactly -2 * distance, which
        // is ZEET at index 2.
        Garage.Swipe(-2 * Garage.distance + 150);
        Assert.Equal("CAR : ZEET", Garage.show.carn.text);
        Assert.Equal(-2 * Garage.distance, Garage.content.GetComponent<RectTransform>().anchoredPosition.x);
        // Car 2 is not owned yet, so car_num stays at 0 and its selected marker stays off.
        Assert.Equal(0, PlayerPrefs.GetInt("car_num"));
        Assert.False(Garage.show.carstate[2].activeSelf);

        PlayerPrefs.SetString("paints_open", "10000" + "10000" + "10110" + new string('0', 15));
        PlayerPrefs.SetString("cars_open", "101" + new string('0', 18));
        // A 30-unit swipe snaps back to the same slot; with car 2 now owned, it becomes the
        // selected car.
        Garage.Swipe(-30);
        Assert.Equal(2, PlayerPrefs.GetInt("car_num"));
        Assert.True(Garage.show.carstate[2].activeSelf);
        // The buttons follow car 2's paint group "10110", so only paints 0, 2 and 3 are enabled.
        Assert.Equal(new[] { true, false, true, true, false }, Enumerable.Range(0, 5).Select(p => GameObject.Find("paint2_" + p).GetComponent<Button>().enabled));

        // Choosing paint 3 stores it for car 2 and swaps the shown image from car2_0 to car2_3.
        Press(GameObject.Find("paint2_3"));
        Assert.Equal(3, PlayerPrefs.GetInt("2_paint_num"));
        Assert.True(GameObject.Find("car2_3").GetComponent<Image>().enabled);
        Assert.False(GameObject.Find("car2_0").GetComponent<Image>().enabled);
    }

    [Fact]
    public void The_chosen_car_moves_through_its_frames_in_turn()
    {
        Play.ToGarage();
        Run(1.2f);
        GameObject image = GameObject.Find("car0_0");
        List<int> frames = new List<int>();
        // 48 frames of 1/30 s span 1.6 s.
        for (int n = 0; n < 48; n++)
        {
            Engine.Frame(1f / 30);
            // The last character of the sprite name is the frame digit.
            int frame = Garage.Shown(image).Last() - '0';
            // Only changes are recorded, so each entry stands for one run of the same frame.
            if (frames.Count == 0 || frames[frames.Count - 1] != frame) frames.Add(frame);
        }
        // 8 or 9 runs in 1.6 s mean about one frame change every 0.2 s.
        Assert.InRange(frames.Count, 8, 9);
        // Each step must be +1 modulo 4, so a wrap from 3 to 0 counts as (0 - 3 + 4) % 4 = 1.
        Assert.All(frames.Skip(1).Select((frame, i) => (frame - frames[i] + 4) % 4), step => Assert.Equal(1, step));
    }

    [Fact]
    public void A_car_box_sells_an_unowned_car()
    {
        Play.ToGarage();
        Buy(Garage.car_box_btn);
        Assert.True(Garage.car_box.activeInHierarchy);
        Open(Garage.car_box);
        int won = Garage.store.random_num;
        // Car 0 is already owned, so the won car is one of 1 to 5.
        Assert.InRange(won, 1, 5);
        // 200 less the 100 price leaves 100, and the next car box costs 150.
        Assert.Equal(100, Play.Coin);
        Assert.Equal(150, PlayerPrefs.GetInt("car_box_coin"));
        Assert.Equal("150", Garage.code.car_box_coin_text.text);
        Assert.Equal(2, PlayerPrefs.GetString("cars_open").Count(c => c == '1'));
        Assert.Equal('1', PlayerPrefs.GetString("cars_open")[won]);
        Assert.True(Garage.code.cars_open[won].activeSelf);
        Assert.Equal("car_license_" + won, Garage.Shown(Garage.store.car_license));
        // The message starts with the won car's name, looked up by index.
        Assert.Equal(new[] { "BONI", "GADE", "ZEET", "W-80", "QBEE", "RINO" }[won] + " 차량을 획득하였습니다 !", Garage.store.car_name.text);
    }

    [Fact]
    public void Too_few_coins_or_every_car_owned_sell_nothing()
    {
        Play.ToGarage();
        // 40 coins are below the 50 paint box price.
        Host.Player(Host.nickname, 40, 2, 100000, 100000, -1, -1);
        Run(0.6f);
        Buy(Garage.paint_box_btn);
        Assert.True(Garage.code.purchase_fail_image.activeSelf);
        Assert.False(Garage.paint_box.activeInHierarchy);
        Run(1);
        // The fail image hides again within a second, and neither the coins nor the price change.
        Assert.False(Garage.code.purchase_fail_image.activeSelf);
        Assert.Equal(40, Play.Coin);
        Assert.Equal(50, PlayerPrefs.GetInt("paint_box_coin"));

        // With all six cars owned, the car box sells nothing, and its notice clears within 1.1 s.
        PlayerPrefs.SetString("cars_open", "111111" + new string('0', 15));
        Buy(Garage.car_box_btn);
        Assert.True(Garage.code.car_all_open_image.activeSelf);
        Run(1.1f);
        Assert.False(Garage.code.car_all_open_image.activeSelf || Garage.code.purchase_pop_up_image.activeSelf);
    }

    [Fact]
    public void A_paint_box_sells_a_paint_of_an_owned_car_until_all_are_owned()
    {
        Play.ToGarage();
        // Only cars 0 and 3 are owned, so only their paint groups, "11100" and "11010", can gain a
        // paint.
        PlayerPrefs.SetString("cars_open", "1001" + new string('0', 17));
        PlayerPrefs.SetString("paints_open", "11100" + "10000" + "10000" + "11010" + new string('0', 10));
        Buy(Garage.paint_box_btn);
        Open(Garage.paint_box);
        // 200 less the 50 price leaves 150, and the next paint box costs 80.
        Assert.Equal(150, Play.Coin);
        Assert.Equal(80, PlayerPrefs.GetInt("paint_box_coin"));
        string paints = PlayerPrefs.GetString("paints_open");
        // Exactly one of car 0's paint 3 or car 3's paint 2 is added; paint 4 stays unowned in
        // both results.
        Assert.True(paints == "11110" + "10000" + "10000" + "11010" + new string('0', 10) || paints == "11100" + "10000" + "10000" + "11110" + new string('0', 10));
        Assert.Equal("paint_license_" + (Garage.store.random_num * 5 + Garage.store.random_paint_num), Garage.Shown(Garage.store.paint_license));
        Press(Garage.paint_ok);

        // Every paint but slot 4 of the owned cars is now set, so the box reports all open and
        // charges nothing.
        PlayerPrefs.SetString("paints_open", "11110" + "10000" + "10000" + "11110" + new string('0', 10));
        Buy(Garage.paint_box_btn);
        Assert.True(Garage.code.paint_all_open_image.activeSelf);
        Assert.False(Garage.paint_box.activeInHierarchy);
        Assert.Equal(150, Play.Coin);
    }

    [Fact]
    public void Icon_and_coin_buttons_write_the_database()
    {
        Play.ToGarage();
        Press(Garage.icon_btn);
        // The chosen icon goes to the ICON row and closes the selector.
        Press(Garage.icon_btns[4]);
        Run(0.1f);
        Assert.Equal(4L, Row("ICON"));
        Assert.Equal("icon_4", Garage.Shown(Garage.icon));
        Assert.False(Garage.store.icon_select.activeSelf);

        // The coin button adds 100 coins, taking 200 to 300.
        Press(Garage.coin_btn);
        Run(0.1f);
        Assert.Equal(300, Play.Coin);
        Assert.Equal("300", Garage.code.coin_text.text);
    }
}
