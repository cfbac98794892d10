/*
 * Runs the main menu. On start it locks the level buttons beyond the saved progress and fades in
 * from black. FadeToLevelSelect fades to black, then begins the fade-in and swaps the main menu
 * for the level select menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneFader : MonoBehaviour
{
    public Image img;
    public AnimationCurve fadeCurve;
    public GameObject mainMenu;
    public GameObject levelSelectMenu;
    public Button[] levelButtons;

    // Start is called before the first frame update
    void Start()
    {
        int levelReached = PlayerPrefs.GetInt("levelReached", 1);

        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Button i is for level i + 1; with levelReached 2, buttons 0 and 1 stay usable and
            // buttons 2 and onward are disabled, while no button is ever re-enabled here.
            if (i + 1 > levelReached)
            {
                levelButtons[i].interactable = false;
            }
        }

        img.gameObject.SetActive(true);
        StartCoroutine(FadeInAnimation());
    }

    public void FadeToLevelSelect()
    {
        StartCoroutine(FadeToLevelSelectAnimation());
    }

    private IEnumerator FadeInAnimation()
    {
        float t = 1f;

        while (t > 0f)
        {
            t -= Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0f, 0f, 0f, a);
            yield return 0;
        }

    }

    private IEnumerator FadeToLevelSelectAnimation()
    {
        float t = 0f;

        while (t < 1f)
        {
            t += Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0f, 0f, 0f, a);
            yield return 0;
        }
        // StartCoroutine runs the fade-in's first step immediately, and the menus then swap in
        // that same frame.
        StartCoroutine(FadeInAnimation());
        levelSelectMenu.SetActive(true);
        mainMenu.SetActive(false);
    }
}
