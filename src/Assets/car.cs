using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*  car 객체에 할당된 스크립트   */

public class car : MonoBehaviour
{
    /// <summary>
    /// Set by the trigger in OnTriggerEnter and by gameover and finish. Both death and finish stop
    /// all touch handling and movement in Update.
    /// </summary>
    public carstate cs;                     //클리어, 데스, 포워드 등 차량 처리 기능을 수행하기 위한
    /// <summary>
    /// Target heading taken from the last direction trigger. It is copied into cs only when a
    /// pending turn is applied in Update.
    /// </summary>
    public carstate_r cs_r;                 //방향 전환을 위한

    private gamemanager gm;                 //게임 매니저 게임 오브젝트 참조
    private car_driftsound c_ds;

    private SpriteRenderer car_animation_render;            //차량 이미지

    /// <summary>
    /// Hides the inherited transform property. It stays null until Start assigns it, so Update and
    /// the turn code depend on Start having run.
    /// </summary>
    private Transform transform;            

    public float f_speed;                   //처음 초기 속도 : 세팅을 해주고 curve trigger에 의해 carstate 가 변경하는 경우가 아니면 그 값을 계속 유지함

    /// <summary>
    /// Units moved per frame along local Z. Translate is not scaled by deltaTime, so 0.2 moves 12
    /// units per second at 60 fps.
    /// </summary>
    public float Speed;                     //현재 차량 속도 : 실제로 운동에 적용되는 변수
    public float speedup;                   //Speed+에 해당하는 부스터 가속도
    public float speeddown;                 //Speed-에 해당하는 방해물에 의해 감소되는 감속도
    public float accelate_value;            //가속될 때의 가속도의 크기
    public float reduction_value;           //감속될 때의 가속도의 크기
    public float t_reduction_value;         //carstate carstate 변경될 때의 속도 감소값

    /// <summary>
    /// Here and in boost and hyper_boost, the index order is 0 forward, 1 left, 2 back, 3 right,
    /// and each array needs at least four entries.
    /// </summary>
    public GameObject[] shadow;             //도달해있는 방향에 따라 그림자 생성을 담당
    public GameObject[] boost;              //speedup 후 카 뒤쪽에 생성되는 불꽃 오브젝트 / 그중 speedup
    public GameObject[] hyper_boost;        //         그중 hyper_speedup (슈퍼 부스터 발동중일 경우는 항상 이것만)
    public GameObject finishobject;         //최소 Lap에 도달했을 때 활성화시킬 오브젝트
    public GameObject lastlap;              //마지막 Lap에 도달했을 때 활성화시킬 오브젝트
    public GameObject finishtrigger;        //최소 Lap에 도달했을 때 활성화시킬 부스터 오브젝트
    public GameObject coinmanager;          //재화 생성관리자
    public GameObject[] finishplane;
    public GameObject hyper_booster;
    public Text lapcount;                   //Lap 표시 숫자

    public GameObject curve_ui;             //curve ui를 생성할 오브젝트
    public Sprite[] curve_ui_sprite;         //curve ui 이미지 팩
    private Image curve_ui_image;           //curve ui를 변경할 이미지 컴포넌트

    public int coin;                        //재화 획득량

    private int num;                        //최소 Lap에 도달했을 때 활성화시킬 오브젝트 선택하기 위한 변수

    private int speed_stack;
    private int hyper_speed_stack;

    public int tot_lap;                     //총 Lap 수

    private Vector3 touchedPos;
    private bool turn;                      //carstate를 바꿔야 할 시기인지 파악 -> c_curve에 닿을 때 true

    public bool death_bool = false;         //체크포인트로 돌아오면 (차량과 카메라 셋팅을 리셋하면) false로 다시 바꿈

