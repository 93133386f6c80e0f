/*
 * Recycles a tile once it is more than 15 units left of the main camera. It hides every active
 * hazard under its third child, re-enables its collider and resets it to 1 × 1, then deactivates
 * itself. TileGenerator's spawn loops pick only inactive pool tiles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TileManager : MonoBehaviour {

    public BoxCollider2D boxCollider;

    void Update () {
        Vector3 posi = transform.position;

        if (posi.x < Camera.main.transform.position.x - 15f) {
            for(int i = 0; i < transform.GetChild(2).transform.childCount; i++) {
                if(transform.GetChild(2).transform.GetChild(i).gameObject.activeInHierarchy) transform.GetChild(2).transform.GetChild(i).gameObject.SetActive(false);
            }

            // Re-enabling and resizing undoes any widening or disabling done to the collider while
            // the tile was part of a block.
            boxCollider.enabled = true;
            if(boxCollider.size.x != 1f) {
                boxCollider.size = new Vector2(1f, 1f);
            }
           
            gameObject.SetActive(false);
        }
    }
}
