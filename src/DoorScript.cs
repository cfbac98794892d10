/*
 * Opens a door in one of two ways: an animated door starts its opening animation, while a beam
 * door hides its beam and disables its collider at once. Both kinds play the attached sound.
 * StayOpen then holds an animated door in its open state and removes its collider.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    Animator anim;
    public enum DoorType {door, beam}
    public DoorType doorType;
    public GameObject beam;
    BoxCollider2D col;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<BoxCollider2D>();
    }

    public void OpenDoor()
    {
        if(doorType == DoorType.door)
        anim.SetBool("IsOpening", true);
        else
        {
            beam.SetActive(false);
            col.enabled = false;
        }
        GetComponent<AudioSource>().Play();
    }


    public void StayOpen()
    {
        anim.SetBool("Open", true);
        anim.SetBool("IsOpening", false);
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