    /// <summary>
    /// The first single-touch frame replaces whatever Speed holds with f_speed. Later touches only
    /// add acceleration.
    /// </summary>
    private bool first = true;                
    /// <summary>
    /// Starts at 1 and advances once per finish crossing through tot_lap - 2, tot_lap - 1 and
    /// tot_lap. With tot_lap 3, the first crossing shows "2", the second starts the last lap and
    /// the third finishes. With tot_lap 2, the first stage never matches, so the first crossing
    /// already starts the last lap.
    /// </summary>
    private int finish_count = 1;           //카운트 셈
    private void Awake()
    {
        this.coin = 0;                      //재화 획득량 0으로 초기화
    }

    void Start()
    {
        // gamemanager and car_driftsound must both sit on the object named exactly "car". If Find
        // gets nothing, GetComponent is called on null.
        gm = GameObject.Find("car").GetComponent<gamemanager>();
        c_ds = GameObject.Find("car").GetComponent<car_driftsound>();

        // In the tutorial scene the renderer is left unassigned. Elsewhere car_num reads as 0 when
        // it was never saved.
        if(SceneManager.GetActiveScene().name != "07_Tutorial")                 //튜토리얼 씬에서는 더미 차량 가짜 카로 나오도록 예외처리
        {
            car_animation_render = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num") + "_animation").GetComponent<SpriteRenderer>();   //차량 이미지 렌더러 초기화
        }
        
        curve_ui_image = curve_ui.GetComponent<Image>();
        transform = GetComponent<Transform>();                                  //부모 포지션 초기화

        // Lap text keeps four trailing spaces, the same format written when the lap changes.
        lapcount.text = "1    ";
    }
    // Update is called once per frame
    void Update()
    {
        if (cs != carstate.death&&cs != carstate.finish) {
            //유저의 입력이 1개 이면 차량의 속도가 증가함
            if (Input.touchCount == 1)
            {
                if(first)
                {
                    Speed = f_speed;
                    first = false;
                }

                // Linear growth of accelate_value per second, so 0.5 held for 2 s adds 1.
                Speed += Time.deltaTime * accelate_value;       //Speed = 속도 / accelate_value 가속도 //값의 증가
                // Remembered so the curve icon can be placed where the finger was after it lifts.
                touchedPos = Input.GetTouch(0).position;
            } 
            //유저의 입력이 0개이면 차량의 속도가 감소함
            else if (Input.touchCount == 0)
            {
                if (Speed > 0) {
                    // Proportional decay. With reduction_value 0.5 at 60 fps, each frame keeps
                    // about 99.2 %. It never reaches exactly 0, and if reduction_value * deltaTime
                    // exceeds 1 it drops below 0, which the next frame clamps.
                    Speed -= Speed * reduction_value * Time.deltaTime;
                }
                else if (Speed < 0)                     //차량 속도는 무조건 음수가 될 수는 없음
                {
                    Speed = 0;
                }


                // A turn is applied only on a frame with no touch, so holding the finger over a
                // curve keeps it pending until release.
                if (turn)                               //curve 콜라이더에 닿으면 turn이 true
                {
                    c_ds.drift_sound();
                    // A multiplier, so 0.95 keeps 95 % of the speed.
                    Speed *= t_reduction_value;         //이 속도 * r_v(0.95f)만큼 값이 감소함
                    turn = false;                       //다시 닿을 때까지 turn은 false

                    curve_ui_image.enabled = true;
                    curve_ui.GetComponent<RectTransform>().position = touchedPos;
                    StartCoroutine(curve_ui_change(0));                         //curve_ui 모양 바꾸기

                    //curve에 닿으면 현재 curve 모양에 맞게 carstate 상태가 forward -> right right -> back back -> left left -> forward 로 바뀌기 위한
                    if (cs_r == carstate_r.forward)        
                    {
                        cs = carstate.forward;
                        transform.rotation = Quaternion.Euler(0, 45f, 0);       //안해도 되지만 엇나가는 게 보기 싫어서 추가해준 부분
                    }
                    else if (cs_r == carstate_r.right)
                    {
                        cs = carstate.right;
                        transform.rotation = Quaternion.Euler(0, 116.5f, 0);
                    }
                    else if (cs_r == carstate_r.back)
                    {
                        cs = carstate.back;
                        transform.rotation = Quaternion.Euler(0, -135f, 0);
                    }
                    else if (cs_r == carstate_r.left)
                    {
                        cs = carstate.left;
                        transform.rotation = Quaternion.Euler(0, -63.5f, 0);
                    }
                }
                
            }

            //위 분기에서 처리된 속도를 바탕으로 차량을 움직임
            transform.Translate(0, 0, Speed,Space.Self);
        }
    }

