/*
 * Walks the object back and forth along x between two waypoints, pausing at each end. While
 * isWalking, Update moves it each frame, and passing the target end starts waitOnWaypoint. That
 * coroutine clears isWalking at once, so it starts only once per end. It then flips direction,
 * waits, mirrors the sprite by negating localScale.x and resumes walking. The animator's "Moving"
 * bool follows isWalking.
 */
using UnityEngine;
using System.Collections;

public class WaypointMovement : MonoBehaviour
{
    public Animator anim;
    public Transform[] waypoints;

    bool dirRight = true;

    public float speed = 2f;
    public float timeOnWaypoint = 2f;

    bool isWalking = true;

    void Start ()
    {
        anim = GetComponent<Animator>();

        anim.SetBool("Moving", isWalking);
    }

    void Update ()
    {
        // Only the first waypoint is checked, so a missing one stops all movement.
        if (waypoints[0] == null) return;

        if (isWalking)
        {
            // waypoints[0] is the right end and waypoints[1] the left end. Any x beyond the end
            // it walks toward starts a pause.
            if (dirRight && transform.position.x >= waypoints[0].position.x)
            {
                StartCoroutine(waitOnWaypoint());
            }

            else if (!dirRight && transform.position.x <= waypoints[1].position.x)
            {
                StartCoroutine(waitOnWaypoint());
            }

            if (dirRight)
                transform.Translate(Vector2.right * speed * Time.deltaTime);
            else
                transform.Translate(-Vector2.right * speed * Time.deltaTime);
        }
    }

    IEnumerator waitOnWaypoint ()
    {
        isWalking = false;
        anim.SetBool("Moving", isWalking);

        // Flipped before the wait, so Update's move on the same frame already steps the new way.
        dirRight = !dirRight;

        // Stands timeOnWaypoint seconds on the waypoint.
        yield return new WaitForSeconds(timeOnWaypoint);

        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

        isWalking = true;
        anim.SetBool("Moving", isWalking);
    }
}
