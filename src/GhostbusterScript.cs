/*
 * Pressing R makes each ghostbuster die. Die, also called by bullets, spawns a death animation
 * with this object's position, rotation and scale, then destroys it.
 */
using UnityEngine;

public class GhostbusterScript : MonoBehaviour
{
    public GameObject deathAnimation;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Die();
        }
    }

    public void Die()
    {
        GameObject Death = Instantiate(deathAnimation, transform.position, transform.rotation);
        Death.transform.localScale = gameObject.transform.localScale;
        Destroy(gameObject);
    }
}
