/*
 * Records whether a Wall-tagged collider is touching and which side it is on by comparing x
 * positions; a wall at exactly the same x leaves the side unchanged.
 */
using UnityEngine;

public class WallChecker : MonoBehaviour
{
    public bool wallRightSide;
    public bool touchingWall;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.tag == "Wall")
        {
            touchingWall = true;

            if(other.transform.position.x < transform.position.x)
            {
                wallRightSide = false;
            }
            else if(other.transform.position.x > transform.position.x)
            {
                wallRightSide = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.transform.tag == "Wall")
        {
            touchingWall = false;
        }
    }
}
