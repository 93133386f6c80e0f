using UnityEngine;

public class SpeedBoostPickup : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other) {
        if(other.tag =="Player")
        {
            Debug.Log("Player");
            // Adding the component starts the boost, because SpeedBoost activates itself in Start;
            // a boost already running starts over. The pickup is used up either way.
            if( other.gameObject.GetComponent<SpeedBoost>() == null)
            {
                other.gameObject.AddComponent<SpeedBoost>();
            }
            else
            {
                other.gameObject.GetComponent<SpeedBoost>().ActivateSpeedBoost();
            }
            Destroy(gameObject);
        }
    }
}
