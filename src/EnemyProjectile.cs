using UnityEngine;

/// <summary>
/// Boss attack: while enabled, throws its projectile prefab at the player every fireRate seconds.
/// The copy's SetInfo gets the direction to the player.
/// </summary>
public class EnemyProjectile : MonoBehaviour
{
    public GameObject projectile;
    public Transform throwPoint;
    public float fireRate = 2f;

    private float fireCounter;
    private PlayerController player;

    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        fireCounter = fireRate;
    }

    void Update()
    {
        fireCounter -= Time.deltaTime;
        if (fireCounter <= 0)
        {
            fireCounter = fireRate;
            GameObject thrown = Instantiate(projectile, throwPoint.position, throwPoint.rotation);
            thrown.SendMessage("SetInfo", player.transform.position.x - transform.position.x);
        }
    }
}
