/*
 * Types out a dialogue script one character at a time into a set of speech bubbles. Start loads
 * the script through TextFileReader, then the TypeText coroutine walks its key/value pairs. The
 * key decides which bubble is shown, and the value is typed at speed seconds per character. The
 * bubble is cleared once InGameMusic's audio source stops, plus two seconds. A key containing
 * "Pause" raises Finished and waits until pause is set back to false, and Finished is raised again
 * after the last pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneSpeech : MonoBehaviour
{
    TextFileReader reader;

    public string fileName;
    public int maxCharactersPerLine;

    int speechIndex;
    /// <summary>
    /// Seconds between characters; a 40-character line takes about 1.2 seconds to type.
    /// </summary>
    float speed = 0.03f;
    public List<Text> speechBubbles;
    Text speechBubble;
    public bool inputTouch;
    public bool multiLineText;

    public event System.Action Finished;
    public bool pause;

	// Use this for initialization
	void Start () {
        reader = new TextFileReader(fileName,multiLineText);
        reader.ReadFile();
        speechBubble = GetComponent<Text>();
        // Started by name, so StopCoroutine("TypeText") can end it.
        StartCoroutine("TypeText");
	}

    IEnumerator TypeText()
    {
        int currentIndex = 0;
        bool newLineSpace = false;
        string sentence = string.Empty;
      
     
        foreach (KeyValuePair<string, string> pair in reader.fileData)
        {

            // A pause entry types nothing. The coroutine polls every frame until the public pause
            // field is cleared from outside, then moves to the next pair.
            if (pair.Key.Contains("Pause"))
            {
                pause = true;
                Debug.Log("Fnished Paused");
                if (Finished != null)
                {
                    Finished();
                }
                while (pause)
                {
                    yield return null;
                }
                continue;
            }
            // Each bubble whose name appears in the key is enabled and all others are disabled;
            // the last match becomes the target. If none matches, speechIndex keeps its previous
            // value.
            for (int i = 0; i < speechBubbles.Count; i++)
            {
                if (pair.Key.Contains(speechBubbles[i].name))
                {
                    speechBubbles[i].enabled = true;
                    speechIndex = i;
                }
                else
                {

                    speechBubbles[i].enabled = false;
                }
            }

            sentence = pair.Value;

            Debug.Log(sentence);
            for (int i = 0; i < sentence.Length; i++)
            {
                currentIndex++;
                if (newLineSpace)
                {
                    newLineSpace = false;
                    continue;
                }



                // Appends to the bubble's existing text; the text is only emptied after the waits
                // below.
                speechBubbles[speechIndex].text += sentence[i];
                yield return new WaitForSeconds(speed);
            }



            // Holds the finished line on screen while InGameMusic's audio source is still playing.
            while (InGameMusic.Instance.audioSource.isPlaying)
            {
                yield return null;
            }
            yield return new WaitForSeconds(2f);
            speechBubbles[speechIndex].text = string.Empty;
        }

        Debug.Log("Fnished Speech");
        if (Finished != null)
        {
            Finished();
        }

    }

    /// <summary>
    /// Returns true when index minus (b - a) exceeds max. For example, a=10, b=30, index=50 and
    /// max=25 give 50-20=30, which is over 25, so the result is true.
    /// </summary>
    bool NewLineCheck(int a, int b, int index, int max)
    {
        int temp = b - a;
        index -= temp;

        if (index > max)
        {
            return true;
        }

        return false;
    }
}
