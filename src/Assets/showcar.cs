using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/* 메인 씬에서 재화 및 차종 바뀔 때마다 현재 차량 모델을 화면에 보여주는 기능 */

public class showcar : MonoBehaviour
{
    public Text carn;                                               //현재 차량의 이름을 표시하는 텍스트
    /// <summary>
    /// Indexed by car number 0 to 5, matching the names in carstate_init.
    /// </summary>
    public GameObject[] carstate;                                   //각 차량의 3D모델 (차량 개수만큼 carstate 배열 생성후 3D모델 올려놓기)
    public GameObject[] car_open;                                   //각 차량의 구매상태(잠금 / 오픈)을 보여주는 텍스트
    private string paints_open;                                     //차량별 도색 구매상태를 보존하는 문자열 ( PlayerPrefs.GetString("paints_open") )
    public Text debug_text;
    public Text debug_text1;
    public Text debug_text2;

    void Awake()
    {
        
    }
    void Start()
    {
        StartCoroutine(init());
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Passing bol false hides every found model. An out-of-range num leaves the name text
    /// unchanged.
    /// </summary>
    public void carstate_init(int num, bool bol, bool equal)            //num : 차량 인덱스/ bol : 차량 상태 / equal : 동일 차량인지 판별
    {
        switch (num)
        {
            case 0: carn.text = string.Format("CAR : BONI"); break;
            case 1: carn.text = string.Format("CAR : GADE"); break;
            case 2: carn.text = string.Format("CAR : ZEET"); break;
            case 3: carn.text = string.Format("CAR : W-80"); break;
            case 4: carn.text = string.Format("CAR : QBEE"); break;
            case 5: carn.text = string.Format("CAR : RINO"); break;
            default: break;
        }

        for (int i = 0; i < carstate.Length; i++)
        {
            // Looks up "car<i>_<paint>". The paint number reads as 0 when unsaved.
            GameObject cars = GameObject.Find("car" + i + "_" + PlayerPrefs.GetInt(i + "_paint_num")); //차량 오브젝트 찾기

            // A car whose object is not found also keeps its 3D model's active state unchanged.
            if (cars == null) continue;

            if (i == num && bol == true)
            {
                carstate[i].SetActive(true);                                            //현재 상태값에 해당하는 차량 모델을 활성화
                paints_init(i);                                                         //3D 모델에 도색상태 초기화
                paints_func(num);                                                       //도색 활성화 / 비활성화
                if (equal == false)
                {
                    cars.gameObject.GetComponent<Image>().enabled = true;               //이전 상태가 다른 차량인 경우 -> 전체 이미지 활성화
                    cars.gameObject.GetComponent<movingcar>().Image_stop_and_start();   //이전 상태가 다른 차량인 경우 -> 이미지 무빙 변경
                }
            }
            else
            {
                carstate[i].SetActive(false);                                            //현재 상태값에 해당하지 않는 차량 모델을 비활성화
                cars.gameObject.GetComponent<Image>().enabled = true;                    //선택되지 않은 차량 -> 이미지 활성화
                cars.gameObject.GetComponent<movingcar>().Image_stop();                  //선택되지 않은 차량 -> 이미지 무빙 정지
            }
        }
    }

    /// <summary>
    /// Reapplies the saved car four times, 0.5 s apart, with the last call at 2 s.
    /// </summary>
    IEnumerator init()
    {
        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(0.5f);

            carstate_init(PlayerPrefs.GetInt("car_num"), true, false);                  //마지막으로 저장된 차량 상태로 변경해주는 함수 실행
        }
    }

    public void paints_init(int num)
    {
        paints_open = PlayerPrefs.GetString("paints_open");     //파일에 저장된 도색 상태 가져오기

        for(int i = 0; i < 5; i++)
        {
            GameObject paints = GameObject.Find("paint" + num + "_" + i);

            // paints_open holds five characters per car, so car 2 paint 3 reads index 13. It must
            // be at least (num + 1) * 5 long.
            if (paints_open[num*5+i] == '1')
            {
                paints.GetComponent<paint_change>().paint_on();
            }
            else
            {
                paints.GetComponent<paint_change>().paint_off();
            }
        }
    }

    public void paints_func(int num)
    {
        paints_open = PlayerPrefs.GetString("paints_open");     //파일에 저장된 도색 상태 가져오기

        for (int i = 0; i < 5; i++)
        {
            GameObject paints = GameObject.Find("paint" + num + "_" + i);

            if (paints_open[num * 5 + i] == '1') 
            {
                paints.GetComponent<Button>().enabled = false;  //구매한 도색버튼 비활성화
            }
        }

        for (int i = 0; i < 5; i++)
        {
            GameObject paints = GameObject.Find("paint" + num + "_" + i);

            if (paints_open[num * 5 + i] == '1')
            {
                paints.GetComponent<Button>().enabled = true;   //구매한 도색버튼 다시 활성화
            }
        }
    }
}
