/*
 * Marks the level's end zone. When the player enters, input is blocked and a player who is not
 * skateboarding is stopped. The object named LevelInGameScene then receives Proceed, or
 * EndCutScene if cutSceneEnding is set.
 */
using UnityEngine;

public class LevelFinish : MonoBehaviour
{
    public bool cutSceneEnding;
    public GameObject joystickBlocker;
    private bool playerInZone;

    void Start ()
    {
        joystickBlocker = GameObject.Find("JoystickInputBlocker");
        joystickBlocker.SetActive(false);
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.tag == "Player")
        {
            joystickBlocker.SetActive(true);
            // A skateboarding player keeps moving into the ending.
            if (!other.GetComponent<PlayerController>().isSkateBoarding)
                other.GetComponent<PlayerController>().StopMovement();
            if (other.tag == "Player" && !cutSceneEnding)
            {
                GameObject.Find("LevelInGameScene").SendMessage("Proceed");
            }
            else if(other.tag == "Player" && cutSceneEnding)
                GameObject.Find("LevelInGameScene").SendMessage("EndCutScene");
        }
    }
}
