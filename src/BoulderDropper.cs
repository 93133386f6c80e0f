/*
 * Pre-creates thirty inactive boulders, then, after a first 2-second delay, reactivates one pooled
 * boulder every 0.8 seconds at a randomly chosen spawner.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoulderDropper : MonoBehaviour
{
    public GameObject boulder;
    public Transform[] boulderSpawners;
    private List<GameObject> boulderPool = new List<GameObject>();
    private float timer = 2;
	void Start ()
    {
        PoolSetUp();
	}

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            SpawnBoulder(boulder);
            timer = 0.8f;
        }
    }
    private void SpawnBoulder (GameObject tile)
    {
        // Takes the first inactive boulder; when all thirty are active the loop ends without
        // spawning anything this tick.
        foreach (var item in boulderPool)
        {
            if (!item.activeInHierarchy)
            {
                // The integer Random.Range excludes its upper bound, so with three spawners the
                // index is 0, 1 or 2.
                item.transform.position = boulderSpawners[Random.Range(0, boulderSpawners.Length)].position;
                item.SetActive(true);
                break;
            }
        }
    }
    private void PoolSetUp()
    {
        GameObject tempObj;
        for (int i = 0; i < 30; i++)
        {
            tempObj = Instantiate(boulder);
            tempObj.name += i;
            tempObj.SetActive(false);
            boulderPool.Add(tempObj);
        }
    }
}
