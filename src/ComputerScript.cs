using UnityEngine;

public class ComputerScript : MonoBehaviour
{
    public enum ComputerColor
    {
        orange,
        green,
        blue
    }
    public ComputerColor computerColor;
    


    [SerializeField]
    private GameObject doorToOpen;
    [SerializeField]
    private GameObject keyPrompt;

    Animator anim;
    bool colliding = false;
    ScientistScript colScript;

   
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        
        if(colliding)
        {
            keyPrompt.SetActive(true);
            // The cast compares by underlying value, so ComputerColor and ScientistColor must list
            // their colours in the same order.
            if (colScript.scientistColor == (ScientistScript.ScientistColor)computerColor)
            {
                keyPrompt.GetComponent<Animator>().SetBool("Enabled", true);
                if (Input.GetKeyDown(KeyCode.E))
                {
                    GetComponent<AudioSource>().Play();
                    doorToOpen.GetComponent<DoorScript>().OpenDoor();
                    anim.SetBool("Enabled", false);
                    keyPrompt.SetActive(false);
                    colliding = false;
                }  
            }
            else
            {
                keyPrompt.GetComponent<Animator>().SetBool("Enabled", false);

            }   
        }
        }
        
    void OnTriggerStay2D(Collider2D collision)
    {

       
        // Only a collider that passes the checks below replaces colScript, which Update reads while colliding.
        ScientistScript script = collision.gameObject.GetComponent<ScientistScript>();
        ///if you aren't possessing(aka player has UnPossessed tag), it's a trigger, it isn't a scientist or the computer is no longer enabled then return
        if (collision.gameObject.CompareTag("UnPossessed")) return;
        if (collision.isTrigger) return;
        if (script == null) return;
        // Once E has been pressed, Enabled is false on this animator, so later stays cannot set
        // colliding again.
        if (!anim.GetBool("Enabled")) return;
        colScript = script;
        colliding = true;

    }

    void OnTriggerExit2D(Collider2D collision)
    {
        keyPrompt.SetActive(false);
        colliding = false;

    }
}
