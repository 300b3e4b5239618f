/*
 * On waking it turns on the fade-in object, and on Android the back key, read as Escape, loads the
 * scene named in SceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class backbtn : MonoBehaviour {

    public string SceneName;

    public GameObject fadein;

    public Text debugText;

    private void Awake()
    {
        fadein.gameObject.SetActive(true);
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(SceneName);
        }
    }
}
