/*
 * Fades a black overlay out: every 0.1 seconds alpha drops by minus from 1, taking ten steps at
 * the default, then the object deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class fadein : MonoBehaviour {
    public Image black;
    float time;
    float fades = 1f;
    public float minus = 0.1f;
    // Update is called once per frame
    void Update () {
        time += Time.deltaTime;
        if (fades > 0 && time >= 0.1f) {
            fades -= minus;
            black.color = new Color (0, 0, 0, fades);
            time = 0;
        } else if (fades <= 0) {
            gameObject.SetActive (false);
            time = 0;
        }
    }
}
