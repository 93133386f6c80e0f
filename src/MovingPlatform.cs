/*
 * Moves the platform toward the current waypoint at moveSpeed per second, then targets the next,
 * wrapping from the last to the first.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public GameObject platform;
    public float moveSpeed;
    public Transform currentPoint;
    public Transform[] wayPoints;
    public int wayPointSelected;

    void Start ()
    {
        currentPoint = wayPoints[wayPointSelected];
    }

    void Update ()
    {
        platform.transform.position = Vector3.MoveTowards(platform.transform.position, currentPoint.position, Time.deltaTime * moveSpeed);
        // Exact equality holds because MoveTowards lands on the target once the remaining distance
        // is within one step.
        if (platform.transform.position == currentPoint.position)
        {
            if (wayPointSelected == wayPoints.Length - 1)
                wayPointSelected = 0;
            else
                wayPointSelected++;
            currentPoint = wayPoints[wayPointSelected];
        }
    }
}
