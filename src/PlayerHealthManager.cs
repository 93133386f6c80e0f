/*
 * Holds the player's health, shows it on the HealthBar slider and runs death. DamageTaken
 * subtracts damage unless isInvicible is set; the first time health reaches zero it stops the
 * player, disables the collider, spawns a death particle and reports to SurvivalManager,
 * EndlessManager or LevelManager, whichever is found first in that order. StartInvincible and
 * StopInvincible are a pair that turn the player into a kinematic trigger with no gravity and then
 * restore it.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealthManager : MonoBehaviour 
{
    public GameObject deathParticle;

    public int maxHealth;
    /// <summary>
    /// Static, so one value is shared by every instance and read without a reference.
    /// </summary>
    public static int health;
    private bool isDead;

    public bool fullHealth;

    public UnityEngine.UI.Slider healthSilder;

    public bool isInvicible;

    public BoxCollider2D headStomper;

    private LevelManager levelManager;
    
	void Start () 
    {
        health = maxHealth;
        fullHealth = true;

        levelManager = FindObjectOfType<LevelManager>();
        healthSilder = GameObject.Find("HealthBar").GetComponent<UnityEngine.UI.Slider>();

        UpdateHealthStatus();
	}
	
	void Update () 
    {
	}

    public void DamageTaken(int damage)
    {
        if(isInvicible == false)
        {
            health -= damage;
            fullHealth = false;

            // isDead makes the death steps run once, e.g. health 2 taking 3 damage gives -1, which
            // is clamped to 0 and triggers death.
            if (health <= 0 && isDead == false)
            {
                isDead = true;
                health = 0; //failsafe to make sure health never falls below 0
                GetComponent<PlayerController>().StopMovement();
                GetComponent<BoxCollider2D>().enabled = false;
                Instantiate(deathParticle, transform.position, transform.rotation);

                if (FindObjectOfType<SurvivalManager>() != null)
                    FindObjectOfType<SurvivalManager>().PlayerDeath();
                else if (FindObjectOfType<EndlessManager>() != null)
                    FindObjectOfType<EndlessManager>().PlayerDeath();
                else
                    levelManager.PlayerDeath();
            }
            else
            {
                // The slider is refreshed on this branch only, not on the death path.
                UpdateHealthStatus();
            }
        } 
    }

    public void ResetHealth()
    {
        health = maxHealth;
        fullHealth = true;
        isDead = false;
        UpdateHealthStatus();
    }

    public void AddHealth(int healthValue)
    {
        health += healthValue;
        // Health is capped at maxHealth, e.g. 8 plus 5 with a maximum of 10 gives 10; fullHealth
        // is set only on reaching the cap.
        if(health >= maxHealth)
        {
            health = maxHealth;
            fullHealth = true;
        }
        UpdateHealthStatus();
    }

    private void UpdateHealthStatus()
    {
        healthSilder.maxValue = maxHealth;
        healthSilder.value = health;
    }

    private IEnumerator HitInvincibility()
    {
        float timer = 0.3f;
        isInvicible = true;

        // As a kinematic body with a trigger collider the player stops colliding and hangs in
        // place for the 0.3 seconds; gravity is then set to 5, not to a stored value.
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<BoxCollider2D>().isTrigger = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().gravityScale = 0;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        isInvicible = false;
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<BoxCollider2D>().isTrigger = false;
        GetComponent<Rigidbody2D>().gravityScale = 5;
    }

    public void StartInvincible()
    {
        isInvicible = true;
        // canJump false stops touch jumps in PlayerController; the Jump button is not gated by it.
        GetComponent<PlayerController>().canJump = false;
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<BoxCollider2D>().isTrigger = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    public void StopInvincible()
    {
        isInvicible = false;
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<BoxCollider2D>().isTrigger = false;
        GetComponent<Rigidbody2D>().gravityScale = 5;
        GetComponent<PlayerController>().canJump = true;
    }
}
