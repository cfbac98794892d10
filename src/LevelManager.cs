/*
 * Handles menu actions. LoadScene and ResetData fade a full-screen image to black over about one
 * second along fadeCurve before loading a scene, and LeaveGame quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public Image img;
    public AnimationCurve fadeCurve;

    public void LoadScene (int scene)
    {
        StartCoroutine(FadeOut(scene));
    }

    private IEnumerator FadeOut(int scene)
    {
        float t = 0f;

        while (t < 1f)
        {
            t += Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0f, 0f, 0f, a);
            yield return 0;
        }
        SceneManager.LoadScene(scene);
    }

    public void ResetData()
    {
        // Progress resets to 1, which SceneFader reads as only the first level button being
        // unlocked.
        PlayerPrefs.SetInt("levelReached", 1);
        StartCoroutine(FadeOut(0));
    }

    public void LeaveGame()
    {
        Application.Quit();
    }
}
