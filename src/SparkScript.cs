/*
 * Destroy removes this object's parent, and with it this object too.
 */
using UnityEngine;

public class SparkScript : MonoBehaviour
{
    public void Destroy()
    {
        Destroy(gameObject.transform.parent.gameObject);
    }
}
