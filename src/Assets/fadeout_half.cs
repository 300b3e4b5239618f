/*
 * Darkens an overlay to 70% opacity in its own colour, adding 0.05 alpha every 0.1 seconds
 * (fourteen steps, about 1.4 seconds), then shows the loading object and loads SceneName 0.5
 * seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class fadeout_half : MonoBehaviour {
    public GameObject loading;
    public Image black;
    float r, g, b;
    public string SceneName;
    float fades;
    float time;
    float count;
    // Start is called before the first frame update
    void Start () {
        // The RGB values are captured once here so Update changes only alpha and keeps the
        // overlay's tint.
        r = black.GetComponent<Image> ().color.r;
        g = black.GetComponent<Image> ().color.g;
        b = black.GetComponent<Image> ().color.b;
    }
    // Update is called once per frame
    void Update () {
        time += Time.deltaTime;
        if (fades < 0.7f & time >= 0.1f) {
            fades += 0.05f;
            black.color = new Color (r, g, b, fades);
            time = 0;
        } else if (fades >= 0.7f) {
            count += Time.deltaTime;
            loading.SetActive (true);
            if (count >= 0.5) {
                SceneManager.LoadScene (SceneName);
            }
            time = 0;
        }
    }
}