    //증가시에는 가속도
    //감소시에는 감소되는 값

    IEnumerator curve_ui_change(int count)
    {
        yield return new WaitForSeconds(0.1f);

        if(count < 2)
        {
            curve_ui_image.sprite = curve_ui_sprite[count];     //이미지 리소스 변경
            StartCoroutine(curve_ui_change(++count));
        }
        else
        {
            curve_ui_image.enabled = false;  //이미지 사용 끄기
        }
    }

    /// <summary>
    /// Counts 0 to 4 alternate grey (130/255) and white every 0.1 s, giving three grey flashes.
    /// Step 5 always ends on white.
    /// </summary>
    IEnumerator speeddown_image_change(int count)
    {
        yield return new WaitForSeconds(0.1f);

        if (count < 5)
        {
            Debug.Log("in");
            if (count % 2 == 0)
            {
                car_animation_render.color = new Color(130f / 255f, 130f / 255f, 130f / 255f);
            }
            else
            {
                car_animation_render.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            StartCoroutine(speeddown_image_change(++count));
        }
        else
        {
            car_animation_render.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);  //이미지 색 변경
        }
    }

    void shadowon()
    {
        if(cs == carstate.forward)
        {
            shadow[0].gameObject.SetActive(true);               //forward 그림자 참조
        }
        else if (cs == carstate.left)
        {
            shadow[1].gameObject.SetActive(true);               //left 그림자 참조
        }
        else if (cs == carstate.back)
        {
            shadow[2].gameObject.SetActive(true);               //back 그림자 참조
        }
        else if (cs == carstate.right)
        {
            shadow[3].gameObject.SetActive(true);               //right 그림자 참조
        }
    }

    /// <summary>
    /// Unlike the death trigger, this sets neither death_bool nor hides the curve UI.
    /// </summary>
    public void gameover()                                      //게임오버 상태변경 + finishanimation 상태변경
    {
        cs = carstate.death;
        gm.gameover();
    }

    void finish()                                               //최종진행 상태변경 + finishanimation 상태변경
    {
        cs = carstate.finish;
        gm.finish();
    }

    /// <summary>
    /// Invoked 0.2 s after every speedup entry. A second pad only reaches stack level 1 when it is
    /// entered within that window.
    /// </summary>
    void speed_stack_off()
    {
        speed_stack = 0;
    }

    void hyper_speed_stack_off()
    {
        hyper_speed_stack = 0;
    }

    /// <summary>
    /// Restores the pad's first image one second later. The collider must carry trigger_sound.
    /// </summary>
    IEnumerator arrow_image_init(Collider other)
    {
        yield return new WaitForSeconds(1);

        other.GetComponent<trigger_sound>().sprite_this.sprite = other.GetComponent<trigger_sound>().images[0];
    }

