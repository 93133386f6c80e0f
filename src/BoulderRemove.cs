/*
 * Deactivates the object when lifeTime runs out and resets it to 7 for the next reuse.
 */
using UnityEngine;

public class BoulderRemove : MonoBehaviour {

    public float lifeTime;
	
	void Update ()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            lifeTime = 7;
            gameObject.SetActive(false);
        }
    }
}
