/*
 * Gives an enemy a single hit point and handles its death. A lethal hit raises EnemyDeath and
 * unsubscribes from the SurvivalManager, both only when one exists. It then spawns the death
 * effect and any drop, and either deactivates a bird or destroys the enemy. Touching the player
 * deals it 50 damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using System;


public class EnemyHealthManager : MonoBehaviour {

    public GameObject dropable;

    public int enemyHealth;
    public GameObject deathEffect;

    public int pointsOnDeath;

    public event Action EnemyDeath;

    public bool hasToy;
    public bool isBird;

    public EnemyMovement movement;
    public SurvivalManager survivalManager;

    Animator anim;

    bool isHurt;

    void Start () {
        // Start forces health to 1, so any positive damage kills on the first hit.
        enemyHealth = 1;
        survivalManager = FindObjectOfType<SurvivalManager>();
        movement = GetComponent<EnemyMovement>();
        anim = GetComponent<Animator>();
        anim.enabled = true;

        if (survivalManager != null) {

            // The matching EnemyDeathUnSubscribe call happens in DamageTaken when the enemy dies.
            survivalManager.EnemyDeathSubscribe(this);
        }

        // When the flag under LevelManager.level + "Ticket" is already true, the drop is cleared
        // unless hasToy is set.
        if (PlayerPrefsBool.GetBool(LevelManager.level + "Ticket") && !hasToy) dropable = null; // if ticket has been won remove dropable object
    }

    void Update () {

    }

    public void DamageTaken (int damage) {
        if (!isHurt) {
            enemyHealth -= damage;
            isHurt = true;

            if (enemyHealth <= 0) { // death


                if (survivalManager != null) {
                    // EnemyDeath is raised only in survival mode, and before the unsubscribe call.
                    if (EnemyDeath != null)
                        EnemyDeath();
                    survivalManager.EnemyDeathUnSubscribe(this);
                }


                Instantiate(deathEffect, transform.position, transform.rotation);

                if(dropable != null) Instantiate(dropable, new Vector2(transform.position.x, transform.position.y), transform.rotation);
                if (isBird) {

                    // isHurt is cleared before deactivation, so the bird can take damage again if
                    // it is re-enabled.
                    isHurt = false;
                    gameObject.SetActive(false);

                } else {
                    Destroy(gameObject);
                }

            }
        }
    }

    IEnumerator HurtCo () {
        movement.freezeMovement = true;
        yield return new WaitForSeconds(.3f);
        movement.freezeMovement = false;
        anim.SetTrigger("Walk");
        isHurt = false;
    }

    private void OnTriggerEnter2D (Collider2D other) {
        if (other.tag == "Player") {
            other.GetComponent<PlayerHealthManager>().DamageTaken(50);
        }
    }
}
