using UnityEngine;

public class EnterScript : MonoBehaviour
{
    public SwitchTrigger triggerScript;
    ///getting the animator
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        
    }

    // Update is called once per frame
    void Update()
    {
        ///setting up the visual representation if the player can be jumped to it or not
        if (transform.parent.localScale.x == -1) transform.localScale = new Vector3(-1, 1, 1);
        if (transform.parent.localScale.x == 1) transform.localScale = new Vector3(1, 1, 1);

        // With no trigger assigned, the animator keeps its last Enabled value.
        if (triggerScript == null) return;
        if (triggerScript.canBeJumpedTo == true)
        {
            ///ask that specific trigger if it should be lit
            anim.SetBool("Enabled", true);
        }
        else
        {
            anim.SetBool("Enabled", false);
        }
    }
}
