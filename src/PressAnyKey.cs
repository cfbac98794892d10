using UnityEngine;

public class PressAnyKey : MonoBehaviour
{
    public SceneFader sceneFader;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Any key fades from the main menu to level select.
        if (Input.anyKeyDown)
        {
            sceneFader.FadeToLevelSelect();
        }
    }
}
