/*
 * A timed power-up added to the player that calls FireProjectile every half second for ten seconds
 * with survivalBoostProjectile set, so shots ignore ammo and cooldown. Update counts down the
 * timer and, when it ends, clears the flag and removes the component, which also stops its
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RapidProjectiles : MonoBehaviour {
    private PlayerController player;
    private float timeLimit;

    private bool boostActive;
    private bool activateTimer;
    // Use this for initialization
    void Start () {
        player = GetComponent<PlayerController>();
        ActivateProjectileBoost();
    }
	
	// Update is called once per frame
	void Update () {
        if(activateTimer)
        {
            if (timeLimit > 0)
            {
                timeLimit -= Time.deltaTime;
            }
            else
            {
                player.survivalBoostProjectile = false;
                Destroy(this);
            }
        }
    }

    public void ActivateProjectileBoost()
    {
        if(!boostActive)
        {
            StartCoroutine("ActivateBoostCo");
            boostActive = true;
        }
        else
        {
            StopCoroutine("ActivateBoostCo");
            StartCoroutine("ActivateBoostCo");
        }
        // Every call resets the timer, so a restart gives a full ten seconds, about twenty shots.
        timeLimit = 10f;
        activateTimer = true;
    }

    private IEnumerator ActivateBoostCo()
    {
        player.survivalBoostProjectile = true;
        while(true)
        {
            player.FireProjectile();
            yield return new WaitForSeconds(0.5f);
        }
    }
}
