/*
 * Fades a full-screen image from black to clear when the scene starts. Pressing Escape fades back
 * to black and loads scene 0. Both fades take about one second, with fadeCurve giving the alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeToBlack : MonoBehaviour
{
    public Image img;
    public AnimationCurve fadeCurve;

    // Start is called before the first frame update
    void Start()
    {
        img.gameObject.SetActive(true);
        StartCoroutine(FadeIn());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(FadeOut(0));
        }
    }

    public IEnumerator FadeIn()
    {
        // t counts down from 1, so the curve is read backwards, and the loop ends once t reaches 0
        // or below.
        float t = 1f;

        while (t > 0f)
        {
            t -= Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0f, 0f, 0f, a);
            yield return 0;
        }

    }

    /// <summary>
    /// t counts up from 0, and the scene loads only after the last fully faded frame.
    /// </summary>
    public IEnumerator FadeOut(int scene)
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
}
