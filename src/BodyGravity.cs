/*
 * Touching a Ground-tagged object freezes this body as static and disables its box collider.
 */
using UnityEngine;

public class BodyGravity : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Ground")
        {
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
