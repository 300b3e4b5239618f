// 08_MapSelect: the two maps, the start button with its fade and loading text, the tutorial popup,
// the first-timer's popup and the back key.
using UnityEngine;
using UnityEngine.UI;
using static Host;

/// <summary>
/// MapSelect's Build wires the mapselect component to the two map buttons, the two popups, the back
/// button, the fade-out and the loading text, and reaches 07_Tutorial and 02_Garage through
/// scenemove components.
/// </summary>
public static class MapSelect
{
    public static mapselect select;
    public static GameObject[] map_btn;
    public static GameObject start_btn, background, guest_object, tutorial_obj, loading_text, tutorial_btn, tutorial_go, tutorial_close, back_btn;
    public static AudioSource bgm;

    public static void Build()
    {
        // Reuses Intro.Music, so this scene's music object gets the same AudioSource and
        // bgm_script pair as the Intro scene.
        bgm = Intro.Music();
        GameObject ui = Make("UI");
        select = ui.AddComponent<mapselect>();
        select.map_name_korea = Label("map_name_korea", ui);
        select.map_name_english = Label("map_name_english", ui);
        select.map_image = Sprites("map_btn", 4);
        select.map_background_image = Sprites("map_background", 2);
        map_btn = new GameObject[2];
        // The loop count of 2 matches the two map_background sprites loaded above; the map_btn
        // sprite count of 4 is passed as it stands.
        for (int i = 0; i < 2; i++)
        {
            // C# shares one for-loop variable across iterations, so each lambda needs its own
            // copy; capturing i directly would make both buttons call select_map(2) after the loop
            // ends.
            int n = i;
            map_btn[i] = Button("map" + i, ui, () => select.select_map(n));
        }
        select.map_btn = map_btn;
        background = Add<Image>("map_background", ui).gameObject;
        select.map_background = background;
        guest_object = Make("guest_object", ui, false);
        tutorial_obj = Make("tutorial_obj", ui, false);
        select.guest_object = guest_object;
        select.tutorial_obj = tutorial_obj;
        tutorial_btn = Button("tutorial_btn", ui, () => select.tutorial_obj_ctrl(true));
        tutorial_close = Button("tutorial_close", tutorial_obj, () => select.tutorial_obj_ctrl(false));
        scenemove tutorial = tutorial_obj.AddComponent<scenemove>();
        tutorial.SceneName = "07_Tutorial";
        tutorial_go = Button("tutorial_go", tutorial_obj, tutorial.OnMouseDown);
        scenemove move = ui.AddComponent<scenemove>();
        move.SceneName = "02_Garage";
        // Both the back button and the backbtn component added below are pointed at 02_Garage, so
        // a change of target must be made in both places.
        back_btn = Button("back_btn", ui, move.mapselect_secnemove);
        select.fadeout = Add<Image>("fadeout", ui, false).gameObject;
        loading_text = Label("loading_text", ui, false).gameObject;
        select.loading_text = loading_text;
        start_btn = Button("start_btn", ui, select.scene_move);
        backbtn back = ui.AddComponent<backbtn>();
        back.SceneName = "02_Garage";
        // Fade is called without its second argument here, so the fade object gets false, unlike
        // Intro, which passes true.
        back.fadein = Intro.Fade(ui);
    }
}
