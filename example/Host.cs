// The host's part, as Unity's scene files and player would do it: a signed-in player's saved state,
// the scenes registered by name so that the scripts' own LoadScene calls load them, and small helpers
// that make an object with its components.
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string nickname = "DRIFTER";

    public static DatabaseReference db => FirebaseDatabase.DefaultInstance.RootReference;

    // a new start of the game on the phone of a signed-in player (or a guest), at 01_Intro
    public static void Start(bool guest = false)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Engine.AddScene("01_Intro", Intro.Build);
        Engine.AddScene("08_MapSelect", MapSelect.Build);
        Engine.AddScene("05_Playing0", Playing.Build);
        Engine.AddScene("05_Playing1", Playing.Build);
        Engine.AddScene("06_Finish", Finish.Build);
        Engine.AddScene("02_Garage", Garage.Build);
        Engine.AddScene("03_Ranking", Ranking.Build);
        Engine.AddScene("07_Tutorial", Tutorial.Build);
        if (!guest) PlayerPrefs.SetString("nickname", nickname);
        PlayerPrefs.SetInt("guest", guest ? 1 : 0);
        PlayerPrefs.SetInt("car_num", 0);
        PlayerPrefs.SetString("cars_open", "1" + new string('0', 20));
        PlayerPrefs.SetString("paints_open", string.Concat(Enumerable.Repeat("10000", 6)));
        PlayerPrefs.SetInt("car_box_coin", 100);
        PlayerPrefs.SetInt("paint_box_coin", 50);
        FirebaseAuth.DefaultInstance.CurrentUser = guest ? null : new FirebaseUser();
        db.SetValueAsync(null);
        Player(nickname, 200, 2, 100000, 100000, -1, -1);
        Player("ACE", 900, 1, 41.25, 52.5, 3, 5);
        Player("NEO", 50, 0, 47.8, 100000, 2, -1);
        Player("RUBY", 120, 3, 60.125, 58.75, 0, 1);
        db.Child("CURVEMISSION_PEOPLENUM").Child("COUNT").Child("NUMBER").SetValueAsync(4);
        Engine.Load("01_Intro");
    }

    public static void Player(string name, int coin, int icon, double map0, double map1, int car0, int car1)
    {
        db.Child("CURVEMISSION_DATABASE").Child(name + "_DB").SetValueAsync(new Dictionary<string, object> {
            { "NICKNAME", name }, { "COIN", coin }, { "ICON", icon }, { "MAP0_SCORE", map0 }, { "MAP1_SCORE", map1 },
            { "MAP0_BEST_CAR", car0 }, { "MAP1_BEST_CAR", car1 } });
    }

    // a field of a player's database row
    public static object Row(string field, string name = nickname)
    {
        return db.Child("CURVEMISSION_DATABASE").Child(name + "_DB").Child(field).GetValueAsync().Result.Value;
    }

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    public static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, GameObject parent = null, bool active = true) { return Add<Text>(name, parent, active); }

    public static Text[] Labels(string name, int n, GameObject parent = null)
    {
        return Enumerable.Range(0, n).Select(i => Label(name + i, parent)).ToArray();
    }

    public static Sprite[] Sprites(string name, int n)
    {
        return Enumerable.Range(0, n).Select(i => new Sprite(name + "_" + i)).ToArray();
    }

    // an object with an Image and a Button wired to its handler, as the editor's OnClick list is
    public static GameObject Button(string name, GameObject parent, Action on_click, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(on_click);
        return go;
    }

    public static void Press(GameObject button) { Engine.Press(button); }
    public static void Run(float seconds) { Engine.Run(seconds); }

    // frames until the scene is loaded (at most 10 s)
    public static void Until(string scene)
    {
        for (int n = 0; n < 300 && Scene != scene; n++) Engine.Frame(1f / 30);
    }
}
