using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One track button of the music player: title and length texts, padlock and button.
/// </summary>
public class MusicTrackButton : MonoBehaviour
{
    public Text titleText;
    public Text trackLengthText;
    public GameObject padlock;
    public Button button;

    public string title
    {
        get { return titleText.text; }
        set { titleText.text = value; }
    }

    public string trackLength
    {
        get { return trackLengthText.text; }
        set { trackLengthText.text = value; }
    }
}
