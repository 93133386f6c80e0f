using UnityEngine;

/// <summary>
/// Child trigger of the player that damages enemies and bosses landed on from above and bounces the
/// player off them.
/// </summary>
public class HeadStomp : MonoBehaviour
{
    private Rigidbody2D playerRigidbody;
    private int headStompDamage = 1;
    public float bounceOnEnemy;
    private PlayerController playerController;
    /// <summary>
    /// Horizontal bounce speed off a boss; it becomes 8 when the boss has 1 health left and stays 8
    /// after that.
    /// </summary>
    private int bounceModifier = 6;
    private float timer = 0.5f;
    private bool applyBounce;

    // Start is called before the first frame update
    void Start()
    {
        playerRigidbody = transform.parent.GetComponent<Rigidbody2D>();
        playerController = transform.parent.GetComponent<PlayerController>();
    }

    void FixedUpdate() {
        // After a boss stomp, player control stays off for 0.5 seconds; then it is turned back on
        // and the timer is reset.
        if(applyBounce) {
            timer -= Time.deltaTime;
            if(timer < 0) {
                applyBounce = false;
                playerController.enabled = true;
                timer = 0.5f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //We add a check so that the head stomp only works as long
    //as the player's y position is greater than the enemy's y position
    //  this prevents the headstomp from activating when the player
    //      hits the enemy from the side and is in a position with lower height

    void OnTriggerEnter2D (Collider2D other) {
        // No stomp while the player's body is kinematic.
        if(other.tag == "Enemy" && !playerRigidbody.isKinematic) {
            if(transform.position.y > other.transform.position.y) {
                Debug.Log(other.gameObject.name);
                other.GetComponent<EnemyHealthManager>().DamageTaken(headStompDamage);
                // The bounce off an ordinary enemy always goes right at speed 3, whichever side
                // the player comes from.
                playerRigidbody.velocity = new Vector2(3, bounceOnEnemy);
            }

        }

        if(other.tag == "Boss" && !playerRigidbody.isKinematic) {
            if(transform.position.y > other.transform.position.y)
            {
                if(other.GetComponent<BossHealthManager>().enemyHealth == 1)
                {
                    bounceModifier = 8;
                }


                other.GetComponent<BossHealthManager>().DamageTaken(headStompDamage);
                applyBounce = true;
                playerController.enabled = false;
                int direction = 0;
                // An exactly equal x picks a random side; integer Random.Range(0, 2) returns only
                // 0 or 1.
                if(other.transform.position.x == playerController.transform.position.x)
                {
                    int chooseDirection = Random.Range(0, 2);
                    if(chooseDirection == 0)
                    {
                        direction = bounceModifier;
                    }
                    else if (chooseDirection == 1)
                    {
                        direction = -bounceModifier;
                    }


                }
                else if( other.transform.position.x < playerController.transform.position.x)
                {
                    // A boss on the left pushes the player right, e.g. +6, or +8 on the final hit.
                    direction = bounceModifier;
                }
                else if( other.transform.position.x > playerController.transform.position.x)
                {
                    direction = -bounceModifier;
                }


                // Vertical speed is bounceOnEnemy for both enemies and bosses.
                playerRigidbody.velocity = new Vector2(direction, bounceOnEnemy);
            }
        }
    }
}
