// 02_Garage: the player's coins, nickname and icon, the car scroll with its paints, and the store.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

/// <summary>
/// Builds 02_Garage. The statics keep the components and buttons for Program and are reassigned
/// each time the scene is built.
/// </summary>
public static class Garage
{
    public static garage_db_code code;
    public static garage_store store;
    public static showcar show;
    public static GameObject content, icon, store_btn, car_box_btn, paint_box_btn, buy_btn, cancel_btn, car_box, paint_box;
    public static GameObject car_ok, paint_ok, popup_btn, icon_btn, coin_btn, start_btn, rank_btn;
    public static GameObject[] icon_btns, quits;
    public static GameObject quit_popup, quit_yes, quit_no;
    public static AudioSource bgm;
    /// <summary>
    /// Scroll distance between neighbouring car cards. scrollctrl gets it, and Swipe(-car *
    /// distance) moves the list by that many cards.
    /// </summary>
    public const int distance = 400;

    public static void Build()
    {
        bgm = Intro.Music();
        Intro.Sound();
        GameObject ui = Make("garage");
        code = ui.AddComponent<garage_db_code>();
        store = ui.AddComponent<garage_store>();
        code.coin_text = Label("coin_text", ui);
        code.nickname_text = Label("nickname_text", ui);
        code.car_box_coin_text = Label("car_box_coin_text", ui);
        code.paint_box_coin_text = Label("paint_box_coin_text", ui);
        // 21 entries with only car 0 open, matching the cars_open pref Host sets: a 1 followed by
        // twenty 0s.
        code.cars_open = Enumerable.Range(0, 21).Select(i => Make("car_open" + i, ui, i == 0)).ToArray();
        code.cars_off = Enumerable.Range(0, 21).Select(i => Make("car_off" + i, ui, i != 0)).ToArray();
        code.icons_spt = Sprites("icon", 6);
        icon = code.icon = Add<Image>("icon", ui).gameObject;
        code.logout_pop_up = Make("logout_pop_up", ui, false);

        // The store container starts off. store_btn turns it on through store_ctrl(true) and also
        // selects quits entry 1.
        GameObject shop = store.store = Make("store", ui, false);
        code.purchase_pop_up_image = Make("purchase_pop_up", shop, false);
        code.store_pop_up_text = Label("store_pop_up_text", code.purchase_pop_up_image);
        code.store_pop_up_coin_text = Label("store_pop_up_coin_text", code.purchase_pop_up_image);
        buy_btn = Button("buy", code.purchase_pop_up_image, code.purchase_store);
        cancel_btn = Button("cancel", code.purchase_pop_up_image, code.purchase_cancel);
        code.purchase_success_image = Make("purchase_success", shop, false);
        code.purchase_fail_image = Make("purchase_fail", shop, false);
        code.car_all_open_image = Make("car_all_open", shop, false);
        code.paint_all_open_image = Make("paint_all_open", shop, false);
        // Both box buttons open the same purchase popup, told apart by the string they pass.
        car_box_btn = Button("car_box_btn", shop, () => code.purchase_pop_up("car_box"));
        paint_box_btn = Button("paint_box_btn", shop, () => code.purchase_pop_up("paint_box"));

        store.purchase_car_box = Make("purchase_car_box", shop, false);
        // The shaking box is what Program presses after a buy, and its button runs car_box_open.
        // The first opening image and the success group start hidden inside the same
        // purchase_car_box parent.
        store.car_box_shake = car_box = Changing("car_box_shake", store.purchase_car_box);
        car_box.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(store.car_box_open);
        store.car_box_open_1 = Changing("car_box_open_1", store.purchase_car_box, false);
        store.car_open_success = Make("car_open_success", store.purchase_car_box, false);
        store.car_box_open_2 = Changing("car_box_open_2", store.car_open_success);
        store.car_license = Add<Image>("car_license", store.car_open_success).gameObject;
        // Six car licences for the six cards; the paint licences number 30, six cars by five
        // paints.
        store.car_license_sprite = Sprites("car_license", 6);
        store.car_name = Label("car_name", store.car_open_success);
        car_ok = Button("car_ok", store.car_open_success, store.car_box_init);

        store.purchase_paint_box = Make("purchase_paint_box", shop, false);
        store.paint_box_shake = paint_box = Changing("paint_box_shake", store.purchase_paint_box);
        paint_box.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(store.paint_box_open);
        store.paint_box_open_1 = Changing("paint_box_open_1", store.purchase_paint_box, false);
        store.paint_open_success = Make("paint_open_success", store.purchase_paint_box, false);
        store.paint_box_open_2 = Changing("paint_box_open_2", store.paint_open_success);
        store.paint_license = Add<Image>("paint_license", store.paint_open_success).gameObject;
        store.paint_license_sprite = Sprites("paint_license", 30);
        store.paint_name = Label("paint_name", store.paint_open_success);
        paint_ok = Button("paint_ok", store.paint_open_success, store.paint_box_init);

        store.purchase_popup = Add<Image>("purchase_popup", ui, false).gameObject;
        popup_btn = Button("popup_btn", shop, store.purchase_popup_generate);
        store.icon_select = Make("icon_select", ui, false);
        // Select hands each lambda its own i, so icon 4 calls icon_change(4) and then closes
        // icon_select.
        icon_btns = Enumerable.Range(0, 6).Select(i => Button("icon" + i, store.icon_select, () => { code.icon_change(i); store.icon_select_obj(false); })).ToArray();
        // the back key: quits_ctrl keeps one of the quit popup, the store's and the icon choice's close on
        GameObject back = Make("quits");
        quits_ctrl ctrl = back.AddComponent<quits_ctrl>();
        // The array order fixes the indexes quits_onoff takes: 0 the quit popup, 1 the store, 2
        // the icon choice.
        quits = ctrl.quits = new[] { Make("quit_main", back), Make("quit_store", back), Make("quit_icon", back) };
        quit_on quit = quits[0].AddComponent<quit_on>();
        quit_popup = quit.UI_quit = Make("quit_popup", ui, false);
        quit_yes = Button("quit_yes", quit_popup, quit.quit_);
        quit_no = Button("quit_no", quit_popup, quit.UIquit_off);
        quit_off close = quits[1].AddComponent<quit_off>();
        close.UI_off = shop;
        close = quits[2].AddComponent<quit_off>();
        close.UI_off = store.icon_select;
        icon_btn = Button("icon_btn", ui, () => { store.icon_select_obj(true); ctrl.quits_onoff(2); });
        store_btn = Button("store_btn", ui, () => { store.store_ctrl(true); ctrl.quits_onoff(1); });
        coin_btn = Button("coin_btn", ui, () => code.coin_plus(100));
        // One scenemove serves two buttons. rank_btn calls OnMouseDown with SceneName 03_Ranking.
        // start_btn calls fadeout_, with the fadeout_half object below as move.fadeout, and that
        // object's own SceneName is 08_MapSelect.
        scenemove move = ui.AddComponent<scenemove>();
        move.SceneName = "03_Ranking";
        rank_btn = Button("rank_btn", ui, move.OnMouseDown);
        GameObject fade = move.fadeout = Make("fadeout_half", ui, false);
        fadeout_half half = fade.AddComponent<fadeout_half>();
        half.black = fade.AddComponent<Image>();
        half.loading = Label("loading", fade, false).gameObject;
        half.SceneName = "08_MapSelect";
        start_btn = Button("start_btn", ui, move.fadeout_);

        show = code.showcar = Add<showcar>("showcar", ui);
        show.carn = Label("carn", ui);
        show.carstate = Enumerable.Range(0, 6).Select(i => Make("carstate" + i, ui, false)).ToArray();
        // The same array as code.cars_open, so showcar and garage_db_code see one set of open
        // flags.
        show.car_open = code.cars_open;
        // Given a RectTransform so that Swipe can move its anchoredPosition.
        content = Make("content", ui, true, typeof(RectTransform));
        for (int i = 0; i < 6; i++)
        {
            GameObject card = Make("card" + i, content);
            for (int p = 0; p < 4; p++)
            {
                GameObject image = Make("car" + i + "_" + p, card);
                // Four images per card, with only the first enabled at build.
                image.AddComponent<Image>().enabled = p == 0;
                image.AddComponent<movingcar>().spt = Sprites("car" + i + "_" + p + "_frame", 4);
            }
            for (int p = 0; p < 5; p++)
            {
                // Copied into a local declared inside the loop so each listener keeps its own
                // value, car*10+paint, for example 23 for car 2 paint 3. Capturing p itself would
                // give every listener p's final value.
                int num = i * 10 + p;
                GameObject paint = Make("paint" + i + "_" + p, show.carstate[i]);
                paint.AddComponent<Image>();
                paint_change change = paint.AddComponent<paint_change>();
                change.paints_spt = Sprites("paint_btn", 2);
                paint.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => change.paintnum_change(num));
            }
        }
        scrollctrl scroll = Add<scrollctrl>("scrollctrl", ui);
        scroll.content = content;
        scroll.showcar = show;
        scroll.selectcar = scroll.gameObject.AddComponent<selectcar>();
        scroll.selectcar.showcar = show;
        scroll.distance = distance;
    }

    // an image that plays its sprites through ui_change
    static GameObject Changing(string name, GameObject parent, bool active = true)
    {
        // Three sprites named after the object itself, for example car_box_shake_0 to
        // car_box_shake_2.
        GameObject go = Make(name, parent, active);
        go.AddComponent<Image>();
        go.AddComponent<ui_change>().spt = Sprites(name, 3);
        return go;
    }

    // a finger drags the car list by dx (what Unity's ScrollRect does with the content) and lifts
    public static void Swipe(float dx)
    {
        // The content is shifted between touch down and touch up, one frame after the touch, and
        // 0.2 s runs after the lift before callers read the car shown.
        RectTransform rt = content.GetComponent<RectTransform>();
        Engine.TouchDown(new Vector3(540, 1000, 0));
        Engine.Frame(1f / 30);
        rt.anchoredPosition = rt.anchoredPosition + new Vector3(dx, 0, 0);
        Engine.TouchUp();
        Run(0.2f);
    }

    /// <summary>
    /// The name of the image's sprite, or null when it has none.
    /// </summary>
    public static string Shown(GameObject go) { return go.GetComponent<Image>().sprite?.name; }
}
