/*
 * Pressing R or being hit kills a scientist. Die spawns its death animation with the same
 * position, rotation and scale, then destroys the scientist.
 */
using UnityEngine;

public class ScientistScript : MonoBehaviour
{
    public enum ScientistColor {orange, green, blue}
    public ScientistColor scientistColor;
    public GameObject deathAnimation;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            Die();
        }
    }

    public void Die()
    {
        GameObject Death = Instantiate(deathAnimation, transform.position, transform.rotation);
        Death.transform.localScale = gameObject.transform.localScale;
        GameObject flame = Death.transform.Find("Dying Flame").gameObject;
        // The animation's Dying Flame child is kept only when the dying scientist is the possessed
        // one.
        if(gameObject.tag != "Possessed")
        {
            Destroy(flame);
        }
        Destroy(gameObject);
    }
}
