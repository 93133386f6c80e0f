/*
 * A timed power-up added to the player: for four seconds it sets PlayerController.gravityBind,
 * which makes Jump return at once, then removes itself. Calling ActivateSpeedBoost again stops and
 * restarts the coroutine by name, so the four seconds begin anew.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GravityBind : MonoBehaviour {

    private PlayerController player;
    private float timeLimit;

    private bool boostActive;
    // Use this for initialization
    void Start()
    {
        player = GetComponent<PlayerController>();
        ActivateSpeedBoost();
    }

    public void ActivateSpeedBoost()
    {
        if (!boostActive)
        {
            StartCoroutine("ActivateBoostCo");
            boostActive = true;
        }
        else
        {
            StopCoroutine("ActivateBoostCo");
            StartCoroutine("ActivateBoostCo");
        }
    }

    private IEnumerator ActivateBoostCo()
    {
        player.gravityBind = true;

        timeLimit = 4f;
        while (timeLimit > 0)
        {
            timeLimit -= Time.deltaTime;
            yield return null;
        }
        player.gravityBind = false;

        Destroy(this);
    }
}
