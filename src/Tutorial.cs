using UnityEngine;

/// <summary>
/// Shows its panel and saves "&lt;object name&gt;Completed", e.g. MusicPlayerTutorialCompleted.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public GameObject panel;

    public void StartTutorial()
    {
        panel.SetActive(true);
        PlayerPrefsBool.SetBool(gameObject.name + "Completed", true);
    }
}
