/*
 * Shows credits one entry at a time. The text file is read at start, then a coroutine writes each
 * entry into the Text component, plays the attached Animation and waits for it to finish before
 * the next entry. When every entry is done, it sends Proceed to the LevelInGameScene object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    private TextFileReader reader;
    private Animation anim;

    public AnimationClip[] clips;
    public string fileName;

    private int currentClip;

    private Text creditText;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
        creditText = GetComponent<Text>();
        reader = new TextFileReader(fileName, false);
        reader.ReadFile();

        StartCoroutine("CreditReaderCo");
    }

    IEnumerator CreditReaderCo()
    {
        foreach (KeyValuePair<string, string> entry in reader.fileData)
        {
            string data = entry.Key;
            // Pipes in the key are shown as spaces; the value gets the same treatment below.
            data = data.Replace('|', ' ');

            // A value containing a hyphen means the key is shown alone; otherwise the value
            // becomes a line above the key.
            if(entry.Value.Contains("-"))
            {
                creditText.text = string.Empty;
                creditText.text = data;
            }
            else
            {
                string text = entry.Value;
                text = text.Replace('|', ' ');
                creditText.text = text + "\n" + data;
            }

            anim.Play();

            // Polling isPlaying each frame keeps every entry on screen for its full animation.
            while (anim.isPlaying)
            {
                yield return null;
            }
        }

        //Call the level progressor.
        GameObject.Find("LevelInGameScene").SendMessage("Proceed");
    }
}
