using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Auth;

/*  다른 유저의 스코어를 랭킹 리스트에 출력해주는 클래스  */

public class create_rank_text : MonoBehaviour
{
    // 데이터베이스 정보
    private DatabaseReference reference;
    public Firebase.Auth.FirebaseAuth auth;
    public Firebase.Auth.FirebaseUser user;

    public int map_num;                         //표시할 맵 번호
    private string map_score;                   //표시할 맵에 맞는 스코어 텍스트
    private string map_best_car;                //표시할 맵에 맞는 차량 텍스트

    //사용자 정보
    private string Email;
    private string uid;

    //파이어베이스에서 가져온 정보들
    private string temp_nickname;
    private string temp_score;
    private string temp_car;
    private double temp_score_double;
    private int temp_icon;

    //UI 정보
    public GameObject content;                  //씬의 UI순위판 오브젝트
    public GameObject my_icon;
    public Text my_name_text;                   //내 정보가 표시될 UI
    public Text my_car_text;                    //내 정보가 표시될 UI
    public Text my_time_text;                   //내 정보가 표시될 UI
    public Text my_rank_text;                   //내 정보가 표시될 UI
    public Text my_highrank;                    //내 정보가 표시될 UI
    public Text[] nickname_text;                //파이어베이스에서 가져온 정보들이 표시될 UI
    public Text[] score_text;                   //파이어베이스에서 가져온 정보들이 표시될 UI
    public Text[] car_text;                     //파이어베이스에서 가져온 정보들이 표시될 UI
    public Sprite[] icons_spt;                  //이미지 리소스가 들어갈 배열
    private Image[] icons_render;               //UI 참조 렌더
    public GameObject[] icons;                  //UI

    //기록
    private int myrank = 1;                     //내 등수
    /// <summary>
    /// Written by people_query. Until then it is 0, which the rank text handles by polling.
    /// </summary>
    private int number_of_people;               //유저 수 (snapshot되면 들어감)

    //구독 (씬을 떠날 때 해제)
    private Query people_query;
    private Query rank_query;
    private EventHandler<ValueChangedEventArgs> people_changed;
    private EventHandler<ValueChangedEventArgs> my_rank_changed;
    private EventHandler<ValueChangedEventArgs> rank_list_changed;

