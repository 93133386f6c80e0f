/*
 * Counts toys collected through their Collected events and shows each one's sprite for one second.
 * Once two are collected, a player entering this trigger sends Proceed to the object named
 * LevelInGameScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level8Mission : MonoBehaviour
{
    public GameObject collectedImage;
    public Sprite[] collectedImages;
    private int toysCollected = 0;
    private bool missionCompleted;
    private int toysNeeded = 2;
    /// <summary>
    /// Starts at -1 so the first collection increments it to index 0; collectedImages needs one
    /// sprite per toy collected.
    /// </summary>
    private int imageIndex = -1;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && missionCompleted)
        {
            GameObject.Find("LevelInGameScene").SendMessage("Proceed");
        }
    }

    private void ItemCollected ()
    {
        toysCollected++;
        StartCoroutine("CollectedUI");
        if (toysCollected == toysNeeded)
            missionCompleted = true;
    }

    public void ItemSubscribe (Toy subscriber) {
        subscriber.Collected += ItemCollected;
    }

    IEnumerator CollectedUI()
    {
        imageIndex++;
        collectedImage.SetActive(true);
        collectedImage.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = collectedImages[imageIndex];
        yield return new WaitForSeconds(1);
        collectedImage.SetActive(false);
    }
}
