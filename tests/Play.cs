// The player's ways through the game's scenes, shared by the tests.
using System.Linq;
using UnityEngine;
using static Host;

public static class Play
{
    public static void ToMapSelect(bool guest = false)
    {
        Start(guest);
        Run(0.2f);
        Press(Intro.start_btn);
        Until("08_MapSelect");
        Run(0.1f);
    }

    // map select, start, and the countdown
    public static void Race(int map, bool countdown = true)
    {
        ToMapSelect();
        Go(map, countdown);
    }

    public static void Go(int map, bool countdown = true)
    {
        Press(MapSelect.map_btn[map]);
        Press(MapSelect.start_btn);
        Until("05_Playing" + map);
        // 5.7 seconds of play outlasts the countdown, so the car is already driving on return.
        if (countdown) Run(5.7f);
    }

    public static void Touch(GameObject item) { Engine.Contact(Playing.Car.gameObject, item); }

    // two laps: through the finish trigger and twice over the finish line
    public static void Finish(float seconds)
    {
        // The touch is held for the whole run, so the car keeps speeding up.
        Engine.TouchDown(new Vector3(500, 900, 0));
        Run(seconds);
        Touch(Playing.finishtrigger);
        Touch(Playing.finishobject);
        Touch(Playing.finishobject);
        Run(0.1f);
    }

    public static void ToGarage()
    {
        ToMapSelect();
        BackToGarage();
    }

    public static void BackToGarage()
    {
        Engine.PressKey(KeyCode.Escape);
        Until("02_Garage");
        Run(1);
    }

    /// <summary>
    /// COIN comes back as a boxed long. Unboxing it straight to int would throw, so it is unboxed
    /// as long first and then narrowed.
    /// </summary>
    public static int Coin => (int)(long)Row("COIN");
}