    private void Awake()
    {
        icons_render = new Image[icons.Length];
        for (int i = 0; i < icons.Length; i++)
        {
            icons_render[i] = icons[i].gameObject.GetComponent<Image>();
        }

        FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://YOUR_PROJECT_ID.firebaseio.com/");

        auth = Firebase_Auth.auth;                         //인증 오브젝트
        reference = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference;

        if(map_num == (int)Map.map0)                          //맵 이름에 따라 텍스트 다르게 사용
        {
            map_score = "MAP0_SCORE";
            map_best_car = "MAP0_BEST_CAR";
        }
        else if (map_num == (int)Map.map1)
        {
            map_score = "MAP1_SCORE";
            map_best_car = "MAP1_BEST_CAR";
        }

        // Results come in ascending NUMBER order, and the loop keeps only the last child, so the
        // largest NUMBER wins.
        people_query = reference.Child("CURVEMISSION_PEOPLENUM").OrderByChild("NUMBER");
        // Each handler is stored in a field so OnDestroy can unsubscribe the same delegate
        // instance.
        people_query.ValueChanged += people_changed = (object sender2, ValueChangedEventArgs e2) =>
        {
            if (e2.DatabaseError != null)
            {
                return;
            }

            foreach (var childSnapshot in e2.Snapshot.Children)              //snapshot.Childern 에는 Score Child들이 들어감
            {
                number_of_people = Convert.ToInt32(childSnapshot.Child("NUMBER").Value.ToString());
            }
            return;
        };

        // Ascending by the map's score, so the smallest value ranks first. The "100000" no-record
        // value sorts after real times.
        rank_query = reference.Child("CURVEMISSION_DATABASE").OrderByChild(map_score);  //OrderByChild() 순서 정렬 함수
        // Two handlers share this query, and both run on every change.
        rank_query.ValueChanged += my_rank_changed = (object sender2, ValueChangedEventArgs e2) =>
        {
            if (e2.DatabaseError != null)
            {
                return;
            }

            // Reset on every snapshot, so the rank is the 1-based position of the first child with
            // the saved nickname. If none matches, no "my" text changes.
            myrank = 1;

            string temp;                                      //아래 foreach 문에서 사용할 변수 임시좌표

            foreach (var childSnapshot in e2.Snapshot.Children)              //snapshot.Childern 에는 Score Child들이 들어감
            {
                temp = childSnapshot.Child("NICKNAME").Value.ToString();
                if (temp == PlayerPrefs.GetString("nickname"))               //큰 -> 작은 순서로 리스트 활성화하다가 DB 닉네임 이름과 같을 경우 break!
                {
                    my_name_text.text = childSnapshot.Child("NICKNAME").Value.ToString();              //닉네임 텍스트 변경
                    // ICON is used directly as an index into icons_spt.
                    my_icon.GetComponent<Image>().sprite = icons_spt[Convert.ToInt32(childSnapshot.Child("ICON").Value.ToString())]; //아이콘 이미지 변경

                    // "100000" marks a map with no recorded time.
                    if (childSnapshot.Child(map_score).Value.ToString() == "100000")        //스코어 텍스트 변경
                    {
                        my_time_text.text = "NO RECORD";
                    }
                    else
                    {
                        temp_score = childSnapshot.Child(map_score).Value.ToString();
                        temp_score_double = Convert.ToDouble(temp_score);                   //string -> double
                        // Rounds to three decimals, so 12.34567 becomes 12.346.
                        temp_score_double = System.Math.Round(temp_score_double, 3);        //소수점 3자리까지 계산
                        temp_score = Convert.ToString(temp_score_double);                   //double -> string
                        my_time_text.text = temp_score;
                    }

                    switch (childSnapshot.Child(map_best_car).Value.ToString())             //차량 텍스트 변경
                    {
                        case "0":
                            my_car_text.text = "BONI";
                            break;
                        case "1":
                            my_car_text.text = "GADE";
                            break;
                        case "2":
                            my_car_text.text = "ZEET";
                            break;
                        case "3":
                            my_car_text.text = "W-80";
                            break;
                        case "4":
                            my_car_text.text = "QBEE";
                            break;
                        case "5":
                            my_car_text.text = "RINO";
                            break;
                        default:
                            my_car_text.text = "-";
                            break;
                    }

                    my_rank_text.text = myrank.ToString();                                        //순위 텍스트를 computing한 변수에 적용
                    if(number_of_people != 0)
                    {
                        // The float cast avoids integer division. Rank 3 of 40 gives 7.5,
                        // truncated to 7.
                        my_highrank.text = "[상위 " + (int)((float)myrank / number_of_people * 100) + "%]";
                    }
                    else
                    {
                        // The people count has not arrived yet, so retry after 0.5 s.
                        StartCoroutine(highrank_text());
                    }
                    break;
                }
                myrank++;                                                                     //순위 증가
            }
                
            return;
        };


        rank_query.ValueChanged += rank_list_changed = (object sender2, ValueChangedEventArgs e2) =>
        {
            if (e2.DatabaseError != null)
            {
                return;
            }

            int count = 0;  //표시되는 텍스트의 개수

            foreach (var childSnapshot in e2.Snapshot.Children)                         //snapshot.Childern 에는 Score Child들이 들어감
            {
                temp_nickname = childSnapshot.Child("NICKNAME").Value.ToString();       //다른 유저의 닉네임 받아옴

                // "100000" and "0" both show EMPTY, but those rows still take a slot.
                if (childSnapshot.Child(map_score).Value.ToString() != "100000" && childSnapshot.Child(map_score).Value.ToString() != "0")
                {
                    temp_score = childSnapshot.Child(map_score).Value.ToString();           //다른 유저의 스코어 받아옴                                                         
                    temp_score_double = Convert.ToDouble(temp_score);                    //string -> double
                    temp_score_double = System.Math.Round(temp_score_double, 3);         //소수점 3자리까지 변환
                    temp_score = Convert.ToString(temp_score_double);                    //double -> string
                }
                else
                {
                    temp_score = "EMPTY";
                }

                temp_icon = Convert.ToInt32(childSnapshot.Child("ICON").Value.ToString());           //다른 유저의 아이콘 받아옴

                // Stops after nickname_text.Length rows. score_text, car_text and icons_render
                // must be at least that long.
                if (count < nickname_text.Length)                                                   //텍스트 배열이 텍스트의 개수보다 크면
                {
                    nickname_text[count].text = temp_nickname;                                      //텍스트 갱신
                    score_text[count].text = temp_score;                                            //텍스트 갱신
                    icons_render[count].sprite = icons_spt[temp_icon];                              //아이콘 변경

                    switch (childSnapshot.Child(map_best_car).Value.ToString())                     //차량 텍스트 변경
                    {
                        case "0":
                            car_text[count].text = "BONI";
                            break;
                        case "1":
                            car_text[count].text = "GADE";
                            break;
                        case "2":
                            car_text[count].text = "ZEET";
                            break;
                        case "3":
                            car_text[count].text = "W-80";
                            break;
                        case "4":
                            car_text[count].text = "QBEE";
                            break;
                        case "5":
                            car_text[count].text = "RINO";
                            break;
                        default:
                            car_text[count].text = "-";
                            break;
                    }

                    count++;        //증가
                }
                else                //벗어나면 빠져 나오기
                {
                    break;
                }
            }
                
            return;
        };
    }

    /// <summary>
    /// Without these removals, the handlers would keep firing and write to UI after this object is
    /// gone.
    /// </summary>
    private void OnDestroy()
    {
        people_query.ValueChanged -= people_changed;
        rank_query.ValueChanged -= my_rank_changed;
        rank_query.ValueChanged -= rank_list_changed;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Polls every 0.5 s until the people count is non-zero. Destroying the object stops the chain.
    /// </summary>
    IEnumerator highrank_text()
    {
        yield return new WaitForSeconds(0.5f);

        if (number_of_people != 0)
        {
            my_highrank.text = "[상위 " + (int)((float)myrank / number_of_people * 100) + "%]";
        }
        else
        {
            StartCoroutine(highrank_text());
        }
    }

}
