using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    /// <summary>
    /// Starts the first level, build index 1 (scene 0 is the menu).
    /// </summary>
    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }
}
