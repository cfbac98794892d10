/*
 * Kills the Possessed body when its solid collider enters this trigger, calling Die on a soldier
 * first, otherwise on a scientist.
 */
using UnityEngine;

public class HexagonScript : MonoBehaviour
{

    /// <summary>
    /// 
    /// On Trigger enter if key is possessed then kill them
    /// 
    /// </summary>



    private void OnTriggerEnter2D(Collider2D other)
    {
        // Trigger colliders are ignored, so only a body's solid collider can set off the kill.
        if (other.isTrigger)
        {
            return;
        }
        if (other.gameObject.tag != "Possessed")
        {
            return;
        }

        if (other.gameObject.GetComponent<SoldierShoot>() != null)
        {
            other.gameObject.GetComponent<SoldierShoot>().Die();
        }
        else if (other.gameObject.GetComponent<ScientistScript>() != null)
        {
            other.gameObject.GetComponent<ScientistScript>().Die();
        }
    }
}
