/*
 * Tracks a run's elapsed time and coins while the state is Playing, then ends the run in one of
 * two ways: gameover shows the death screen, while finish fades out, stores the run's coins and
 * time in PlayerPrefs and loads the finish scene after two seconds. The PlayerPrefs keys
 * coin_record, time_record and new_record carry results between these methods and to later scenes,
 * and Awake resets them each time this object loads. Both database writers read the whole
 * CURVEMISSION_DATABASE node, find the child whose NICKNAME matches the saved nickname, and write
 * under the key nickname + "_DB". death_data_update relies on gameover having stored coin_record
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;

public class gamemanager : MonoBehaviour
{
    /// <summary>
    /// GS gates the timer in Update, and both gameover and finish set it to End.
    /// </summary>
    public gamestate GS;
    public GameObject UI_playing;
    public GameObject UI_death;
    public GameObject bt_pause;
    public GameObject touch_detection;
    public GameObject[] failwords;
    public GameObject Car;
    public GameObject fadeout_;

    public Text playing_time;
    public Text playing_coin;
    public Text death_time;
    public Text death_coin;
    public float time;
    public AudioClip dead_sound;

    //compare_new_record
    DatabaseReference reference;
    public FirebaseAuth auth;
    public FirebaseUser user;
    public string Email;
    public string uid;
    public double SCORE;
    string map_score = null;
    string map_best_car = null;

    void Awake()
    {
        PlayerPrefs.SetInt("new_record", 0);
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://game-database.example/");
        auth = Firebase_Auth.auth;
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        user = auth.CurrentUser;
        PlayerPrefs.SetInt("coin_record", 0);
        PlayerPrefs.SetFloat("time_record", 10000000);
    }
    // Start is called before the first frame update
    void Start()
    {
        // The car is found by name from the saved car number, so car_num 2 finds "car_2". Update
        // and both ending methods read its car component's coin, so this object must exist while
        // the state is Playing.
        Car = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num"));
    }

    // Update is called once per frame
    void Update()
    {
        if( GS == gamestate.Playing )
        {
            // Time only accumulates frame deltas while Playing, so it stops once either ending
            // sets End; "N2" shows it with two decimals.
            time += Time.deltaTime;
            playing_time.text = String.Format("{0:N2}", time);
            playing_coin.text = String.Format("{0:N0}", Car.GetComponent<car>().coin);
        }
        // This runs in every state, so the death panel shows coin_record as soon as gameover or
        // finish writes it.
        death_coin.text = Convert.ToString(PlayerPrefs.GetInt("coin_record"));
    }
    public void gameover()
    {
        GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = false;
        // Touch input stays active for 1.5 seconds after death, and then touch_detection_off
        // disables it.
        Invoke("touch_detection_off", 1.5f);
        GS = gamestate.End;
        death_time.text = String.Format("{0:N2}", time);
        PlayerPrefs.SetInt("coin_record", Car.GetComponent<car>().coin);
        UI_playing.gameObject.SetActive(false);
        bt_pause.gameObject.SetActive(false);
        UI_death.gameObject.SetActive(true);
        // Integer Random.Range excludes its upper bound, so one of failwords 0 through 8 is shown;
        // the array needs at least nine entries.
        failwords[UnityEngine.Random.Range(0, 9)].gameObject.SetActive(true);
    }
    void touch_detection_off()
    {
        touch_detection.gameObject.SetActive(false);
    }
    public void finish()
    {
        GS = gamestate.End;
        GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = false;
        UI_playing.gameObject.SetActive(false);
        bt_pause.gameObject.SetActive(false);
        fadeout_.gameObject.SetActive(true);
        PlayerPrefs.SetInt("coin_record", Car.GetComponent<car>().coin);
        PlayerPrefs.SetFloat("time_record", time);
        // COIN is passed as 0, so the stored coin total is rewritten as its former value plus
        // zero; this run's coins are kept only in PlayerPrefs here.
        WriteNewRecord(PlayerPrefs.GetString("nickname") + "_DB", time, PlayerPrefs.GetInt("car_num"), 0, PlayerPrefs.GetInt("map_num"));
        StartCoroutine(loadfinish(2.0f));
    }
    private IEnumerator loadfinish(float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("06_Finish");
    }
    public void death_data_update()
    {
        WriteNewCOIN(PlayerPrefs.GetString("nickname") + "_DB", PlayerPrefs.GetInt("coin_record"));
    }
    /// <summary>
    /// The query result arrives later on the main thread, after finish has already started its
    /// two-second delay, so new_record is set whenever the lookup returns.
    /// </summary>
    private void WriteNewRecord(string uid, double SCORE, int car_num, int COIN, int map_num)
    {
        string nickname_Compare;
        int Former_Coin;
        double SCORE_Compare = 0;

        DatabaseReference reF_Score = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference reF_Coin = FirebaseDatabase.DefaultInstance.RootReference;

        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task => {
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                foreach (DataSnapshot childSnapshot in task.Result.Children)
                {
                    // The map number chooses which score and best-car fields are compared and
                    // written. Any other map value keeps the field names from an earlier call, or
                    // null on the first call.
                    if (map_num == (int)Map.map0)
                    {
                        map_score = "MAP0_SCORE";
                        map_best_car = "MAP0_BEST_CAR";
                    }
                    else if (map_num == (int)Map.map1)
                    {
                        map_score = "MAP1_SCORE";
                        map_best_car = "MAP1_BEST_CAR";
                    }
                    nickname_Compare = childSnapshot.Child("NICKNAME").Value.ToString();
                    double.TryParse(childSnapshot.Child(map_score).Value.ToString(), out SCORE_Compare);

                    if (nickname_Compare == PlayerPrefs.GetString("nickname"))
                    {
                        int.TryParse(childSnapshot.Child("COIN").Value.ToString(), out Former_Coin);
                        COIN = COIN + Former_Coin;
                        reF_Coin.Child("CURVEMISSION_DATABASE").Child(uid).Child("COIN").SetValueAsync(COIN);

                        // A stored score greater than this run's time gets replaced, so lower
                        // times count as records. For example, a stored 42.5 and a run of 38.1
                        // writes 38.1 and the car number, and sets new_record to 1.
                        if (SCORE_Compare > SCORE)
                        {
                            reF_Score.Child("CURVEMISSION_DATABASE").Child(uid).Child(map_score).SetValueAsync(SCORE);
                            reF_Score.Child("CURVEMISSION_DATABASE").Child(uid).Child(map_best_car).SetValueAsync(car_num);

                            PlayerPrefs.SetInt("new_record", 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("new_record", 0);
                        }
                        // The loop stops at the first matching nickname, so later children are
                        // never checked.
                        return;
                    }
                }
            }
        });
    }
    /// <summary>
    /// Adds COIN to the coin total of the first child whose NICKNAME matches; a stored 120 plus 30
    /// writes 150. A faulted query writes nothing.
    /// </summary>
    private void WriteNewCOIN(string uid, int COIN)
    {
        string nickname_Compare;
        int Former_Coin;
        DatabaseReference reF_Coin = FirebaseDatabase.DefaultInstance.RootReference;

        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task => {
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                foreach (DataSnapshot childSnapshot in task.Result.Children)
                {
                    nickname_Compare = childSnapshot.Child("NICKNAME").Value.ToString();

                    if (nickname_Compare == PlayerPrefs.GetString("nickname"))
                    {
                        int.TryParse(childSnapshot.Child("COIN").Value.ToString(), out Former_Coin);
                        COIN = COIN + Former_Coin;
                        reF_Coin.Child("CURVEMISSION_DATABASE").Child(uid).Child("COIN").SetValueAsync(COIN);
                        return;
                    }
                }
            }
        });
    }
}
