/*
 * Plays the store's box-opening sequence and shows the prize. garage_db_code calls a
 * purchase_*_box_success method after its checks to show the shaking box. The open button then
 * calls car_box_open or paint_box_open, which starts the opening animation and asks
 * garage_db_code.server_update to roll and charge. About 1.33 s later it reveals the prize from
 * random_num and random_paint_num, which server_update writes into this component. The *_box_init
 * methods hide the panels again. The class also toggles the store and icon-picker panels and fades
 * out a popup, one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class garage_store : MonoBehaviour
{
    private garage_db_code garage_db_code;

    public GameObject store;

    public GameObject purchase_car_box;
    public GameObject purchase_paint_box;
    public GameObject car_box_shake;
    public GameObject car_box_open_1;
    public GameObject car_box_open_2;
    public GameObject car_open_success;
    public GameObject paint_box_shake;
    public GameObject paint_box_open_1;
    public GameObject paint_box_open_2;
    public GameObject paint_open_success;
    public GameObject icon_select;

    public GameObject car_license;
    public Sprite[] car_license_sprite;
    public GameObject paint_license;
    public Sprite[] paint_license_sprite;
    public Text car_name;
    public Text paint_name;
    /// <summary>
    /// Written by garage_db_code.server_update. random_num is a car number and random_paint_num a
    /// paint slot within that car.
    /// </summary>
    public int random_num;
    public int random_paint_num;

    /// <summary>
    /// Static, so one guard is shared by every garage_store instance.
    /// </summary>
    private static GameObject popup_Instance = null;

    public GameObject purchase_popup;
    public GameObject UI_object;


    

    void Start()
    {
        // Taken in Start, so car_box_open and paint_box_open need this component to have started
        // first.
        garage_db_code = GetComponent<garage_db_code>();
    }
    void Update()
    {

    }
    public void store_ctrl(bool temp)
    {
        if (temp)
        {
            store.gameObject.SetActive(true);
        }
        else if (!temp)
        {
            store.gameObject.SetActive(false);
        }
    }
    public void purchase_car_box_success()
    {
        purchase_car_box.gameObject.SetActive(true);
        car_box_shake.gameObject.SetActive(true);
        // Starts the coroutine named spt_change on the object's ui_change component, looked up by
        // its name string.
        car_box_shake.GetComponent<ui_change>().StartCoroutine("spt_change");
    }
    public void car_box_open()
    {
        car_box_shake.gameObject.SetActive(false);
        car_box_open_1.gameObject.SetActive(true);
        car_box_open_1.GetComponent<ui_change>().StartCoroutine("spt_change");
        // The roll runs asynchronously. The reveal is scheduled by a fixed delay, not by the roll
        // finishing.
        garage_db_code.server_update("car_box");
        Invoke("car_box_open_success", 1.33f);
    }
    private void car_box_open_success()
    {
        car_box_open_1.gameObject.SetActive(false);
        car_open_success.gameObject.SetActive(true);
        car_box_open_2.GetComponent<ui_change>().StartCoroutine("spt_change");
        // car_license_sprite is indexed by car number. Numbers outside 0 to 5 match no case and
        // leave car_name as it was.
        car_license.GetComponent<Image>().sprite = car_license_sprite[random_num];
        switch (random_num)
        {
            case 0:
                car_name.text = "BONI 차량을 획득하였습니다 !";
                break;
            case 1:
                car_name.text = "GADE 차량을 획득하였습니다 !";
                break;
            case 2:
                car_name.text = "ZEET 차량을 획득하였습니다 !";
                break;
            case 3:
                car_name.text = "W-80 차량을 획득하였습니다 !";
                break;
            case 4:
                car_name.text = "QBEE 차량을 획득하였습니다 !";
                break;
            case 5:
                car_name.text = "RINO 차량을 획득하였습니다 !";
                break;
        }
    }

    public void purchase_paint_box_success()
    {
        purchase_paint_box.gameObject.SetActive(true);
        paint_box_shake.gameObject.SetActive(true);
        paint_box_shake.GetComponent<ui_change>().StartCoroutine("spt_change");
    }
    public void paint_box_open()
    {
        paint_box_shake.gameObject.SetActive(false);
        paint_box_open_1.gameObject.SetActive(true);
        paint_box_open_1.GetComponent<ui_change>().StartCoroutine("spt_change");
        garage_db_code.server_update("paint_box");
        Invoke("paint_box_open_success", 1.33f);
    }
    private void paint_box_open_success()
    {
        paint_box_open_1.gameObject.SetActive(false);
        paint_open_success.gameObject.SetActive(true);
        paint_box_open_2.GetComponent<ui_change>().StartCoroutine("spt_change");
        // Paint slots are numbered car * 5 + paint, so car 2 paint 3 is 13. The sprite array needs
        // entries through 29 to cover every case below.
        paint_license.GetComponent<Image>().sprite = paint_license_sprite[random_num * 5 + random_paint_num];
        switch (random_num * 5 + random_paint_num)
        {
            case 0:
                paint_name.text = "test0 페인트를 획득하였습니다 !";
                break;
            case 1:
                paint_name.text = "BLACK BONI를 획득하였습니다 !";
                break;
            case 2:
                paint_name.text = "GREEN BONI를 획득하였습니다 !";
                break;
            case 3:
                paint_name.text = "RED BONI를 획득하였습니다 !";
                break;
            case 4:
                paint_name.text = "test4 페인트를 획득하였습니다 !";
                break;
            case 5:
                paint_name.text = "test5 페인트를 획득하였습니다 !";
                break;
            case 6:
                paint_name.text = "BLACK GADE를 획득하였습니다 !";
                break;
            case 7:
                paint_name.text = "RED GADE를 획득하였습니다 !";
                break;
            case 8:
                paint_name.text = "ORANGE GADE를 획득하였습니다 !";
                break;
            case 9:
                paint_name.text = "test2 페인트를 획득하였습니다 !";
                break;
            case 10:
                paint_name.text = "test1 페인트를 획득하였습니다 !";
                break;
            case 11:
                paint_name.text = "BLACK ZEET를 획득하였습니다 !";
                break;
            case 12:
                paint_name.text = "BLUE ZEET를 획득하였습니다 !";
                break;
            case 13:
                paint_name.text = "ORANGE ZEET를 획득하였습니다 !";
                break;
            case 14:
                paint_name.text = "test2 페인트를 획득하였습니다 !";
                break;
            case 15:
                paint_name.text = "test1 페인트를 획득하였습니다 !";
                break;
            case 16:
                paint_name.text = "RED W-80을 획득하였습니다 !";
                break;
            case 17:
                paint_name.text = "SILVER W-80을 획득하였습니다 !";
                break;
            case 18:
                paint_name.text = "SKY W-80을 획득하였습니다 !";
                break;
            case 19:
                paint_name.text = "test2 페인트를 획득하였습니다 !";
                break;
            case 20:
                paint_name.text = "test1 페인트를 획득하였습니다 !";
                break;
            case 21:
                paint_name.text = "BLACK QBEE를 획득하였습니다 !";
                break;
            case 22:
                paint_name.text = "BLUE QBEE를 획득하였습니다 !";
                break;
            case 23:
                paint_name.text = "RED QBEE를 획득하였습니다 !";
                break;
            case 24:
                paint_name.text = "test2 페인트를 획득하였습니다 !";
                break;
            case 25:
                paint_name.text = "test1 페인트를 획득하였습니다 !";
                break;
            case 26:
                paint_name.text = "NAVY RINO를 획득하였습니다 !";
                break;
            case 27:
                paint_name.text = "PURPLE RINO를 획득하였습니다 !";
                break;
            case 28:
                paint_name.text = "SILVER RINO를 획득하였습니다 !";
                break;
            case 29:
                paint_name.text = "test2 페인트를 획득하였습니다 !";
                break;
        }
    }
    /// <summary>
    /// Hides the car box panel and the stages shown while it opens, so the next purchase starts
    /// from the shaking box.
    /// </summary>
    public void car_box_init()
    {
        purchase_car_box.gameObject.SetActive(false);
        car_box_shake.gameObject.SetActive(false);
        car_box_open_1.gameObject.SetActive(false);
        car_open_success.gameObject.SetActive(false);
    }
    public void paint_box_init()
    {
        purchase_paint_box.gameObject.SetActive(false);
        paint_box_shake.gameObject.SetActive(false);
        paint_box_open_1.gameObject.SetActive(false);
        paint_open_success.gameObject.SetActive(false);
    }
    public void random_car_box()
    {
        
    }
    public void icon_select_obj(bool temp)
    {
        if(temp)
        {
            icon_select.gameObject.SetActive(true);
        }
        else
        {
            icon_select.gameObject.SetActive(false);
        }
    }
    public void purchase_popup_generate() // 클릭 후 팝업 UI를 생성하는 함수
    {
        // While popup_Instance is set, a fade is still running and further clicks do nothing.
        if (popup_Instance == null)
        {
            popup_Instance = purchase_popup;    // 팝업 객체를 popup_Instance변수에 할당
                                              
            popup_Instance.gameObject.SetActive(true);  // 팝업을 활성화
            StartCoroutine(pop_up_fadeout(0));
        }
    }

    /// <summary>
    /// Every 0.05 s, sets alpha to 1 - count / 2 and restarts itself with count + 0.05. For
    /// example, count 1 gives alpha 0.5, so the fade lasts about 2 s over roughly 40 steps. Once
    /// count reaches 2, it restores opaque white, hides the popup and clears popup_Instance so a
    /// new popup can start.
    /// </summary>
    IEnumerator pop_up_fadeout(float count)
    {
        yield return new WaitForSeconds(0.05f);

        if (count < 2)
        {
            popup_Instance.GetComponent<Image>().color = new Color(1, 1, 1, 1 - (count/2));
            StartCoroutine(pop_up_fadeout(count + 0.05f));
        }
        else if (count >= 2)
        {
            purchase_popup.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            purchase_popup.gameObject.SetActive(false);  // 팝업을 비활성화
            popup_Instance = null;
        }
    }
}
