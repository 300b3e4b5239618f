/*
 * Runs the race results screen. The saved new_record flag picks the normal or the new-record
 * panel. A coroutine scrambles six time digits while Update reveals them from time_record, one
 * every 0.4 s, with a beep. For signed-in players Start listens to the score-ordered database list
 * to show the player's rank, plus best time on the normal panel. The last digit enables the bonus
 * button; random_coin counts a random bonus into coin_record, and coin_data_update adds
 * coin_record to the stored COIN total.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class finish : MonoBehaviour {

    DatabaseReference reference;

    public FirebaseAuth auth;

    public FirebaseUser user;

    /// <summary>
    /// Nickname of the entry being checked in the rank listener.
    /// </summary>
    string compare_nickname;

    double best_time_value;



    public GameObject normal_obj;

    public GameObject newrecord_obj;

    public Text[] finish_time;

    public Text[] best_time;

    public Text[] my_rank;

    public Text coin_text;

    public Text car_name;

    public Text bonus_coin_text;

    public Text[] newrecord_finish_time;

    public Text[] newrecord_my_rank;

    public Text newrecord_coin_text;

    public Text newrecord_car_name;

    public Text newrecord_bonus_coin_text;


    public GameObject randomcoin_bt;

    public GameObject newrecord_randomcoin_bt;


    /// <summary>
    /// One flag per time digit, set once Update has revealed it; the scramble coroutine leaves
    /// flagged digits alone and stops after the last one.
    /// </summary>
    bool[] finish_time_text_bool = new bool[6];

    bool[] newrecord_time_text_bool = new bool[6];

    public string Email;

    public string uid;

    /// <summary>
    /// Database key of the current map's score, MAP0_SCORE or MAP1_SCORE.
    /// </summary>
    string map_score;

    float best_time_score;

    /// <summary>
    /// Seconds since this screen started; it drives the digit reveal schedule.
    /// </summary>
    float time_count;

    /// <summary>
    /// Part of the finish time still to be shown; each reveal step takes its digit off the front.
    /// </summary>
    float cal_score;

    /// <summary>
    /// Kept with rank_changed so OnDestroy can detach the exact handler Start attached.
    /// </summary>
    Query rank_query;

    System.EventHandler<ValueChangedEventArgs> rank_changed;


    public AudioClip beep_sound;

    public float sound_volume = 0.7f;

    void Awake()
    {
        // 0 shows the normal panel and 1 the new-record panel; any other value shows neither, and
        // Start and Update then skip their work too.
        switch(PlayerPrefs.GetInt("new_record"))
        {
            case 0:
                normal_obj.gameObject.SetActive(true);
                break;
            case 1:
                newrecord_obj.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        
        // With sound off every audio source used here is set to volume 0; otherwise only this
        // object's source gets sound_volume and the two button sources keep their own volume.
        if(PlayerPrefs.GetInt("sound") == (int)SOUNDOFF.SOUND_OFF)
        {
            GetComponent<AudioSource>().volume = 0;
            randomcoin_bt.GetComponent<AudioSource>().volume = 0;
            newrecord_randomcoin_bt.GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            GetComponent<AudioSource>().volume = sound_volume;
        }
    }

    void Start() {
      // Loaded before any reveal, since the digit methods consume this value step by step.
      cal_score = PlayerPrefs.GetFloat("time_record");

      switch(PlayerPrefs.GetInt("new_record"))
      {
          case 0:
              // Maps the saved car index 0 to 5 to its display name; any other index shows ERROR!.
              switch (PlayerPrefs.GetInt("car_num"))
              {
                  case 0:
                      car_name.text = "BONI";
                      break;
                  case 1:
                      car_name.text = "GADE";
                      break;
                  case 2:
                      car_name.text = "ZEET";
                      break;
                  case 3:
                      car_name.text = "W-80";
                      break;
                  case 4:
                      car_name.text = "QBEE";
                      break;
                  case 5:
                      car_name.text = "RINO";
                      break;
                  default:
                      car_name.text = "ERROR!";
                      break;
              }

              // Started by name, the same way the coroutine restarts itself.
              StartCoroutine("finish_time_text");

              // guest 0 means a signed-in player; guests skip all database work, and their rank
              // and best time texts keep whatever they held.
              if (PlayerPrefs.GetInt("guest") == 0)
              {
                  // Sets the database URL the editor uses for the default app.
                  FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://racing-scores.example/");
                  
                  auth = Firebase_Auth.auth;
                  

                  reference = FirebaseDatabase.DefaultInstance.RootReference;

                  user = auth.CurrentUser;



                  if (PlayerPrefs.GetInt("map_num") == (int)Map.map0)
                  {
                      map_score = "MAP0_SCORE";
                  }
                  else if (PlayerPrefs.GetInt("map_num") == (int)Map.map1)
                  {
                      map_score = "MAP1_SCORE";
                  }

                  // With children ordered by the map's score key, the position of the player's
                  // entry is their rank.
                  rank_query = reference
                      .Child("CURVEMISSION_DATABASE")
                      .OrderByChild(map_score);
                  // The handler is stored in rank_changed as it is added, so OnDestroy can remove
                  // it; it runs on every change to the list, not just once.
                  rank_query.ValueChanged += rank_changed = (sender, args) => {
                          if (args.DatabaseError != null)
                          {
                              return;
                          }

                          // Counts from 1; e.g. if the player's entry is the third child, total is
                          // 3 and the rank reads 0000003.
                          int total = 1;
                          foreach (DataSnapshot childSnapshot in args.Snapshot.Children)
                          {
                              // The loop stops at the first entry whose NICKNAME matches the saved
                              // nickname, so later entries with the same name are ignored.
                              compare_nickname = childSnapshot.Child("NICKNAME").Value.ToString();
                              if (compare_nickname == PlayerPrefs.GetString("nickname"))
                              {
                                  best_rank_ui_cal(total);
                                  // The stored score is parsed from its string form to a double,
                                  // then cast to float for digit splitting.
                                  best_time_ui_cal((float)System.Convert.ToDouble(childSnapshot.Child(map_score).Value.ToString()));
                                  break;
                              }

                              total++;
                          }
                      };


              }
            break;
          case 1:
              switch (PlayerPrefs.GetInt("car_num"))
              {
                  case 0:
                      newrecord_car_name.text = "BONI";
                      break;
                  case 1:
                      newrecord_car_name.text = "GADE";
                      break;
                  case 2:
                      newrecord_car_name.text = "ZEET";
                      break;
                  case 3:
                      newrecord_car_name.text = "W-80";
                      break;
                  case 4:
                      newrecord_car_name.text = "QBEE";
                      break;
                  case 5:
                      newrecord_car_name.text = "RINO";
                      break;
                  default:
                      newrecord_car_name.text = "ERROR!";
                      break;
              }

              StartCoroutine("newrecord_finish_time_text");

              if (PlayerPrefs.GetInt("guest") == 0)
              {
                  FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://racing-scores.example/");

                  auth = Firebase_Auth.auth;


                  reference = FirebaseDatabase.DefaultInstance.RootReference;

                  user = auth.CurrentUser;



                  if (PlayerPrefs.GetInt("map_num") == (int)Map.map0)
                  {
                      map_score = "MAP0_SCORE";
                  }
                  else if (PlayerPrefs.GetInt("map_num") == (int)Map.map1)
                  {
                      map_score = "MAP1_SCORE";
                  }

                  rank_query = reference
                      .Child("CURVEMISSION_DATABASE")
                      .OrderByChild(map_score);
                  // Same listener as the normal panel, but it only shows the rank, since the
                  // new-record panel has no best-time fields.
                  rank_query.ValueChanged += rank_changed = (sender, args) => {
                          if (args.DatabaseError != null)
                          {
                              return;
                          }

                          int total = 1;
                          foreach (DataSnapshot childSnapshot in args.Snapshot.Children)
                          {
                              compare_nickname = childSnapshot.Child("NICKNAME").Value.ToString();
                              if (compare_nickname == PlayerPrefs.GetString("nickname"))
                              {
                                  newrecord_best_rank_ui_cal(total);
                                  break;
                              }

                              total++;
                          }
                      };
              }
              break;
          default:
              break;
      }
    }

    /// <summary>
    /// Detaching the listener stops database callbacks from writing into this screen's texts after
    /// it is gone.
    /// </summary>
    void OnDestroy()
    {
        if (rank_query != null)
        {
            rank_query.ValueChanged -= rank_changed;
        }
    }

    void Update()
    {
        time_count += Time.deltaTime;

        switch (PlayerPrefs.GetInt("new_record"))
        {
            case 0:
                // Refreshed every frame, so the count-up from coin_count shows as it happens.
                coin_text.text = System.Convert.ToString(PlayerPrefs.GetInt("coin_record"));

                // Thresholds run 0.4 s apart for digits 0 to 5 and are checked in order, so a long
                // frame that passes several still reveals them in order, which the digit split
                // needs because each step works on what the previous one left.
                if (time_count >= 0.4f && finish_time_text_bool[0] == false)
                {
                    finish_time_text_bool[0] = true;
                    finish_time_ui_cal(0);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 0.8f && finish_time_text_bool[1] == false)
                {
                    finish_time_text_bool[1] = true;
                    finish_time_ui_cal(1);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 1.2f && finish_time_text_bool[2] == false)
                {
                    finish_time_text_bool[2] = true;
                    finish_time_ui_cal(2);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 1.6f && finish_time_text_bool[3] == false)
                {
                    finish_time_text_bool[3] = true;
                    finish_time_ui_cal(3);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 2.0f && finish_time_text_bool[4] == false)
                {
                    finish_time_text_bool[4] = true;
                    finish_time_ui_cal(4);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 2.4f && finish_time_text_bool[5] == false)
                {
                    finish_time_text_bool[5] = true;
                    finish_time_ui_cal(5);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                    // After the sixth digit the bonus button becomes pressable, so random_coin can
                    // only run once the whole time is shown.
                    GetComponent<AudioSource>().enabled = false;

                    randomcoin_bt.GetComponent<Button>().enabled = true;
                }

                break;
            case 1:
                newrecord_coin_text.text = System.Convert.ToString(PlayerPrefs.GetInt("coin_record"));

                // True only in the frame where time_count first crosses 0.2 s, since time_count
                // minus deltaTime is the previous frame's total; this plays the new-record sound
                // once.
                if(time_count >= 0.2f && time_count - Time.deltaTime < 0.2f && newrecord_time_text_bool[0] == false)
                {
                    newrecord_obj.GetComponent<AudioSource>().Play();
                }
                if (time_count >= 0.4f && newrecord_time_text_bool[0] == false)
                {
                    newrecord_time_text_bool[0] = true;
                    newrecord_finish_time_ui_cal(0);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 0.8f && newrecord_time_text_bool[1] == false)
                {
                    newrecord_time_text_bool[1] = true;
                    newrecord_finish_time_ui_cal(1);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 1.2f && newrecord_time_text_bool[2] == false)
                {
                    newrecord_time_text_bool[2] = true;
                    newrecord_finish_time_ui_cal(2);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 1.6f && newrecord_time_text_bool[3] == false)
                {
                    newrecord_time_text_bool[3] = true;
                    newrecord_finish_time_ui_cal(3);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 2.0f && newrecord_time_text_bool[4] == false)
                {
                    newrecord_time_text_bool[4] = true;
                    newrecord_finish_time_ui_cal(4);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                }
                if (time_count >= 2.4f && newrecord_time_text_bool[5] == false)
                {
                    newrecord_time_text_bool[5] = true;
                    newrecord_finish_time_ui_cal(5);
                    GetComponent<AudioSource>().PlayOneShot(beep_sound);
                    GetComponent<AudioSource>().enabled = false;

                    newrecord_randomcoin_bt.GetComponent<Button>().enabled = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes a random digit into every slot not yet revealed, waits 0.05 s and starts itself again
    /// until the last digit is revealed, giving a rolling-number effect that Update replaces digit
    /// by digit.
    /// </summary>
    IEnumerator finish_time_text()
    {
        if (finish_time_text_bool[0] == false)
        {
            // With int bounds Random.Range excludes the upper bound, so scrambled digits run 0 to
            // 8.
            finish_time[0].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (finish_time_text_bool[1] == false)
        {
            finish_time[1].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (finish_time_text_bool[2] == false)
        {
            finish_time[2].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (finish_time_text_bool[3] == false)
        {
            finish_time[3].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (finish_time_text_bool[4] == false)
        {
            finish_time[4].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (finish_time_text_bool[5] == false)
        {
            finish_time[5].text = System.Convert.ToString(Random.Range(0, 9));
        }


        yield return new WaitForSeconds(0.05f);

        if(finish_time_text_bool[5] == false)
        {
            StartCoroutine("finish_time_text");
        }
    }

    /// <summary>
    /// Same rolling effect for the new-record panel's digits.
    /// </summary>
    IEnumerator newrecord_finish_time_text()
    {
        if (newrecord_time_text_bool[0] == false)
        {
            newrecord_finish_time[0].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (newrecord_time_text_bool[1] == false)
        {
            newrecord_finish_time[1].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (newrecord_time_text_bool[2] == false)
        {
            newrecord_finish_time[2].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (newrecord_time_text_bool[3] == false)
        {
            newrecord_finish_time[3].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (newrecord_time_text_bool[4] == false)
        {
            newrecord_finish_time[4].text = System.Convert.ToString(Random.Range(0, 9));
        }
        if (newrecord_time_text_bool[5] == false)
        {
            newrecord_finish_time[5].text = System.Convert.ToString(Random.Range(0, 9));
        }


        yield return new WaitForSeconds(0.05f);

        if (newrecord_time_text_bool[5] == false)
        {
            StartCoroutine("newrecord_finish_time_text");
        }
    }

    /// <summary>
    /// Runs only for signed-in players with a current user; the record key passed on is the saved
    /// nickname plus _DB.
    /// </summary>
    public void coin_data_update()
    {
        if (PlayerPrefs.GetInt("guest") == 0)
        {
            auth = Firebase_Auth.auth;

            reference = FirebaseDatabase.DefaultInstance.RootReference;

            user = auth.CurrentUser;


            if (user != null)
            {
                WriteNewCOIN(PlayerPrefs.GetString("nickname") + "_DB", PlayerPrefs.GetInt("coin_record"));
            }
        }
    }

    /// <summary>
    /// Reads the whole list ordered by NICKNAME, finds the first entry matching the saved nickname
    /// and writes its COIN plus the passed amount under CURVEMISSION_DATABASE, then the uid key,
    /// then COIN. The uid parameter hides the field of the same name.
    /// </summary>
    void WriteNewCOIN(string uid,
                    int COIN)
    {
        string nickname_Compare;
        int Former_Coin;

        DatabaseReference reF_Coin = FirebaseDatabase.DefaultInstance.RootReference;

        // ContinueWithOnMainThread runs the callback on Unity's main thread, where the PlayerPrefs
        // calls inside it belong.
        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task =>
        {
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
                        // If COIN does not parse, TryParse leaves Former_Coin at 0 and only the
                        // passed amount is written; e.g. a stored 50 plus a passed 12 writes 62.
                        int.TryParse(childSnapshot.Child("COIN").Value.ToString(), out Former_Coin);
                        COIN = Former_Coin + COIN;
                        reF_Coin.Child("CURVEMISSION_DATABASE").Child(uid).Child("COIN").SetValueAsync(COIN);
                        break;
                    }

                }


            }

        });
    }

    /// <summary>
    /// Shows one digit of the finish time and removes it from cal_score, so calls must come in
    /// order 0 to 5. E.g. 123.456 gives 1 (23.456 left), 2 (3.456), 3 (0.456), then 4, 5 and 6 from
    /// the fraction, each step multiplying what is left by 10 and keeping only the part after the
    /// point.
    /// </summary>
    void finish_time_ui_cal(int num)
    {
        switch(num)
        {
            case 0:
                finish_time[0].text = System.Convert.ToString((int)(cal_score/100));
                cal_score = cal_score - ((int)(cal_score/100))*100;
                break;
            case 1:
                finish_time[1].text = System.Convert.ToString((int)(cal_score / 10));
                cal_score = cal_score - ((int)(cal_score / 10)) * 10;
                break;
            case 2:
                finish_time[2].text = System.Convert.ToString((int)cal_score);
                cal_score = cal_score - ((int)cal_score);
                break;
            case 3:
                finish_time[3].text = System.Convert.ToString((int)(cal_score * 10));
                cal_score = cal_score * 10 - ((int)(cal_score * 10));
                break;
            case 4:
                finish_time[4].text = System.Convert.ToString((int)(cal_score * 10));
                cal_score = cal_score * 10 - ((int)(cal_score * 10));
                break;
            case 5:
                finish_time[5].text = System.Convert.ToString((int)(cal_score * 10));
                cal_score = cal_score * 10 - ((int)(cal_score * 10));
                break;
        }
    }

    /// <summary>
    /// Same digit split as finish_time_ui_cal, writing to the new-record panel and using the same
    /// cal_score.
    /// </summary>
    void newrecord_finish_time_ui_cal(int num)
    {
        switch (num)
        {
            case 0:
                newrecord_finish_time[0].text = System.Convert.ToString((int)(cal_score / 100));
                cal_score = cal_score - ((int)(cal_score / 100)) * 100;
                break;
            case 1:
                newrecord_finish_time[1].text = System.Convert.ToString((int)(cal_score / 10));
                cal_score = cal_score - ((int)(cal_score / 10)) * 10;
                break;
            case 2:
                newrecord_finish_time[2].text = System.Convert.ToString((int)cal_score);
                cal_score = cal_score - ((int)cal_score);
                break;
            case 3:
                newrecord_finish_time[3].text = System.Convert.ToString((int)(cal_score * 10));
                cal_score = cal_score * 10 - ((int)(cal_score * 10));
                break;
            case 4:
                newrecord_finish_time[4].text = System.Convert.ToString((int)(cal_score * 10));
                cal_score = cal_score * 10 - ((int)(cal_score * 10));
                break;
            case 5:
                newrecord_finish_time[5].text = System.Convert.ToString((int)(cal_score * 10));
                cal_score = cal_score * 10 - ((int)(cal_score * 10));
                break;
        }
    }

    /// <summary>
    /// Splits a score in one pass into three whole digits and three decimals, the same way
    /// finish_time_ui_cal does; e.g. 12.5 shows 0 1 2 5 0 0, and 1000 or more puts several digits
    /// in the first field, as 1234 / 100 gives 12.
    /// </summary>
    void best_time_ui_cal(float score)
    {
        best_time[0].text = System.Convert.ToString((int)(score / 100));
        score = score - ((int)(score / 100)) * 100;
        best_time[1].text = System.Convert.ToString((int)(score / 10));
        score = score - ((int)(score / 10)) * 10;
        best_time[2].text = System.Convert.ToString((int)score);
        score = score - ((int)score);
        best_time[3].text = System.Convert.ToString((int)(score * 10));
        score = score * 10 - ((int)(score * 10));
        best_time[4].text = System.Convert.ToString((int)(score * 10));
        score = score * 10 - ((int)(score * 10));
        best_time[5].text = System.Convert.ToString((int)(score * 10));
        score = score * 10 - ((int)(score * 10));


    }

    /// <summary>
    /// Writes the rank as seven digits, millions down to units; e.g. rank 1024 shows 0 0 0 1 0 2 4.
    /// </summary>
    void best_rank_ui_cal(float rank)
    {
        my_rank[0].text = System.Convert.ToString((int)(rank / 1000000));
        rank = rank - ((int)(rank / 1000000)) * 1000000;
        my_rank[1].text = System.Convert.ToString((int)(rank / 100000));
        rank = rank - ((int)(rank / 100000)) * 100000;
        my_rank[2].text = System.Convert.ToString((int)(rank / 10000));
        rank = rank - ((int)(rank / 10000)) * 10000;
        my_rank[3].text = System.Convert.ToString((int)(rank / 1000));
        rank = rank - ((int)(rank / 1000)) * 1000;
        my_rank[4].text = System.Convert.ToString((int)(rank / 100));
        rank = rank - ((int)(rank / 100)) * 100;
        my_rank[5].text = System.Convert.ToString((int)(rank / 10));
        rank = rank - ((int)(rank / 10)) * 10;
        my_rank[6].text = System.Convert.ToString((int)(rank));
        rank = rank - ((int)(rank));


    }

    /// <summary>
    /// Same seven-digit split for the new-record panel.
    /// </summary>
    void newrecord_best_rank_ui_cal(float rank)
    {
        newrecord_my_rank[0].text = System.Convert.ToString((int)(rank / 1000000));
        rank = rank - ((int)(rank / 1000000)) * 1000000;
        newrecord_my_rank[1].text = System.Convert.ToString((int)(rank / 100000));
        rank = rank - ((int)(rank / 100000)) * 100000;
        newrecord_my_rank[2].text = System.Convert.ToString((int)(rank / 10000));
        rank = rank - ((int)(rank / 10000)) * 10000;
        newrecord_my_rank[3].text = System.Convert.ToString((int)(rank / 1000));
        rank = rank - ((int)(rank / 1000)) * 1000;
        newrecord_my_rank[4].text = System.Convert.ToString((int)(rank / 100));
        rank = rank - ((int)(rank / 100)) * 100;
        newrecord_my_rank[5].text = System.Convert.ToString((int)(rank / 10));
        rank = rank - ((int)(rank / 10)) * 10;
        newrecord_my_rank[6].text = System.Convert.ToString((int)(rank));
        rank = rank - ((int)(rank));


    }

    /// <summary>
    /// Draws a bonus of 0 to 9 coins. It disables both bonus buttons, clears their ui_change flag
    /// and gives them sprite 2 of its spt list. It shows the bonus text on both panels and then
    /// counts the coins in.
    /// </summary>
    public void random_coin()
    {
        int random_num = Random.Range(0, 10);
        
        randomcoin_bt.GetComponent<Button>().enabled = false;
        randomcoin_bt.GetComponent<ui_change>().spt_change_bool = false;
        randomcoin_bt.GetComponent<Image>().sprite = randomcoin_bt.GetComponent<ui_change>().spt[2];
        newrecord_randomcoin_bt.GetComponent<Button>().enabled = false;
        newrecord_randomcoin_bt.GetComponent<ui_change>().spt_change_bool = false;
        newrecord_randomcoin_bt.GetComponent<Image>().sprite = newrecord_randomcoin_bt.GetComponent<ui_change>().spt[2];
        bonus_coin_text.text = "FINISH COIN +" + System.Convert.ToString(random_num);
        newrecord_bonus_coin_text.text = "FINISH COIN +" + System.Convert.ToString(random_num);
        bonus_coin_text.gameObject.SetActive(true);
        newrecord_bonus_coin_text.gameObject.SetActive(true);
        StartCoroutine(coin_count(random_num, 0, 0.15f));

        
    }

    /// <summary>
    /// Each run waits delay, adds one coin with a beep on both buttons and starts the next run;
    /// e.g. num 3 and delay 0.15 add three coins over about 0.45 s and the fourth run ends. With
    /// num 0 nothing is added.
    /// </summary>
    IEnumerator coin_count(int num, int count, float delay)
    {
        yield return new WaitForSeconds(delay);

        if(count < num)
        {
            PlayerPrefs.SetInt("coin_record", PlayerPrefs.GetInt("coin_record") + 1);
            randomcoin_bt.GetComponent<AudioSource>().PlayOneShot(beep_sound);
            newrecord_randomcoin_bt.GetComponent<AudioSource>().PlayOneShot(beep_sound);
            StartCoroutine(coin_count(num, count + 1, delay));
        }
    }
}