    private void OnTriggerEnter(Collider other)   //상태 변경
    {

        // An object has one tag, so at most one of the following tag blocks runs per collider.
        if (other.CompareTag("coin"))             
        {
            coin++;
        }    


        if(other.CompareTag("forward"))                 //return_forward_point
        {
            cs_r = carstate_r.forward;             //turn_on
            // Only marks a pending turn. Update applies it on a later frame with no touch.
            turn = true;
        }
        else if (other.CompareTag("right"))             //return_right_point
        {
            cs_r = carstate_r.right;
            turn = true;
        }
        else if (other.CompareTag("left"))              //return_left_point
        {
            cs_r = carstate_r.left;
            turn = true;
        }
        else if (other.CompareTag("back"))              //return_back_point
        {
            cs_r = carstate_r.back;
            turn = true;
        }

        if (other.CompareTag("speedup"))                //부스터 트리거
        {
            if(speed_stack == 0)
            {
                // Level 0 adds 2/5 of speedup, and boosteroff takes back speedup/4 after 0.5 s.
                // With speedup 1 that is +0.4 then -0.25, so +0.15 remains.
                Speed += speedup * 2.0f / 5;
                if (cs == carstate.forward)
                {
                    boost[0].gameObject.SetActive(true);                   //forward 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.left)
                {
                    boost[1].gameObject.SetActive(true);                   //left 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.back)
                {
                    boost[2].gameObject.SetActive(true);                   //back 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.right)
                {
                    boost[3].gameObject.SetActive(true);                   //right 쪽 부스터 오브젝트 활성화
                }
                speed_stack++;
                other.GetComponent<trigger_sound>().sprite_this.sprite = other.GetComponent<trigger_sound>().images[1];
                StartCoroutine(arrow_image_init(other));
                Invoke("boosteroff", 0.5f);
            }

            else if (speed_stack == 1)
            {
                if (cs == carstate.forward)
                {
                    hyper_boost[0].gameObject.SetActive(true);                   //forward 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.left)
                {
                    hyper_boost[1].gameObject.SetActive(true);                   //left 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.back)
                {
                    hyper_boost[2].gameObject.SetActive(true);                   //back 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.right)
                {
                    hyper_boost[3].gameObject.SetActive(true);                   //right 쪽 부스터 오브젝트 활성화
                }
                // Level 1 adds 3/5 and hyperboosteroff takes back 1/2, so +0.1 remains. The
                // level-0 boosteroff still fires as well.
                Speed += speedup * 3.0f / 5;
                other.GetComponent<trigger_sound>().sprite_this.sprite = other.GetComponent<trigger_sound>().images[2];
                StartCoroutine(arrow_image_init(other));
                Invoke("hyperboosteroff", 0.5f);
            }
            // Scheduled on every entry, including a level-1 entry, so the stack falls back to 0
            // after 0.2 s.
            Invoke("speed_stack_off", 0.2f);
        }

        if (other.CompareTag("hyper_speedup"))                //부스터 트리거
        {
            // The visual effect starts on every entry, whatever the stack level.
            hyper_booster.GetComponent<hyperbooster_effect>().hyperbooster_effect_start();

            if (hyper_speed_stack == 0)
            {
                // With speedup 1, +0.8 then -0.25 from boosteroff leaves +0.55. The second level
                // adds +1.2 then -0.5, leaving +0.7.
                Speed += speedup * 4.0f / 5;
                if (cs == carstate.forward)
                {
                    boost[0].gameObject.SetActive(true);                   //forward 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.left)
                {
                    boost[1].gameObject.SetActive(true);                   //left 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.back)
                {
                    boost[2].gameObject.SetActive(true);                   //back 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.right)
                {
                    boost[3].gameObject.SetActive(true);                   //right 쪽 부스터 오브젝트 활성화
                }
                hyper_speed_stack++;
                StartCoroutine(other.GetComponent<trigger_sound>().hyper_arrow_change(2, 1));
                StartCoroutine(arrow_image_init(other));
                Invoke("boosteroff", 0.5f);
            }

            else if (hyper_speed_stack == 1)
            {
                if (cs == carstate.forward)
                {
                    hyper_boost[0].gameObject.SetActive(true);                   //forward 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.left)
                {
                    hyper_boost[1].gameObject.SetActive(true);                   //left 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.back)
                {
                    hyper_boost[2].gameObject.SetActive(true);                   //back 쪽 부스터 오브젝트 활성화
                }
                else if (cs == carstate.right)
                {
                    hyper_boost[3].gameObject.SetActive(true);                   //right 쪽 부스터 오브젝트 활성화
                }
                Speed += speedup * 6.0f / 5;
                StartCoroutine(other.GetComponent<trigger_sound>().hyper_arrow_change(4, 1));
                StartCoroutine(arrow_image_init(other));
                Invoke("hyperboosteroff", 0.5f);
            }
            Invoke("hyper_speed_stack_off", 0.2f);
        }

        if (other.CompareTag("speeddown"))          //부스터와 반대되는 장애물 트리거
        {
            // A multiplier, so 0.5 halves the current speed.
            Speed *= speeddown;                     //speeddown 에 저장된 값이 지금 곱헤져 속도가 감소됨
            StartCoroutine(speeddown_image_change(0));
        }

        // Slows every car except car_num 1 by the same factor, without the flash.
        if (other.CompareTag("shortcut")&& PlayerPrefs.GetInt("car_num") != 1) 
        {
            Speed *= speeddown;                     //speeddown 에 저장된 값이 지금 곱헤져 속도가 감소됨
        }

        // death_bool keeps overlapping death colliders from calling gameover more than once.
        if (other.CompareTag("death")&&!death_bool) //death 상태 (장애물)
        {
            cs = carstate.death;
            curve_ui.gameObject.SetActive(false);   //게임 오버시 UI 숨김
            gm.gameover();
            death_bool = true;
        }

        if (other.CompareTag("finishtrigger"))              //최소 Lap에 도달했을 경우
        {
            // num only increases, so finishplane needs an entry for every finishtrigger crossing.
            finishplane[num].gameObject.SetActive(true);    //speedup 오브젝트들 중 하나를 활성화 시킴
            num++;                                          //다른 오브젝트 활성화 시키기 위해 증가
            // With tot_lap 3, the second crossing makes num 2, and 2 + 1 >= 3 shows finishobject.
            // With tot_lap 2 or less, the first crossing does.
            if (num + 1 >= tot_lap)                         //최소 랩이랑 총 랩이랑 같아지면
            {
                finishobject.gameObject.SetActive(true);    //최종 진행 오브젝트 활성화
            }
        }

        if (other.CompareTag("finish"))                     //최종 진행 경로에 도달했을 경우
        {
            if (finish_count == tot_lap - 2)                //tot_lap - 1 의 랩을 지난 경우
            {
                finish_count++;
                lapcount.text = (tot_lap - 1) + "    ";
            }
            else if(finish_count == tot_lap - 1)
            {
                Handheld.Vibrate(); //대략1.5~2초
                finishtrigger.gameObject.SetActive(true);   //마지막 Lap 부스터 오브젝트 활성화
                finish_count++;                             //한번만 들어가도록 카운트 증가
                lastlap.gameObject.SetActive(true);         //마지막 Lap이라는 텍스트를 나타나게 함
                lapcount.text = tot_lap + "    ";
                StartCoroutine(create_f(1.5f));             //1.5초 후 마지막 Lap 텍스트를 숨김
            }
            else if(finish_count == tot_lap)                //한 바퀴 다 돌았을 경우
            {
                // The finish collider must carry an AudioSource.
                other.GetComponent<AudioSource>().Play();
                curve_ui.gameObject.SetActive(false);       //바퀴 돌았을 경우 아이콘 숨김
                this.finish ();                             //finish() 호출
            }
        }
    }

    IEnumerator create_f(float delay)
    {
        yield return new WaitForSeconds(delay);

        lastlap.gameObject.SetActive(false); //마지막 Lap 텍스트 사라지게 함
    }

    void boosteroff()
    {
        boost[0].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        boost[1].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        boost[2].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        boost[3].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        // Subtracts a fixed speedup/4 whichever level scheduled it, and always clears all four
        // flames.
        Speed -= speedup / 4.0f;                                      //본래 속도로 돌려놓기 위해 원래의 속도증가값 speedup을 대입
    }

    void hyperboosteroff()
    {
        hyper_boost[0].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        hyper_boost[1].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        hyper_boost[2].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        hyper_boost[3].gameObject.SetActive(false);                  //setActive(false)가 할당되었던 forward 쪽 부스터 오브젝트를 비활성화
        // Subtracts a fixed speedup/2 and clears all four hyper flames.
        Speed -= speedup / 2.0f;                                      //본래 속도로 돌려놓기 위해 원래의 속도증가값 speedup을 대입
    }
}
