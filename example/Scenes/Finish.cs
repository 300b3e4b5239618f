// 06_Finish: the normal and the new-record views of a finished race, the bonus coin button,
// home and retry.
using UnityEngine;
using UnityEngine.UI;
using static Host;

/// <summary>
/// Builds 06_Finish. The statics hold the finish component and the two buttons, so Program can read
/// and press them after the scene loads.
/// </summary>
public static class Finish
{
    public static finish screen;
    public static GameObject home_btn, retry_btn;

    public static void Build()
    {
        GameObject ui = Make("finish");
        ui.AddComponent<AudioSource>();
        screen = ui.AddComponent<finish>();
        screen.beep_sound = new AudioClip("beep");
        // Both views start inactive and share one finish component; FinishScreen reads which of
        // normal_obj and newrecord_obj is on. The time takes six digit labels and the rank takes
        // seven.
        GameObject normal = screen.normal_obj = Make("normal_obj", ui, false);
        screen.finish_time = Labels("finish_time", 6, normal);
        screen.best_time = Labels("best_time", 6, normal);
        screen.my_rank = Labels("my_rank", 7, normal);
        screen.coin_text = Label("coin_text", normal);
        screen.car_name = Label("car_name", normal);
        screen.bonus_coin_text = Label("bonus_coin_text", normal, false);
        screen.randomcoin_bt = Bonus("randomcoin_bt", normal);
        GameObject record = screen.newrecord_obj = Make("newrecord_obj", ui, false);
        record.AddComponent<AudioSource>();
        screen.newrecord_finish_time = Labels("newrecord_finish_time", 6, record);
        screen.newrecord_my_rank = Labels("newrecord_my_rank", 7, record);
        screen.newrecord_coin_text = Label("newrecord_coin_text", record);
        screen.newrecord_car_name = Label("newrecord_car_name", record);
        screen.newrecord_bonus_coin_text = Label("newrecord_bonus_coin_text", record, false);
        screen.newrecord_randomcoin_bt = Bonus("newrecord_randomcoin_bt", record);
        scenemove home = Add<scenemove>("home", ui);
        home.SceneName = "08_MapSelect";
        scenemove retry = Add<scenemove>("retry", ui);
        retry.SceneName = "05_Playing";
        // Home and retry both run coin_data_update before their scenemove call, so the coin total
        // is written whichever way the player leaves.
        home_btn = Button("home_btn", ui, () => { screen.coin_data_update(); home.finish_home(); });
        retry_btn = Button("retry_btn", ui, () => { screen.coin_data_update(); retry.finish_retry(); });
    }

    // the bonus button, off until the time has settled
    static GameObject Bonus(string name, GameObject parent)
    {
        GameObject go = Button(name, parent, () => screen.random_coin());
        go.GetComponent<UnityEngine.UI.Button>().enabled = false;
        go.AddComponent<AudioSource>();
        // Both views' buttons get three sprites, randomcoin_bt_0 to randomcoin_bt_2, handed to
        // ui_change.
        go.AddComponent<ui_change>().spt = Sprites("randomcoin_bt", 3);
        return go;
    }

    // what the screen shows now: the view's time digits, rank digits and best time digits
    public static string Digits(Text[] texts) { return string.Concat(System.Array.ConvertAll(texts, t => t.text)); }
}
