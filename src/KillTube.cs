/*
 * Watches for this object being tagged UnPossessed, then strips it permanently. The tag is
 * cleared, the key prompt destroyed, and its switching, collision, control and physics components
 * removed along with this script.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class KillTube : MonoBehaviour
{
    public GameObject keyprompt, FirstScientist;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.tag == "UnPossessed")
        {
            transform.tag = "Untagged";
            Destroy(keyprompt);
            Destroy(this.GetComponent<SwitchTrigger>());
            Destroy(this.GetComponent<Collider2D>());
            Destroy(this.GetComponent<Platformer2DUserControl>());
            Destroy(this.GetComponent<PlatformerCharacter2D>());
            Destroy(this.GetComponent<Rigidbody2D>());
            // FirstScientist's range list and selection are emptied so that they keep no entries
            // from before.
            FirstScientist.GetComponent<SwitchTrigger>().HumansInRange.Clear();
            FirstScientist.GetComponent<SwitchTrigger>().Selected = null;
            Destroy(this);
            
        }
    }
}
