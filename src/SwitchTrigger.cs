/*
 * Lets the player move control between human characters, each carrying this component. The human
 * tagged "Possessed" keeps the unpossessed humans inside its trigger in HumansInRange, sorts them
 * by distance each frame, and lets Tab cycle a Selected target whose EnterKey marker is shown.
 * KeypadEnter hands control to that target: this body loses its input script, flame, movement and
 * listed colliders, the target gains them, and the tags swap. Linecasts set each candidate's
 * canBeJumpedTo, false when the first collider hit is tagged "Barrier". Instances share state only
 * by writing straight into other humans' SwitchTrigger fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class SwitchTrigger : MonoBehaviour {

    public GameObject Selected;
    public GameObject Flame;
    public GameObject EnterKey;
    public Collider2D[] CollidersToChange;
    public Animator animator;
    RaycastHit2D hit;
    /// <summary>
    /// Filled only while this object is tagged "Possessed"; emptied on a jump.
    /// </summary>
    public List<GameObject> HumansInRange = new List<GameObject>();

    public bool IsPossessed = false;
    public bool IsBarred = false;
    /// <summary>
    /// Written by the possessing human's linecasts and read just before a jump.
    /// </summary>
    public bool canBeJumpedTo = false;

    void Start() {
        // The animator belongs to the EnterKey marker, not to this body; other humans read and
        // clear its "Enabled" bool.
        animator = EnterKey.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {

        // Drops the target once this body has lost control, so an old selection is not kept.
        if (gameObject.tag == "UnPossessed") {
            Selected = null;
        }

        if (gameObject.tag == "Possessed") {

            // Nearest first, so Tab steps outward by distance, e.g. distances 3, 1, 2 become 1, 2,
            // 3.
            HumansInRange.Sort(delegate (GameObject a, GameObject b) {
                return Vector3.Distance(transform.position, a.transform.position).CompareTo(
                    Vector3.Distance(transform.position, b.transform.position));
            });
        }

        if (Input.GetKeyDown(KeyCode.Tab) && HumansInRange.Count >= 2 && gameObject.tag == "Possessed") {
            // If Selected is not in the list, IndexOf gives -1, so the cycle starts at index 0.
            int selectedindex = HumansInRange.IndexOf(Selected);
            // Wraps around: with 3 humans and Selected at index 2, the next index 3 resets to 0.
            selectedindex = selectedindex + 1;
            if (selectedindex >= HumansInRange.Count) selectedindex = 0;

            if (Selected != null) Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(false);
            HumansInRange[selectedindex].GetComponent<SwitchTrigger>().EnterKey.SetActive(true);
            Selected = HumansInRange[selectedindex];
        }
        
        //if can't see person it sets "false" to canBeJumpedTo
        
        if (Input.GetKeyDown(KeyCode.KeypadEnter) && HumansInRange.Count >= 1 && gameObject.tag == "Possessed" && Selected != null) {

            // Returning here skips the rest of Update, including this frame's linecast loop.
            if (!Selected.GetComponent<SwitchTrigger>().canBeJumpedTo) {
                return;
            }
            
            
            // Taken before anything changes, including disabled colliders, so the loop below can
            // switch them back on.
            Collider2D[] SelectedColliders = Selected.GetComponents<Collider2D>();
            
            GetComponent<Platformer2DUserControl>().enabled = false;
            Flame.SetActive(false);

            
            
            Selected.GetComponent<Platformer2DUserControl>().enabled = true;
            Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(false);
            Selected.GetComponent<SwitchTrigger>().Flame.SetActive(true);
            Selected.tag = "Possessed";
            HumansInRange.Clear();

            // Freezes the abandoned body: walk animation to idle, kinematic and no velocity.
            GetComponent<Animator>().SetFloat("Speed", 0);

            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            
            foreach (Collider2D col in CollidersToChange) {
                col.enabled = false;
            }
            
            Selected.GetComponent<Rigidbody2D>().isKinematic = false;
            
            foreach (Collider2D col in SelectedColliders) {
                if (!col.enabled) col.enabled = true;
            }

            
            // Changed last; on the next frame the UnPossessed branch clears Selected.
            gameObject.tag = "UnPossessed";
           
        }

        // Empty right after a jump, since the list was cleared. No hit counts as a clear line.
        foreach (GameObject go in HumansInRange) {
            
            hit = Physics2D.Linecast(transform.position, go.transform.position);
            Debug.DrawLine(transform.position, go.transform.position);
            if (hit.collider != null) {
                
                
                if (hit.collider.tag == "Barrier") {
                    go.GetComponent<SwitchTrigger>().canBeJumpedTo = false;
                }
                else {
                    go.GetComponent<SwitchTrigger>().canBeJumpedTo = true;
                }
            }
            else {
                go.GetComponent<SwitchTrigger>().canBeJumpedTo = true;
            }

        }
            


    }

    void OnTriggerStay2D(Collider2D col) {

        // Hides this human's own marker when another unpossessed human overlaps and the marker's
        // "Enabled" is off.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "UnPossessed" && !animator.GetBool("Enabled")) EnterKey.SetActive(false);

        // The first human to enter is selected at once without a barrier check; once added, the
        // next block's Contains test keeps it from being added twice.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Count == 0 && !HumansInRange.Contains(col.gameObject)) {
            print("InPossessionZone");
            Selected = col.gameObject;
            HumansInRange.Add(col.gameObject);
            Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(true);
        }

        // Later humans are added but not selected; ones behind a barrier are still listed, marked
        // as not jumpable.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Count >= 1 && !HumansInRange.Contains(col.gameObject)) {
            hit = Physics2D.Linecast(transform.position, col.transform.position);
            if (hit.collider != null) {

                if (hit.collider.tag == "Barrier") {
                    col.GetComponent<SwitchTrigger>().canBeJumpedTo = false;
                    HumansInRange.Add(col.gameObject);
                    return;
                }
                
            }
            
            print("InPossessionZone");
            col.GetComponent<SwitchTrigger>().canBeJumpedTo = true;
            HumansInRange.Add(col.gameObject);
           
        }

        // Picks a new target after an exit cleared Selected, from a human still overlapping and
        // listed.
        if (Selected == null && col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Count >= 1 && HumansInRange.Contains(col.gameObject)) {
            Selected = col.gameObject;
            Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(true);

        }
    }



    void OnTriggerExit2D(Collider2D col) {
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Contains(col.gameObject)) {
            print("OutPossessionZone");
            HumansInRange.Remove(col.gameObject);
            if (Selected == col.gameObject) Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(false);

            if (Selected == col.gameObject) Selected = null;

        }

        // Runs whether or not the leaving human was listed, hiding its marker when a barrier lies
        // between.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed") {

            // Casts toward the human that is leaving, not some other human's stored linecast.
            hit = Physics2D.Linecast(transform.position, col.transform.position);
            if (hit.collider != null) {
                if (hit.collider.tag == "Barrier") {

                    col.GetComponent<SwitchTrigger>().EnterKey.SetActive(false);
                    col.GetComponent<SwitchTrigger>().animator.SetBool("Enabled", false);
                    if (IsBarred) IsBarred = false;
                }
                else {
                }
            }
            else {
            }
        }
    }

}
