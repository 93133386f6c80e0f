/*
 * Tracks the boss's hit points and its short hurt state. DamageTaken takes damage only outside a
 * hurt window: it freezes BossMovement, raises Damaged and starts HurtCo. After 0.3 seconds HurtCo
 * either unfreezes a living boss and raises Reactivate, or leaves a dead one frozen. On death the
 * LevelInGameScene object is sent BossDefeat, and movement and any projectile component are
 * disabled. Touching the player deals it 50 damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using System;



public class BossHealthManager : MonoBehaviour {

    Animator anim;
    EnemyProjectile projectile;
    BossMovement movement;

    public int enemyHealth;

    public GameObject deathEffect;

    public event Action Reactivate;
    public event Action Damaged;

    public bool isHurt;

	void Start () {
        anim = GetComponent<Animator>();
        projectile = GetComponent<EnemyProjectile>();
        movement = GetComponent<BossMovement>();
        // Start overwrites any Inspector value with 6, so with damage 2 the boss dies on the third
        // accepted hit (6 → 4 → 2 → 0).
        enemyHealth = 6;
    }

    public void DamageTaken (int damage) {
        // Hits are ignored while isHurt is true. Only HurtCo clears it, and only for a living
        // boss, so a dead boss stays unhittable.
        if (!isHurt) {
            movement.freezeMovement = true;
            anim.SetTrigger("Hurt");
            enemyHealth -= damage;
            isHurt = true;
            
            if (enemyHealth <= 0) { // death

                // kills the boss
                GameObject.Find("LevelInGameScene").SendMessage("BossDefeat");
                movement.enabled = false;

                if(projectile != null) projectile.enabled = false;
            }
            if (Damaged != null)
                Damaged();

            StartCoroutine("HurtCo");
        }
    }

    IEnumerator HurtCo () {
        
        yield return new WaitForSeconds(.3f);
        if (enemyHealth > 0) {
            
            anim.SetTrigger("Walk");
            movement.freezeMovement = false;
            isHurt = false;
            
            if (Reactivate != null) { // re enable the three enemies on the boss
                Reactivate();
            }
        } else {
            // A dead boss gets the Hurt trigger again and keeps freezeMovement and isHurt set.
            anim.SetTrigger("Hurt");
        }
    }

    public void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            other.GetComponent<PlayerHealthManager>().DamageTaken(50);
        }
    }
}
