/*
 * Lets a soldier shoot and die. Update tracks facing from localScale.x and reads keys: R calls
 * Die, and E starts the shoot animation only when canFire is true and the object is tagged
 * "Possessed". The animation then calls Shoot to spawn and push a bullet from the muzzle, and
 * BackToIdle to end the shot. Die spawns the death animation and removes the soldier.
 */
using UnityEngine;

public class SoldierShoot : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject bullet;
    public GameObject TempBullet;
    public float BulletSpeed;
    public Transform muzzle;
    Animator anim;
    public GameObject deathAnimation;
    public AudioSource gunSound;
    public bool canFire = true;
   

   /// <summary>
   /// The facing flags change only when localScale.x is exactly -1 or 1, and any other scale keeps
   /// the last values. Until one matches, both are false and Shoot spawns no bullet.
   /// </summary>
   bool IsFacingLeft;
    bool IsFacingRight;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.localScale.x == -1)
        {
            IsFacingLeft = true;
            IsFacingRight = false;
        }
        if (transform.localScale.x == 1)
        {
            IsFacingLeft = false;
            IsFacingRight = true;
        }
        ///used to commit sneeze
        if (Input.GetKeyDown(KeyCode.R))
        {
            Die();
        }
        //used to shoot
        if (Input.GetKeyDown(KeyCode.E) && canFire && gameObject.tag == "Possessed")
        {
            
            gunSound.Play();
            // Clearing canFire stops repeat shots. Here only the gun sound and the animator flag
            // change; the bullet comes later from Shoot.
            canFire = false;
            anim.SetBool("Shoot", true);
        }
    }
    ///this is called from the animation
    public void Shoot()
    {
        // Movement input is turned off and velocity set to zero so the soldier stands still while
        // firing; BackToIdle turns input back on.
        gameObject.GetComponent<UnityStandardAssets._2D.Platformer2DUserControl>().enabled = false;
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        anim.SetFloat("Speed", 0);
        ///shoot left
        if (IsFacingLeft)
        {
            TempBullet = Instantiate(bullet, muzzle.position, muzzle.rotation);
            // Flips the bullet to match the leftward shot.
            TempBullet.transform.localScale = new Vector3(-1, 1, 1);
            
            TempBullet.GetComponent<Rigidbody2D>().AddForce(Vector2.left * BulletSpeed);
            



        }
        ///shoot right
        if (IsFacingRight)
        {
            TempBullet = Instantiate(bullet, muzzle.position, muzzle.rotation);
            TempBullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * BulletSpeed);
        }

    }
    ///called from the animator
    public void BackToIdle()
    {
        anim.SetBool("Shoot", false);
        gameObject.GetComponent<UnityStandardAssets._2D.Platformer2DUserControl>().enabled = true;
    }
    ///commit sneeze
    public void Die()
    {
        GameObject Death = Instantiate(deathAnimation, transform.position, transform.rotation);
        Death.transform.localScale = gameObject.transform.localScale;
        // Find expects a child named "Dying Flame" in the death prefab; that flame is kept only
        // when the dying soldier is the possessed one.
        GameObject flame = Death.transform.Find("Dying Flame").gameObject;
        //can't physically destroy the players fire spirit. Broken if player destroys it.
        if(gameObject.tag != "Possessed")
        {
            Destroy(flame);
        }
        Destroy(gameObject);

    }
}
