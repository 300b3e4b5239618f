/*
 * Runs the tutorial from the car's trigger hits and from button calls. Tagged triggers advance,
 * fail or finish the run. The public methods step through the intro panels before they enable the
 * car.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class car_tutorial : MonoBehaviour {

    public int step = 1;

    public GameObject[] tutorial_step;
    public GameObject TIP;

    public GameObject regame;

    public GameObject[] tutorial_start_obj;

    public GameObject[] tutorial_hands;

    public GameObject tutorial_finish_obj;

    public bool step_ready;


    private void Start()
    {

        // With sound saved as off, the AudioSource is disabled outright.
        if(PlayerPrefs.GetInt("sound") == (int)SOUNDOFF.SOUND_OFF)
        {
            GetComponent<AudioSource>().enabled = false;
        }

        // Marks the tutorial as seen; mapselect shows its guest object only while this flag is 0.
        PlayerPrefs.SetInt("tutorial_first", 1);

    }

    private void Update()
    {



    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("tutorial"))
        {
            // step starts at 1, so the first hit hides panel 0 and shows panel 1, and each later
            // hit moves one panel on.
            tutorial_step[step -1].gameObject.SetActive(false);
            tutorial_step[step].gameObject.SetActive(true);
            step++;
            // Destroying the Collider component, not its object, stops the same trigger from
            // advancing the step again.
            Destroy(other);
        }
        if (other.CompareTag("death"))
        {
            // On death every step panel is hidden before the retry object appears.
            for(int i =0; i< tutorial_step.Length; i++)
            {
                tutorial_step[i].gameObject.SetActive(false);
            }
            regame.gameObject.SetActive(true);
            this.car.gameover();
        }
        if (other.CompareTag("finish"))
        {
            tutorial_finish_obj.gameObject.SetActive(true);
            this.car.enabled = false;
        }
    }

    public void tutorial_next(int num)
    {
        tutorial_start_obj[num].gameObject.SetActive(false);
        tutorial_start_obj[num + 1].gameObject.SetActive(true);
        tutorial_hands[num + 1].gameObject.GetComponent<ui_change>().spt_change_func();
    }

    public void tutorial_start(int num)
    {
        tutorial_start_obj[num].gameObject.SetActive(false);
        tutorial_step[0].gameObject.SetActive(true);
        this.car.enabled = true;
    }

    public void tutorial_restart()
    {
        tutorial_start_obj[2].gameObject.SetActive(false);
        tutorial_start_obj[0].gameObject.SetActive(true);
        tutorial_hands[0].gameObject.GetComponent<ui_change>().spt_change_func();
    }

    public car car;
}
