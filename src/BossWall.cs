/*
 * Removes itself once no BossHealthManager is found in the scene.
 */
using UnityEngine;

public class BossWall : MonoBehaviour {

    void Start () {
		
	}

	void Update () {
        if(FindObjectOfType<BossHealthManager>())
            return;
        Destroy(gameObject);
	}
}
