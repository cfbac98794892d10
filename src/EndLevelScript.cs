using UnityEngine;
using UnityEngine.SceneManagement;

public class EndLevelScript : MonoBehaviour
{
    [SerializeField]
    private int sceneToLoad;
    Animator anim;
    public FadeToBlack fadeToBlack;
    private bool doOnce = true;
    ///will load the scene designated in the inspector
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }


    ///on this collider stay...
    private void OnTriggerStay2D(Collider2D other)
    {
        ///..if it's a trigger return
        if (other.isTrigger) return;
        ///if the player doesn't possess the one trying to interact return
        if (!other.gameObject.CompareTag("Possessed")) return;
        // doOnce is never reset, so the sound and door opening happen only on the first possessed,
        // non-trigger stay.
        if (doOnce)
        {
            doOnce = false;

            GetComponent<AudioSource>().Play();
            ///open the door
            anim.SetBool("Open", true);
        }
    }

    public void EndLevel()
    {
        // Stores the next build index as the level reached, e.g. build index 3 stores 4, whatever
        // sceneToLoad is, unless a later level was reached already.
        int nextLevel = SceneManager.GetActiveScene().buildIndex + 1;
        if (nextLevel > PlayerPrefs.GetInt("levelReached", 1))
            PlayerPrefs.SetInt("levelReached", nextLevel);
        StartCoroutine(fadeToBlack.FadeOut(sceneToLoad));

        
    }
}
