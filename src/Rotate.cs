/*
 * Pins this object to target and spins it about z at rotationSpeed degrees per second, destroying
 * itself once target is gone.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Transform target;
    public float rotationSpeed = 5f;

    // Update is called once per frame
    void Update()
    {
        if(target == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = target.position;
        transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
