using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a pool of ten birds and activates a free one each time the timer runs out.
/// </summary>
public class BirdSpawner : MonoBehaviour
{
    #region Attributes
    public float spawnTimer;

    private float timerCountDown;

    public GameObject bird;

    private List<GameObject> birdPool = new List<GameObject>();


    //when scene starts do this.
    void Awake()
    {
        PoolSetUp();
    }
    #endregion

    // when scene starts START do this
    void Start()
    {
        //reset timer count to what it was before
        timerCountDown = spawnTimer;
    }

    void PoolSetUp()
    {
        // instantiate prefabs
        GameObject preFab;

        for (int j = 0; j < 1; j++)
        {
            for (int i = 0; i < 10; i++)
            {
                preFab = Instantiate(bird) as GameObject;

                // Names get the index added but still contain the prefab name, which the spawn
                // check relies on.
                preFab.name += i;

                //set inactive
                preFab.SetActive(false);

                //add to list
                birdPool.Add(preFab);
            }
        }
    }

    void Update()
    {
        //updates spawn timer
        timerCountDown = timerCountDown - Time.deltaTime;

        if (timerCountDown < 0)
        {
            foreach (GameObject go in birdPool)
            {
                if (go.name.Contains(bird.name) && !go.activeInHierarchy)
                {
                    // Spawns 15 units to the right of the camera at a random height within the
                    // view.
                    go.transform.position = new Vector2(Camera.main.transform.position.x + 15, UnityEngine.Random.Range(-(Camera.main.orthographicSize), Camera.main.orthographicSize));
                    //make active
                    go.SetActive(true);
                    // reset health
                    go.GetComponent<EnemyHealthManager>().enemyHealth = 1;
                    // The timer only resets when a bird spawns, so with the pool used up it checks
                    // again every frame.
                    timerCountDown = spawnTimer;
                    break;
                }
            }
        }
    }
}
