/*
 * Runs the garage's coin economy and unlock state. Awake loads box prices, the car-unlock string
 * and the nickname from PlayerPrefs. It then finds the player's record in the Firebase Realtime
 * Database by scanning the children of CURVEMISSION_DATABASE for a matching NICKNAME, and shows
 * that record's COIN and ICON. A purchase moves through three steps. purchase_pop_up remembers the
 * box. purchase_store checks ownership and the cached coins, then hands off to garage_store. When
 * garage_store opens the box, server_update rolls the prize, charges the server balance, raises
 * the price and marks the unlock in PlayerPrefs. Unlocks are character strings in which '1' means
 * owned. Paints use index car * 5 + paint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using UnityEngine;
using UnityEngine.UI;

public class garage_db_code : MonoBehaviour
{
    /// <summary>
    /// Sibling component fetched in Awake. purchase_store starts its box animations, and
    /// server_update writes the rolled car and paint numbers into it.
    /// </summary>
    private garage_store garage_store;

    public showcar showcar;
    public Text coin_text;
    public Text nickname_text;
    public Text store_pop_up_text;
    public Text store_pop_up_coin_text;
    public Text car_box_coin_text;
    public Text paint_box_coin_text;

    /// <summary>
    /// Both arrays are indexed by car number. An unlocked car shows its cars_open object and hides
    /// the matching cars_off one.
    /// </summary>
    public GameObject[] cars_open;
    public GameObject[] cars_off;

    public GameObject purchase_pop_up_image;
    public GameObject purchase_success_image;
    public GameObject purchase_fail_image;
    public GameObject car_all_open_image;
    public GameObject paint_all_open_image;

    private DatabaseReference reference;

    public FirebaseAuth auth;
    public FirebaseUser user;

    public GameObject logout_pop_up;


    /// <summary>
    /// Scratch value reused by every database callback while it scans for the player's record.
    /// </summary>
    private string nickname_Compare;

    /// <summary>
    /// Copy of the PlayerPrefs cars_open string taken in Awake. A '1' at index i means car i is
    /// unlocked.
    /// </summary>
    private string car_open;
    private string nickname;
    /// <summary>
    /// Balance last read from the server. purchase_store compares prices against this cached value,
    /// not against a fresh read.
    /// </summary>
    public int coin;

    /// <summary>
    /// Box prices, persisted in PlayerPrefs. server_update raises the car price by 50 and the paint
    /// price by 30 after each purchase.
    /// </summary>
    private int paint_box_coin;
    private int car_box_coin;

    public Sprite[] icons_spt;
    private Image icon_render;
    public GameObject icon;
    private int temp_icon;

    /// <summary>
    /// Set by purchase_pop_up and read by purchase_store, so the popup must be opened before the
    /// confirm button is used.
    /// </summary>
    private string box_name;
    

    private void Awake()
    {
        paint_box_coin = PlayerPrefs.GetInt("paint_box_coin");
        car_box_coin = PlayerPrefs.GetInt("car_box_coin");
        car_open = PlayerPrefs.GetString("cars_open");

        // Reads indices 1 through 20, so cars_open must hold at least 21 characters and both
        // object arrays at least 21 entries. Index 0 keeps whatever state the scene gives it.
        for (int i = 1; i <= 20; i++)
        {
            if (car_open[i] == '1')
            {
                cars_open[i].SetActive(true);
                cars_off[i].SetActive(false);
            }
        }
        paint_box_coin_text.text = Convert.ToString(paint_box_coin);
        car_box_coin_text.text = Convert.ToString(car_box_coin);
        nickname = PlayerPrefs.GetString("nickname");

        nickname_text.text = nickname;

        garage_store = GetComponent<garage_store>();
        icon_render = icon.gameObject.GetComponent<Image>();

        // Sets the database URL used in the editor before the root reference is taken.
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR_PROJECT_ID.firebaseio.com/");
        auth = Firebase_Auth.auth;
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        // The query is ordered by NICKNAME, but the result is still scanned child by child.
        // ContinueWithOnMainThread lets the callback touch UI objects.
        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            // A failed read leaves coin and the icon unchanged. The polling started below can
            // still fill in coin later.
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                foreach (var childData in task.Result.Children)
                {
                    nickname_Compare = childData.Child("NICKNAME").Value.ToString();

                    if (nickname_Compare == nickname)
                    {
                        coin = Convert.ToInt32(childData.Child("COIN").Value.ToString());
                        coin_text.text = Convert.ToString(coin);
                        // ICON is stored as an index into icons_spt.
                        icon_render.sprite = icons_spt[Convert.ToInt32(childData.Child("ICON").Value.ToString())];
                        break;
                    }
                }
            }
        });
        StartCoroutine(coin_text_update(0));
    }
    void Update()
    {
        
    }

    /// <summary>
    /// Waits 0.5 s, issues one balance read, then starts a fresh copy of itself with count + 1.
    /// Starting at 0, this makes 12 reads (counts 0 through 11) over about 6 s. Each read's
    /// callback updates coin and coin_text whenever it completes, separately from the chain.
    /// </summary>
    private IEnumerator coin_text_update(int count)
    {
        yield return new WaitForSeconds(0.5f);
        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                foreach (var childData in task.Result.Children)
                {
                    nickname_Compare = childData.Child("NICKNAME").Value.ToString();
                    if (nickname_Compare == nickname)
                    {
                        coin = Convert.ToInt32(childData.Child("COIN").Value.ToString());
                        coin_text.text = Convert.ToString(coin);
                        break;
                    }
                }
            }
        });
        // The stop check comes after the read is issued, so the call with count 11 still reads
        // before ending.
        if (count > 10)
            yield break;

        StartCoroutine(coin_text_update(count + 1));
    }
    /// <summary>
    /// Saves the chosen icon index under &lt;nickname&gt;_DB/ICON and shows icons_spt[num]. This
    /// happens only after the scan finds a record with this nickname; on a failed read nothing
    /// changes.
    /// </summary>
    public void icon_change(int num)
    {
        DatabaseReference reF_Icon = FirebaseDatabase.DefaultInstance.RootReference;
        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                foreach (var childData in task.Result.Children)
                {
                    nickname_Compare = childData.Child("NICKNAME").Value.ToString();

                    if (nickname_Compare == nickname)
                    {
                        reF_Icon.Child("CURVEMISSION_DATABASE").Child(nickname + "_DB").Child("ICON").SetValueAsync(num);
                        icon_render.sprite = icons_spt[num];
                        break;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Remembers the chosen box and fills the prompt with that box's current price. Any other
    /// string still sets box_name and opens the popup with the previous text.
    /// </summary>
    public void purchase_pop_up(string temp)
    {
        box_name = temp;
        switch(box_name)
        {
            case "car_box":
                store_pop_up_text.text = "차량 박스를 구매하시겠습니까 ?";
                store_pop_up_coin_text.text = car_box_coin + " 코인 필요";
                break;
            case "paint_box":
                store_pop_up_text.text = "페인트 박스를 구매하시겠습니까 ?";
                store_pop_up_coin_text.text = paint_box_coin + " 코인 필요";
                break;
        }
        
        purchase_pop_up_image.gameObject.SetActive(true);
    }
    public void purchase_cancel()
    {
        purchase_pop_up_image.gameObject.SetActive(false);
    }
    /// <summary>
    /// Checks run in order: everything already unlocked, then enough cached coins, otherwise
    /// failure. The failure and all-owned messages are hidden one second later by Invoke, which
    /// finds its target method by the name string. Success only starts garage_store's box
    /// animation; coins are charged later in server_update.
    /// </summary>
    public void purchase_store()
    {
        
        switch(box_name)
        {
            case "car_box":
                if (own_car_perfect())
                {
                    car_all_open_image.gameObject.SetActive(true);
                    Invoke("car_all_open_fail", 1.0f);
                }

                else if (coin >= car_box_coin)
                {
                    garage_store.purchase_car_box_success();
                    purchase_cancel();
                }
                else
                {
                    purchase_fail_image.gameObject.SetActive(true);
                    Invoke("purchase_fail", 1.0f);
                }
                break;
            case "paint_box":
                if (own_paint_perfect())
                {
                    paint_all_open_image.gameObject.SetActive(true);
                    Invoke("paint_all_open_fail", 1.0f);
                }

                else if (coin >= paint_box_coin)
                {
                    garage_store.purchase_paint_box_success();
                    purchase_cancel();
                }
                else
                {
                    purchase_fail_image.gameObject.SetActive(true);
                    Invoke("purchase_fail", 1.0f);
                }
                break;
        }
        

        
    }

    /// <summary>
    /// True only when cars 1 through 5 are all unlocked, the same range that server_update draws
    /// from; index 0 is not checked. server_update's car draw keeps retrying until it finds a '0'
    /// among these indices.
    /// </summary>
    private bool own_car_perfect()
    {
        string cars_open = PlayerPrefs.GetString("cars_open");
        return cars_open[1] == '1' && cars_open[2] == '1' && cars_open[3] == '1' && cars_open[4] == '1' && cars_open[5] == '1';
    }
    private bool own_paint_perfect()
    {
        // Sized for at most 20 unlocked cars.
        int[] open_car_num = new int[20];
        int i;
        int j = 0;
        int k;
        int open_car_num_temp;
        string cars_open = PlayerPrefs.GetString("cars_open");
        string paints_open = PlayerPrefs.GetString("paints_open");

        // First pass collects the index of every '1' in cars_open. For example, "110000" gives
        // cars 0 and 1.
        for (i = 0; i < cars_open.Length; i++)
        {
            if (cars_open[i] == '1')
            {
                open_car_num[j] = i;
                j++;
            }
        }

        // Second pass checks paint slots car * 5 + 0 through car * 5 + 3 for each owned car. For
        // cars 0 and 1 that is indices 0–3 and 5–8. Any '0' means a paint is still available.
        for (i = 0; i < j; i++)
        {
            open_car_num_temp = open_car_num[i];
            for (k = 0; k < 4; k++)
            {
                if (paints_open[open_car_num_temp * 5 + k] == '0')
                {
                    return false;
                }
            }
        }
        return true;
    }


    /// <summary>
    /// Marks car num unlocked by replacing its character with '1' (num must fall inside the
    /// string), saves the string and swaps the display objects. The local cars_open string hides
    /// the GameObject array field, hence this.cars_open below.
    /// </summary>
    private void open_car(int num)
    {
        string cars_open = PlayerPrefs.GetString("cars_open");

        cars_open = cars_open.Remove(num, 1);
        cars_open = cars_open.Insert(num, "1");
       
        
        PlayerPrefs.SetString("cars_open", cars_open);

        this.cars_open[num].SetActive(true);
        cars_off[num].SetActive(false);
        
        
        
        
    }
    /// <summary>
    /// Marks one paint unlocked in paints_open at carnum * 5 + num and saves it. For example, car 2
    /// paint 3 is index 13.
    /// </summary>
    private void paint_open(int carnum, int num)
    {
        string paints_open = PlayerPrefs.GetString("paints_open");
        
        paints_open = paints_open.Remove(carnum * 5 + num, 1);
        paints_open = paints_open.Insert(carnum * 5 + num, "1");
        
        PlayerPrefs.SetString("paints_open", paints_open);
        
    }

    /// <summary>
    /// Invoke targets that hide an all-owned message and close the purchase popup.
    /// </summary>
    private void car_all_open_fail()
    {
        car_all_open_image.gameObject.SetActive(false);
        purchase_cancel();
    }
    private void paint_all_open_fail()
    {
        paint_all_open_image.gameObject.SetActive(false);
        purchase_cancel();
    }
    /// <summary>
    /// Invoke targets that hide the success or failure image after the delay.
    /// </summary>
    private void purchase_success()
    {
        purchase_success_image.SetActive(false);
    }
    private void purchase_fail()
    {
        purchase_fail_image.SetActive(false);
    }

    /// <summary>
    /// Called by garage_store when a box opens. The unlock strings are read now, before the
    /// request, and the balance comes from the server record rather than the cached coin. For a car
    /// box it draws cars 1 to 5 (Range's upper bound is exclusive) until it hits a locked one. For
    /// a paint box it draws car 0 to 5 and paint 1 to 3 until the car is owned and the paint is
    /// not. It then charges the price, writes COIN, raises and saves the price, unlocks the prize
    /// and hands the numbers to garage_store.
    /// </summary>
    public void server_update(string temp)
    {
        string nickname_Compare;
        int random_num = 0;
        int random_paint_num = 0;
        int now_coin = 0;
        string cars_open = PlayerPrefs.GetString("cars_open");
        string paints_open = PlayerPrefs.GetString("paints_open");

        DatabaseReference reF_Coin = FirebaseDatabase.DefaultInstance.RootReference;
        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                foreach (var childData in task.Result.Children)
                {
                    nickname_Compare = childData.Child("NICKNAME").Value.ToString();

                    if (nickname_Compare == nickname)
                    {
                        now_coin = Convert.ToInt32(childData.Child("COIN").Value.ToString());
                        if (temp == "car_box")
                        {
                            bool car_P = false;
                            while (!car_P)
                            {
                                random_num = UnityEngine.Random.Range(1, 6);
                                if (cars_open[random_num] == '0')
                                {
                                    car_P = true;
                                    break;
                                }
                            }
                            // Worked case: a server balance of 500 and a car price of 100 write
                            // 400 to COIN, and the next car box costs 150.
                            now_coin -= car_box_coin;
                            coin_text.text = Convert.ToString(now_coin);
                            coin = now_coin;
                            car_box_coin += 50;
                            reF_Coin.Child("CURVEMISSION_DATABASE").Child(nickname + "_DB").Child("COIN").SetValueAsync(now_coin);
                            PlayerPrefs.SetInt("car_box_coin", car_box_coin);
                            car_box_coin_text.text = Convert.ToString(car_box_coin);

                            open_car(random_num);
                            // garage_store's reveal reads this field 1.33 s after calling
                            // server_update, so it shows this roll only if this callback has run
                            // by then.
                            garage_store.random_num = random_num;
                        }
                        if (temp == "paint_box")
                        {
                            bool paint_P = false;
                            while (!paint_P)
                            {
                                random_num = UnityEngine.Random.Range(0, 6);
                                random_paint_num = UnityEngine.Random.Range(1, 4);

                                if (cars_open[random_num] == '1' && paints_open[random_num * 5 + random_paint_num] == '0')
                                {
                                    paint_P = true;
                                    break;
                                }
                            }
                            now_coin -= paint_box_coin;
                            coin_text.text = Convert.ToString(now_coin);
                            coin = now_coin;
                            // Paint price rises by 30, so 200 becomes 230.
                            paint_box_coin += 30;
                            reF_Coin.Child("CURVEMISSION_DATABASE").Child(nickname + "_DB").Child("COIN").SetValueAsync(now_coin);
                            PlayerPrefs.SetInt("paint_box_coin", paint_box_coin);
                            paint_box_coin_text.text = Convert.ToString(paint_box_coin);
                            paint_open(random_num, random_paint_num);

                            garage_store.random_num = random_num;
                            garage_store.random_paint_num = random_paint_num;
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// Adds num to the server balance of every record with this nickname; unlike the other scans,
    /// this one does not stop at the first match. It then starts another polling chain, which runs
    /// alongside any chain already going.
    /// </summary>
    public void coin_plus(int num)
    {
        string nickname_Compare;
        int now_coin;
        DatabaseReference reF_Coin = FirebaseDatabase.DefaultInstance.RootReference;
        reference.Child("CURVEMISSION_DATABASE").OrderByChild("NICKNAME").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                foreach (var childData in task.Result.Children)
                {
                    nickname_Compare = childData.Child("NICKNAME").Value.ToString();

                    if (nickname_Compare == nickname)
                    {
                        now_coin = Convert.ToInt32(childData.Child("COIN").Value.ToString());
                        now_coin += num;
                        coin = now_coin;
                        reF_Coin.Child("CURVEMISSION_DATABASE").Child(nickname + "_DB").Child("COIN").SetValueAsync(now_coin);
                        coin_text.text = Convert.ToString(now_coin);
                    }
                }
            }
        });
        StartCoroutine(coin_text_update(0));
    }

}
