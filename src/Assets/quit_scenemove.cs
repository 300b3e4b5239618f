using UnityEngine;
using UnityEngine.SceneManagement;

public class quit_scenemove : MonoBehaviour {
    public string scenename;
    // Start is called before the first frame update
    void Start () {

    }
    // Update is called once per frame
    void Update () {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown (KeyCode.Escape)) {
                SceneManager.LoadScene (scenename);
            }
        }
    }
}
