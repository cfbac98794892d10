using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform CurrentlyPossessed;
    private Transform CameraTransform;
    /// <summary>
    /// Z offset that keeps the camera behind the 2D scene; -10 is the usual 2D camera depth.
    /// </summary>
    public float CameraDistance = -10f;
    public float TransitionSpeed = 12.0f;

    private float CurrentlyPossessed_x, CurrentlyPossessed_y;
    private Transform TempPossessed;

    // Start is called before the first frame update

    void Start()
    {
        CameraTransform = transform;
        CurrentlyPossessed = GameObject.FindGameObjectWithTag("Possessed").transform;
    }

    // Update is called once per frame
    void Update()
    {
        //Find currentpossessed if it's not in camera component
        if (CurrentlyPossessed == null || CurrentlyPossessed.gameObject.tag != "Possessed")
        {
            // With the possessed body dead there is nothing to follow until the level reloads.
            GameObject possessed = GameObject.FindGameObjectWithTag("Possessed");
            if (possessed == null) return;
            // One ChangeTarget a glide: it starts on the glide's first frame.
            if (TempPossessed == null) StartCoroutine(ChangeTarget());
            TempPossessed = possessed.transform;
            CameraTransform.position = Vector3.MoveTowards(CameraTransform.position, TempPossessed.position + new Vector3(0, 0, CameraDistance), TransitionSpeed * Time.deltaTime);
        }

        CurrentlyPossessed_x = CurrentlyPossessed.position.x;
        CurrentlyPossessed_y = CurrentlyPossessed.position.y;

        // While a glide is under way, TempPossessed is set and the snap-to-target is skipped.
        if(TempPossessed == null)
            CameraTransform.position = new Vector3(CurrentlyPossessed_x, CurrentlyPossessed_y, CameraDistance);  
    }

    IEnumerator ChangeTarget()
    {
        // Exact Vector3 equality; MoveTowards lands exactly on the target once within range.
        yield return new WaitUntil(() => CameraTransform.position == TempPossessed.position + new Vector3(0, 0, CameraDistance));
        CurrentlyPossessed = GameObject.FindGameObjectWithTag("Possessed").transform;
        TempPossessed = null;
    }
}
