/*
 * A timed power-up added to the player that sets PlayerHealthManager.isInvicible for ten seconds,
 * so DamageTaken ignores every hit, then clears it and removes itself. Unlike StartInvincible it
 * leaves physics and jumping alone. A second ActivateProjectileBoost call restarts the coroutine,
 * resetting the timer to ten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Invincibility : MonoBehaviour
{
    private PlayerHealthManager playerHealth;
    private float timeLimit;

    private bool boostActive;
    private bool activateTimer;
    // Use this for initialization
    void Start()
    {
        playerHealth = GetComponent<PlayerHealthManager>();
        ActivateProjectileBoost();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateProjectileBoost()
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
        playerHealth.isInvicible = true;

        timeLimit = 10f;
        while (timeLimit > 0)
        {
            timeLimit -= Time.deltaTime;
            yield return null;
        }
        playerHealth.isInvicible = false;

        Destroy(this);
    }
}
