// 03_Ranking (the example's name): one leaderboard per map with its top rows and the player's own
// row, the two map tabs, and the back key to the garage.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

/// <summary>
/// Ranking builds two leaderboard panels, one per map, a tab for each, and a back target of
/// 02_Garage; Rows reads the panels' texts back out.
/// </summary>
public static class Ranking
{
    public static create_rank_text[] boards = new create_rank_text[2];
    public static GameObject[] tabs = new GameObject[2];
    public static GameObject background;

    public static void Build()
    {
        GameObject ui = Make("ranking");
        select_rank_object select = ui.AddComponent<select_rank_object>();
        background = select.map_background = Add<Image>("map_background", ui).gameObject;
        select.map_background_image = Sprites("rank_background", 2);
        select.rank_object = new GameObject[2];
        for (int map = 0; map < 2; map++)
        {
            // Only map 0's panel is made with true; the tabs call select_map to change the shown
            // panel.
            GameObject panel = select.rank_object[map] = Make("rank_map" + map, ui, map == 0);
            create_rank_text board = boards[map] = panel.AddComponent<create_rank_text>();
            board.map_num = map;
            board.content = panel;
            // Each board has five rows of nickname, score and car labels, plus five icons chosen
            // from six icon sprites.
            board.nickname_text = Labels("nickname", 5, panel);
            board.score_text = Labels("score", 5, panel);
            board.car_text = Labels("car", 5, panel);
            board.icons = Enumerable.Range(0, 5).Select(i => Add<Image>("icon" + i, panel).gameObject).ToArray();
            board.icons_spt = Sprites("icon", 6);
            board.my_icon = Add<Image>("my_icon", panel).gameObject;
            board.my_name_text = Label("my_name", panel);
            board.my_car_text = Label("my_car", panel);
            board.my_time_text = Label("my_time", panel);
            board.my_rank_text = Label("my_rank", panel);
            board.my_highrank = Label("my_highrank", panel);
            // The map is copied so each tab's lambda keeps its own map number; capturing the loop
            // variable would give both tabs 2.
            int n = map;
            tabs[map] = Button("tab" + map, ui, () => select.select_map(n));
        }
        Add<quit_scenemove>("back", ui).scenename = "02_Garage";
    }

    // a leaderboard's rows as they stand: "nickname time car icon" each, then the player's row
    public static string[] Rows(int map)
    {
        create_rank_text b = boards[map];
        // Rows with an empty nickname are skipped. With three names filled in, the result has
        // three rows plus the "me:" row, four entries in all. The player's row lists name, icon,
        // time and car, which is a different order from the top rows. A missing sprite adds
        // nothing to the text, since a null name concatenates as empty.
        return Enumerable.Range(0, 5).Where(i => b.nickname_text[i].text != "").Select(i => b.nickname_text[i].text + " " + b.score_text[i].text + " " + b.car_text[i].text + " " + b.icons[i].GetComponent<Image>().sprite?.name)
            .Append("me: " + b.my_name_text.text + " " + b.my_icon.GetComponent<Image>().sprite?.name + " " + b.my_time_text.text + " " + b.my_car_text.text + " rank " + b.my_rank_text.text + " " + b.my_highrank.text).ToArray();
    }
}
