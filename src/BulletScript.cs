/*
 * Resolves a bullet's hits. A collision kills whatever ScientistScript, SoldierShoot or
 * GhostbusterScript it touches, while a trigger contact kills only scientists. Unless the
 * collision is with a Possessed-tagged object, the bullet then spawns a spark at SparkPoint and
 * destroys itself.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public GameObject Spark;
    public Transform SparkPoint;

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<ScientistScript>())
        {
            collision.gameObject.GetComponent<ScientistScript>().Die();
        }

        if (collision.gameObject.GetComponent<SoldierShoot>())
        {
            collision.gameObject.GetComponent<SoldierShoot>().Die();
        }

        if(collision.gameObject.GetComponent<GhostbusterScript>())
        {
            collision.gameObject.GetComponent<GhostbusterScript>().Die();
        }

        // A Possessed hit skips the spark and the self-destruction, though Die above has already
        // run on any matching component.
        if(collision.transform.tag != "Possessed")
        {
            GameObject NewSpark = Instantiate(Spark, SparkPoint.position, gameObject.transform.rotation);
            // A bullet with x scale 1 gives its spark x scale 1 minus 2, which is -1, so the spark
            // is mirrored; other scales keep the prefab's scale.
            if (transform.localScale.x == 1) { NewSpark.transform.localScale = gameObject.transform.localScale - new Vector3(2, 0, 0); }
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        print(collision);
        if (collision.gameObject.GetComponent<ScientistScript>())
        {
            collision.gameObject.GetComponent<ScientistScript>().Die();
            GameObject NewSpark = Instantiate(Spark, SparkPoint.position, gameObject.transform.rotation);
            if (transform.localScale.x == 1) { NewSpark.transform.localScale = gameObject.transform.localScale - new Vector3(2, 0, 0); }
            Destroy(gameObject);
        }
    }
}
