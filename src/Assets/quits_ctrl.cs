/*
 * Keeps only the quits entry at a given index active, starting with index 0; quit_off switches
 * entries through quits_onoff.
 */
using UnityEngine;

public class quits_ctrl : MonoBehaviour {
    public GameObject[] quits;
    // Start is called before the first frame update
    void Start () {

        quits_onoff (0);



    }

    /// <summary>
    /// A num outside the array deactivates every entry.
    /// </summary>
    public void quits_onoff(int num) {
        for(int i=0;i<quits.Length;i++)
        {
            if (i == num)
            {
                quits[i].gameObject.SetActive(true);
            }
            else
            {
                quits[i].gameObject.SetActive(false);
            }
        }		
	}
    
}
