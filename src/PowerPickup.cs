/*
 * A pickup that picks one of four powers at random when it starts, shows that power's sprite, and
 * on player contact adds the matching component to the player and destroys itself. The added
 * component's own Start then begins its timed effect.
 */
using UnityEngine;

public class PowerPickup : MonoBehaviour
{
    [SerializeField]
    public enum Power { RapidProjectile, Invincibility, SlowMotion, GravityBind}

    public Sprite[] powersUps;

    private Power power;

    // Use this for initialization
    void Start()
    {
        // Integer Random.Range excludes 4, giving 0 to 3, so powersUps needs a sprite for each
        // enum value in enum order.
        int index = Random.Range(0, 4);
        power = (Power)index;
        GetComponent<SpriteRenderer>().sprite = powersUps[index];
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            switch (power)
            {
                case Power.RapidProjectile:
                    AddPickup<RapidProjectiles>(other.gameObject);
                    break;
                case Power.Invincibility:
                    AddPickup<Invincibility>(other.gameObject);
                    break;
                case Power.SlowMotion:
                    AddPickup<SlowMotion>(other.gameObject);
                    break;
                case Power.GravityBind:
                    AddPickup<GravityBind>(other.gameObject);
                    break;
            }
            Destroy(gameObject);
        }
    }

    public void AddPickup<T>(GameObject gameObj) where T : MonoBehaviour
    {
        // If the player already has that component, the pickup is used up with no effect.
        if (gameObj.GetComponent<T>() == null)
        {
            gameObj.AddComponent<T>();
        }
    }
}
