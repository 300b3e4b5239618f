/*
 * Fades a black overlay in, raising alpha by fadevalue every 0.1 seconds (five steps at 0.2), then
 * once alpha reaches 1 waits a further 0.5 seconds and loads SceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class fadeout : MonoBehaviour {
    public float fadevalue = 0.2f;
    public Image black;
    public string SceneName;
    float fades;
    float time;
    float count;
    // Update is called once per frame
    void Update () {
        time += Time.deltaTime;
        if (fades < 1f & time >= 0.1f) {
            fades += fadevalue;
            black.color = new Color (0, 0, 0, fades);
            time = 0;
        } else if (fades >= 1f) {
            count += Time.deltaTime;
            if (count >= 0.5) {
                SceneManager.LoadScene (SceneName);
            }
            time = 0;
        }
    }
}
