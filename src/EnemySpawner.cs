using System.Collections;
using UnityEngine;

/// <summary>
/// Survival spawner: spawns its enemy one at a time while the wave is under its limit and fewer
/// than maxEnemiesAtOnce are alive. Starts the first wave itself.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public GameObject enemy;
    public float spawnDelay = 1f;

    private SurvivalManager survivalManager;

    void Start()
    {
        survivalManager = FindObjectOfType<SurvivalManager>();
        Spawn();
    }

    public void Spawn()
    {
        StopCoroutine("SpawnCo");
        StartCoroutine("SpawnCo");
    }

    IEnumerator SpawnCo()
    {
        while (survivalManager.enemiesSpawned < survivalManager.waveDefeatLimit)
        {
            if (survivalManager.enemiesAlive < survivalManager.maxEnemiesAtOnce)
            {
                Instantiate(enemy, transform.position, transform.rotation);
                survivalManager.EnemySpawned();
            }
            yield return new WaitForSeconds(spawnDelay);
        }
    }
}
