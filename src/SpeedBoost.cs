/*
 * Added to the player at runtime: Start immediately begins a 1.5-second boost that sets moveSpeed
 * to 4, then sets it to 2 and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedBoost : MonoBehaviour
{
    private PlayerController player;
    private float timeLimit;
    private float originalSpeed;
    private bool boostActive;

    void Start()
    {
        player = GetComponent<PlayerController>();
        originalSpeed = 2f;

        ActivateSpeedBoost();
    }
    public void ActivateSpeedBoost() {
        if(!boostActive){

            // The string form is needed so StopCoroutine can later stop it by the same name.
            StartCoroutine("ActivateBoostCo");
            boostActive = true;
        }
        else {
            // if a speedboost is already active stop it
            //then restart it
            StopCoroutine("ActivateBoostCo");
            StartCoroutine("ActivateBoostCo");
        }
    }

    IEnumerator ActivateBoostCo() {
        player.moveSpeed = 4f;
        // Set inside the coroutine, so a restarted boost gets the full 1.5 seconds again.
        timeLimit = 1.5f;

        while(timeLimit >0) {
            timeLimit -= Time.deltaTime;
            yield return null;
        }
        player.moveSpeed = originalSpeed;
        Destroy(this);
    }
}
