using UnityEngine;

public class EndlessCamera : MonoBehaviour
{
    public PlayerController player;
    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the player on x only; height and depth stay as placed.
        transform.position = new Vector3(player.transform.position.x, transform.position.y, transform.position.z);
    }
}
