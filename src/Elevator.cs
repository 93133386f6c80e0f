/*
 * Slides a pair of lift doors apart or together when the object starts. The starting x positions
 * are recorded, then a coroutine moves the doors outward 0.02 per frame until they have spread by
 * 2, or inward back to the recorded positions. The static isOpened flag is shared by every
 * instance and survives scene loads, so each new start reverses the last direction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Elevator : MonoBehaviour
{
    public Sprite[] doorState;

    public GameObject[] liftDoors;
    private bool clickable = false;
    private float leftClosePos;
    private float rightClosePos;

    private float slideLimit = 2f;

    private static bool isOpened;

    // Use this for initialization
    void Start()
    {
        // These starting positions are the targets the closing branch moves back to.
        leftClosePos = liftDoors[0].transform.localPosition.x;
        rightClosePos = liftDoors[1].transform.localPosition.x;

        LiftDoorsSlide();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LiftDoorsSlide()
    {
        StartCoroutine("LiftDoorsSlideCo");
    }

    IEnumerator LiftDoorsSlideCo()
    {
        if (!isOpened)
        {
            float leftSlide = liftDoors[0].transform.localPosition.x - slideLimit;
            float rightSlide = liftDoors[1].transform.localPosition.x + slideLimit;

            // At 0.02 per frame a 2-unit slide takes about 100 frames. Each step also pins y at
            // 0.6 and sets z to 0.
            while (liftDoors[0].transform.localPosition.x > leftSlide && liftDoors[1].transform.localPosition.x < rightSlide)
            {
                liftDoors[0].transform.localPosition = new Vector3(liftDoors[0].transform.localPosition.x - 0.02f, 0.6f);
                liftDoors[1].transform.localPosition = new Vector3(liftDoors[1].transform.localPosition.x + 0.02f, 0.6f);
                yield return null;
            }

            isOpened = true;
        }
        else
        {
            while (liftDoors[0].transform.localPosition.x < leftClosePos && liftDoors[1].transform.localPosition.x > rightClosePos)
            {
                liftDoors[0].transform.localPosition = new Vector3(liftDoors[0].transform.localPosition.x + 0.02f, 0.6f);
                liftDoors[1].transform.localPosition = new Vector3(liftDoors[1].transform.localPosition.x - 0.02f, 0.6f);
                yield return null;
            }

            isOpened = false;
        }
    }

}
