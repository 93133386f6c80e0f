/*
 * Once activated, a bomb counts down three seconds, then deals 100 damage through
 * EnemyHealthManager to each enemy still in its trigger and destroys itself. The trigger callbacks
 * keep the list of enemies in range, and BoomBoxPickUp sets activated when the player touches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoomBoxBomb : MonoBehaviour {

    public bool activated;

    private List<GameObject> enemiesInRange = new List<GameObject>();

    private float explosionTime = 3f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(activated)
        {
            explosionTime -= Time.deltaTime;

            if(explosionTime < 0)
            {
                foreach(GameObject go in enemiesInRange)
                {
                    // Skips list entries for enemies that were destroyed while still in range.
                    if(go != null)
                    {
                        go.GetComponent<EnemyHealthManager>().DamageTaken(100);
                    }
                }
                Destroy(gameObject);

            }
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Enemy")
        {
            enemiesInRange.Add(other.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Enemy")
        {
            enemiesInRange.Remove(other.gameObject);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawSphere(transform.position, 3.5f);
    }
}
