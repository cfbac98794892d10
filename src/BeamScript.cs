/*
 * Deactivates the assigned beams object whenever BeamOff is called.
 */
using UnityEngine;

public class BeamScript : MonoBehaviour
{
    public GameObject beams;
    public void BeamOff()
    {
        beams.SetActive(false);
    }
}
