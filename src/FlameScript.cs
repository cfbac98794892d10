using UnityEngine;

public class FlameScript : MonoBehaviour
{
    // Start is called before the first frame update
    public Animator anim;
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void PossessionEnd()
    {
        anim.SetBool("IsPossessing", false);
    }

    /// <summary>
    /// On first enable this runs before Start, so anim must already be set in the inspector.
    /// </summary>
    public void OnEnable()
    {
        anim.SetBool("IsPossessing", true);
    }
}
