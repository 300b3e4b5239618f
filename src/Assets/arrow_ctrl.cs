/*
 * Greys out the assigned arrow sprite when an object tagged car enters this trigger, then restores
 * its full white colour five seconds later.
 */
using UnityEngine;

public class arrow_ctrl : MonoBehaviour
{
    public GameObject arrow;

    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("car"))
        {
            arrow.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.58f, 0.58f, 0.58f, 1f);
            // Invoke finds back by its name string, so renaming that method would stop the colour
            // reset.
            Invoke("back", 5f);
        }
    }

    void back()
    {
        arrow.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }
}
