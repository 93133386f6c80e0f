/*
 * A child trigger that arms the parent BoomBoxBomb and plays the parent's Animation when the
 * player touches it, then disables its own collider so it fires only once.
 */
using UnityEngine;

public class BoomBoxPickUp : MonoBehaviour
{
    public GameObject boomBox;

    private BoomBoxBomb info;

    // Use this for initialization
    void Start()
    {
        info = transform.parent.GetComponent<BoomBoxBomb>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            info.activated = true;
            transform.parent.GetComponent<Animation>().Play();
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
