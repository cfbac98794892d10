using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    /// <summary>
    /// Left empty, so wiring a button to it does nothing.
    /// </summary>
    public void StartGame()
    {
    }
}
