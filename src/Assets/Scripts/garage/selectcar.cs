/*
 * Saves the chosen slot as car_num in PlayerPrefs only when cars_open marks it '1'. Either way, it
 * tells showcar.carstate_init the slot, whether it is owned and whether it was reselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class selectcar : MonoBehaviour
{
    public showcar showcar;
    public Text test;
    void Start()
    {

    }

    void Update()
    {

    }
    public void select_car(int num, bool equal)
    {
        string cars_open = PlayerPrefs.GetString("cars_open");
        if (cars_open[num] == '1')
        {
            PlayerPrefs.SetInt("car_num", num);
            showcar.carstate_init(num, true, equal);
        }
        else
            showcar.carstate_init(num, false, equal);
    }
}
