/*
 * Runs a 3-2-1-GO countdown once per level before skating, remembered in PlayerPrefs under the
 * level name plus "CountDownPlayed". Start freezes the player. On first play, the CountDown
 * coroutine shows the numbers one second apart in red, orange and yellow, then GO in green. It
 * then gives the player skating speed, saves the flag and destroys this object. If the flag is
 * already set, the player is released at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkatingCountdown : MonoBehaviour {

    public Text timerText;
    /// <summary>
    /// Shown as 3, then decremented twice to show 2 and 1.
    /// </summary>
    int timer = 3;

    PlayerController player;
    // Use this for initialization
    void Start () {
        player = FindObjectOfType<PlayerController>();
        player.StopMovement();
        if (!PlayerPrefsBool.GetBool(LevelManager.level + "CountDownPlayed"))
        {
            StartCoroutine("CountDown");
        }
        else
        {
            // Same end state the countdown reaches, applied immediately.
            player.moveSpeed = 3.5f;
            player.isSkateBoarding = true;
            Destroy(gameObject);

        }
    }

    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(1f);
        timerText.color = Color.red;
        timerText.text = timer.ToString();
        yield return new WaitForSeconds(1f);
        timerText.color = new Color32(255, 140, 0, 255);
        timer--;
        timerText.text = timer.ToString();
        yield return new WaitForSeconds(1f);
        timerText.color = Color.yellow;
        timer--;
        timerText.text = timer.ToString();
        yield return new WaitForSeconds(1f);
        timerText.color =Color.green;
        timerText.text = "GO!";
        yield return new WaitForSeconds(1f);
        timerText.text = string.Empty;
        player.moveSpeed = 3.5f;
        player.isSkateBoarding = true;
        PlayerPrefsBool.SetBool(LevelManager.level + "CountDownPlayed",true);
        Destroy(gameObject);
    }
}
