/*
 * A timed power-up added to the player that sets PlayerController.moveSpeed to 1 for three
 * seconds, then sets it to 3 and removes itself. Because Move applies moveSpeed twice, full input
 * drops from 9 to 1 while it runs. Calling ActivateSpeedBoost again restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowMotion : MonoBehaviour {

    private PlayerController player;
    private float timeLimit;

    private float originalSpeed;

    private bool boostActive;
	// Use this for initialization
	void Start () {
        player = GetComponent<PlayerController>();
        originalSpeed = 3;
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
       player.moveSpeed = 1f;

        timeLimit = 3f;
        while (timeLimit > 0)
        {
            timeLimit -= Time.deltaTime;
            yield return null;
        }
        player.moveSpeed = originalSpeed;

        Destroy(this);
    }
}
