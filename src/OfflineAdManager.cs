/*
 * Shows a local fallback ad for four seconds, then closes it and moves the game on. ShowAd turns
 * on the first ads entry and schedules CloseAd by name. CloseAd advances or reloads whichever
 * level, endless or survival manager it finds, then hides the ad and the close button.
 */
using UnityEngine;

public class OfflineAdManager : MonoBehaviour {

    public GameObject[] ads;
    public GameObject closeButton;

    public void CloseAd()
    {
        Debug.Log("MyTime");
        // A LevelManager that is neither complete nor game over leaves the scene as it is, and
        // only the ad is hidden.
        if (FindObjectOfType<LevelManager>())
        {
            if (FindObjectOfType<LevelManager>().levelComplete == true)
            {
                FindObjectOfType<LevelManager>().PlayNextLevel();
            }
            else if (FindObjectOfType<LevelManager>().isGameOver == true)
            {
                FindObjectOfType<LevelManager>().ReloadScene();
            }
        }
        else if (FindObjectOfType<EndlessManager>())
        {
            FindObjectOfType<EndlessManager>().ReloadScene();

        }
        else if (FindObjectOfType<SurvivalManager>())
        {
            FindObjectOfType<SurvivalManager>().ReloadScene();

        }
        Deactivate();
    }

    public void ShowAd()
    {
        ads[0].SetActive(true);
        Invoke("CloseAd", 4f);
    }

    void ShowCloseButton()
    {
        closeButton.SetActive(true);
    }

    void DeactivationWait()
    {
        Invoke("Deactivate", 2f);
    }

    void Deactivate()
    {
        ads[0].SetActive(false);
        closeButton.SetActive(false);
    }
}
