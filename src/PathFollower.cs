/*
 * Moves its object in world space toward the first waypoint in the list at moveSpeed units per
 * second, never past it. Once it is within 0.01 units, the list acts as a queue: the reached point
 * is dropped from the front and, when loop is set, appended at the back. Without loop the object
 * stops at the last waypoint.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathFollower : MonoBehaviour
{
    public float moveSpeed = 1f;
    public List<Transform> waypoints;
    private Transform currentWaypoint;
    public bool loop;

    // Start is called before the first frame update
    void Start()
    {
        currentWaypoint = waypoints[0];
    }

    // Update is called once per frame
    void Update()
    {
        if(Vector3.Distance(transform.position, currentWaypoint.position) <= 0.01f)
        {
            // Appending before RemoveAt keeps the reached point in the cycle, so a looping path
            // repeats in order.
            if(loop)
            waypoints.Add(currentWaypoint);
            if(waypoints.Count > 1)
            waypoints.RemoveAt(0);
            currentWaypoint = waypoints[0];
        }
        Move();
    }

    void Move()
    {
        transform.position = Vector3.MoveTowards(transform.position, currentWaypoint.position, moveSpeed * Time.deltaTime);
    }
}
