using UnityEngine;

public class ObstacleSortingOrder : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Sets the sorting order to 2 at start, overriding whatever the renderer had.
        GetComponent<SpriteRenderer>().sortingOrder = 2;
    }
}
