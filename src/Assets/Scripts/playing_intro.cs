/*
 * Runs the race intro on the camera, using count (elapsed seconds) as a timeline. Awake shows the
 * chosen car and applies its saved paint. Update shows the countdown three, two, one and go at
 * one-second steps from 1.5 s. At go it starts the car, game manager, camera script, animator and
 * music. After 5.5 s it shows the pause button and disables itself.
 */
using UnityEngine;

public class playing_intro : MonoBehaviour
{
    public GameObject Car;

    gamemanager gm;
    public GameObject[] Car_folder;
    public GameObject fadein;
    public GameObject pause;
    public GameObject one, two, three, go;
    public GameObject caranim;

    public float camera_speed = 0.5f;
    public float camera_size_speed = 1.0f;
    Vector3 v;

    Transform Car_T;
    Transform transform;
    float count;
    int i = 0;
    private float A = 0;
    int num;
    AudioSource myAudio;

    public GameObject gamestart;

    bool gamestart_sound_bol = false;
    bool background_sound_bol = false;

    void Awake()
    {
        fadein.gameObject.SetActive(true);
        num = PlayerPrefs.GetInt("car_num");
        Car_folder[num].gameObject.SetActive(true);

        Car = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num"));
        caranim = GameObject.Find("car_" + PlayerPrefs.GetInt("car_num") + "_animation");
        // The paint key is built from the car number, so car 2 reads "2_paint_num". The same index
        // selects both the animator here and the sprite below.
        caranim.GetComponent<Animator>().runtimeAnimatorController = caranim.GetComponent<car_animation>().car_animator[PlayerPrefs.GetInt(PlayerPrefs.GetInt("car_num") + "_paint_num")];
        caranim.GetComponent<SpriteRenderer>().sprite = caranim.GetComponent<car_animation>().car_spt[PlayerPrefs.GetInt(PlayerPrefs.GetInt("car_num") + "_paint_num")];
        gm = GameObject.Find("car").GetComponent<gamemanager>();
        Car_T = Car.gameObject.transform;
        transform = GetComponent<Transform>();

        myAudio = GetComponent<AudioSource>();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        v.x = Car_T.position.x;
        v.y = Car_T.position.y + 3f;
        v.z = Car_T.position.z;

        if (count > 1.8f)
        {
            // Each frame the camera moves a fraction camera_speed * deltaTime of the remaining
            // distance, about 0.8% at 60 fps, so it slows as it nears the car.
            transform.position = Vector3.Lerp(transform.position, v, camera_speed * Time.deltaTime);
        }
        if (GetComponent<Camera>().orthographicSize > 14 && count >1.8f)
        {
            GetComponent<Camera>().orthographicSize -= camera_size_speed * Time.deltaTime;
        }

        count += Time.deltaTime;
        if (count > 0.5f && count < 1.5f)
        {
        }
        else if(count > 1.5f && count < 2.5f && !gamestart_sound_bol)
        {
            three.SetActive(true);
            gamestart.GetComponent<AudioSource>().enabled = true;
            gamestart_sound_bol = true;
        }
        if (count > 2.5f && count < 3.5f)
        {
            three.SetActive(false);
            two.SetActive(true);
        }
        else if (count > 3.5f && count < 4.5f)
        {
            two.SetActive(false);
            one.SetActive(true);
        }
        else if (count > 4.5f && count < 5.5f && !background_sound_bol)
        {
            one.SetActive(false);
            go.SetActive(true);
            myAudio.enabled = true;
            background_sound_bol = true;
            Car.GetComponent<car>().enabled = true;
            gm.enabled = true;
            GetComponent<camera>().enabled = true;
            caranim.GetComponent<Animator>().enabled = true;
            GetComponent<Camera>().orthographicSize = 14;
        }
        else if(count > 5.5f)
        {
            go.SetActive(false);
            pause.gameObject.SetActive(true);
            // Disabling this component stops Update, which ends the intro.
            GetComponent<playing_intro>().enabled = false;
        }
    }
}
