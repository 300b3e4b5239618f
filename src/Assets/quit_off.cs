using UnityEngine;

public class quit_off : MonoBehaviour {
    public GameObject UI_off;
    public int num;
    quits_ctrl quits_ctrl;
    // Start is called before the first frame update
    void Start () {
        quits_ctrl = GameObject.Find ("quits").GetComponent<quits_ctrl> ();

    }
    // Update is called once per frame
    void Update () {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown (KeyCode.Escape)) {
                UI_off.gameObject.SetActive (false);
                quits_ctrl.quits_onoff(num);
            }
        }
    }
}
