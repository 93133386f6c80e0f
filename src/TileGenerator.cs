/*
 * Builds an endless floor from pooled tile objects. Awake makes 30 inactive copies of each tile
 * prefab, pools the first two kinds and lays a start floor of 8 tiles. Update counts each 1.6-unit
 * step the player takes, first through the current block's tiles and then through 3 or 4 blank
 * steps. SetTileMinimum then picks a pool and a length of 3, 5, 7 or 9, and SpawnTileBlock places
 * that block ahead. Each block gets one wide collider, and some get hazards from the SetHazards
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TileGenerator : MonoBehaviour {

    List<GameObject> tilesToSpawn = new List<GameObject>();

    public float spawnHeight = -7.3f;

    public GameObject[] tiles;
    public GameObject[] hazards;

    public int poolLimit;
    GameObject[] spawnPoints;

    List<GameObject> tileOnePool = new List<GameObject>();
    List<GameObject> tileTwoPool = new List<GameObject>();
    List<GameObject> tileBlock = new List<GameObject>();

    int[] tileMinimum = { 3, 5, 7,9 };

    int hazardLimit;
    int blockCreation;

    public GameObject turf;

    GameObject player;
    int tileSpawnIndex;
    float oldx;
    int howmanymissed;
    int tileSpawnAmount;
    int tileInRow;
    int blankMaximum;

    bool coroutineRunning;
    bool firstSpawn;

    void Awake () {
        PoolSetUp();
        Regenerate();
    }

    void Start () {

        player = GameObject.Find("Player");
        SetBlankMaximum();
        SetTileMinimum();
    }

    void Update () {
        Vector3 playerPos = player.transform.position;

        // Worked example: with tileSpawnAmount 5 and blankMaximum 3, the player takes eight steps
        // (five tile steps, then three blank ones) before the next block spawns. oldx is then set
        // to the actual x, so a long frame still counts one step.
        if (playerPos.x >= oldx + 1.6f) {
            if (tileInRow < tileSpawnAmount) {
                tileInRow++;
            } else {
                howmanymissed++;
                if (howmanymissed >= blankMaximum) {
                    tileInRow = 0;
                    howmanymissed = 0;
                    SetBlankMaximum();
                    // SetTileMinimum runs before oldx is updated below, so SpawnTileBlock places
                    // the block 11.6 beyond the previous step's x.
                    SetTileMinimum();
                }
            }

            oldx = player.transform.position.x;
        }
    }

    public void Regenerate () {  // spawns tile 1 on timer or level begin
        RegenerationSpawnTile(tiles[0]);
    }

    void PoolSetUp () {
        for (int i = 0; i < tiles.Length; i++) {
            // Thirty copies cap how many tiles of one kind can be active at once. The suffix j
            // gives each copy of a prefab its own name.
            for (int j = 0; j < 30; j++) {
                GameObject obj = Instantiate(tiles[i]);
                obj.name += j;
                obj.SetActive(false);
                if (i == 0) {
                    tileOnePool.Add(obj);
                } else if (i == 1) {
                    tileTwoPool.Add(obj);
                }
            }
        }
    }

    void RegenerationSpawnTile (GameObject tile) {
        // Worked example: tiles go at x = -1, 0.6, 2.2 … 10.2. The next x, 11.8, is not below
        // 11.2, so the start floor holds 8 tiles.
        float currentX = -1f;

        foreach (GameObject obj in tileOnePool) {
            if (currentX < 11.2f) {
                if (!obj.activeInHierarchy) {
                    obj.transform.position = new Vector2(currentX, spawnHeight);
                    obj.SetActive(true);
                    tileBlock.Add(obj);
                    currentX += 1.6f;
                }
            } else {
                break;
            }
        }
        SetColliderBlockSize();
        // firstSpawn makes the first SetTileMinimum call, from Start, use tile one pool.
        firstSpawn = true;
    }

    void SpawnTileBlock () {
        // tileBlock is cleared here, so it only ever holds the newest block, which SetHazards and
        // SetColliderBlockSize work on.
        tileBlock.Clear();
        float currentX = oldx + 11.6f;
        int tileNumSpawn = 0;
        if (tileSpawnIndex == 0) {
            // tilesToSpawn is assigned the pool list itself, not a copy.
            tilesToSpawn = tileOnePool;
        } else if (tileSpawnIndex == 1) {
            tilesToSpawn = tileTwoPool;
        }
        foreach (GameObject obj in tilesToSpawn) {
            // When fewer inactive tiles remain than tileSpawnAmount, the block comes out shorter,
            // for example 4 or 6 tiles.
            if (tileNumSpawn < tileSpawnAmount) {
                if (!obj.activeInHierarchy) {
                    obj.transform.position = new Vector2(currentX, spawnHeight);
                    obj.SetActive(true);
                    tileBlock.Add(obj);
                    currentX += 1.6f;
                    tileNumSpawn++;
                }
            } else {
                break;
            }
        }
        // blockCreation counts blocks since the last hazard set. The roll needs it above a fresh
        // draw of 4 to 8, so a count of 5 passes only on a draw of 4. A block of 3 never gets
        // hazards.
        if (blockCreation > Random.Range(4,9) && !coroutineRunning && tileBlock.Count > 3) {

            // Counts other than 5, 7 or 9 keep the previous hazardLimit, which is 0 until some
            // block has set it.
            switch (tileBlock.Count) {
                case 5: // 5 blocks only one hazard
                    hazardLimit = 1;
                    break;
                case 7: // seven blocks one or two hazards
                case 9:// 9 blocks
                    hazardLimit = 2;
                    break;
            }

            StartCoroutine("SetHazards");

        }

        SetColliderBlockSize();
    }

    /// <summary>
    /// Widens the middle tile's collider to span the whole block and turns off the rest. Width is
    /// Count + 0.6 × Count, which is Count × 1.6. For example, 5 tiles give 5 + 3.0 = 8.0. In an
    /// even block (the start floor of 8) the collider moves half a tile left, to the block's middle.
    /// tileBlock must hold at least one tile.
    /// </summary>
    void SetColliderBlockSize () {

        int centerIndex = tileBlock.Count / 2;
        float leftover = 0;
        int blockSize = tileBlock.Count;

        // Any count not listed here keeps leftover at 0, so the collider is only Count wide.
        switch (blockSize) {
            case 3:// 3 blocks
                leftover = 1.8f;
                break;
            case 5: // 5 blocks
                leftover = 3.0f;
                break;
            case 7: // 7 blocks
                leftover = 4.2f;
                break;
            case 8: // the start floor
                leftover = 4.8f;
                break;
            case 9: // 9 blocks
                leftover = 5.4f;
                break;


        }
        tileBlock[centerIndex].GetComponent<BoxCollider2D>().size = new Vector2(tileBlock.Count + leftover, 1.6f); // 1.6f setter
        tileBlock[centerIndex].GetComponent<BoxCollider2D>().offset = new Vector2(blockSize % 2 == 0 ? -0.8f : 0f, 0f);

        for (int i = 0; i < tileBlock.Count; i++) {
            if (centerIndex != i) {
                tileBlock[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    void SetBlankMaximum () {
        // Integer Random.Range excludes its maximum, so this gives 3 or 4 blank steps.
        blankMaximum = Random.Range(3, 5);
    }

    void SetTileMinimum () {
        if(firstSpawn) {
            tileSpawnIndex = 0;
            firstSpawn = false;
        }else {
            // This gives 0 or 1, which selects tile one or tile two pool in SpawnTileBlock.
            tileSpawnIndex = Random.Range(0, 2);
        }
        
        tileSpawnAmount = tileMinimum[Random.Range(0, tileMinimum.Length)];
        SpawnTileBlock();
        // The increment comes after spawning, so the hazard roll inside SpawnTileBlock sees the
        // count from before this block.
        blockCreation++;
    }

    IEnumerator SetHazards () {
        coroutineRunning = true;
        // The first hazard can land on any tile of the block.
        int tileIndex = Random.Range(0, tileBlock.Count);
        int hazardsSet = 0;

        List<int> hazardList = new List<int>();

        // Later hazards redraw tileIndex from 3 to Count − 1, once per frame, until it is neither
        // taken nor next to a taken index. With a hazardLimit of 1 the inner loop never runs, so
        // the coroutine finishes without yielding.
        while (hazardsSet < hazardLimit) {
            if (hazardsSet != 0) {
                while (hazardList.Contains(tileIndex) || (hazardList.Contains(tileIndex+1) || hazardList.Contains(tileIndex-1))) {
                    if(hazardLimit == 1) {// if there is only one hazard 
                        tileIndex = 3;
                    } else if(hazardLimit == 2) {
                        if (hazardsSet < 1) {
                            tileIndex = Random.Range(3, 6);
                        } else if (tileIndex == 3 || tileIndex == 4) {
                            tileIndex = 8;
                        }
                    }
                    tileIndex = Random.Range(3, tileBlock.Count);

                    yield return null;
                }
            }
            int hazardIndex = Random.Range(0, 6);

            // A tile's third child holds its hazard objects, and one of that child's first six
            // children is switched on. TileManager switches them off when the tile is recycled.
            tileBlock[tileIndex].transform.GetChild(2).transform.GetChild(hazardIndex).gameObject.SetActive(true);

            hazardList.Add(tileIndex);

            hazardsSet++;

        }
        coroutineRunning = false;
        // Resetting blockCreation to 0 restarts the wait before the next hazard roll can pass.
        blockCreation = 0;
    }
}
