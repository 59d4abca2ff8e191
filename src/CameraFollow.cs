/*
 * Smoothly follows the player in an orthographic 2D view, clamping x so the visible edges stay
 * within minX and maxX, while y follows freely.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform player;
    [SerializeField] private float followSpeed = 6f;
    [SerializeField] private Vector3 offset;
    [SerializeField] private float minX;
    [SerializeField] private float maxX;
    

    private float halfWidth;

    Camera cam;
    void Start()
    {
        cam = GetComponent<Camera>();
        float screenHeight = 2f * cam.orthographicSize; // vertical fov
        float screenWidth = screenHeight * cam.aspect;  // horizontal fov
        // Half the view width: orthographicSize 5 at 16:9 gives a 10 by 17.78 view, so halfWidth
        // is about 8.89.
        halfWidth = screenWidth / 2f;
    }

    private void LateUpdate()
    {
        // update camera position
        float desired_X = player.position.x + offset.x;
        float desired_Y = player.position.y + offset.y;
        if (desired_X < minX + halfWidth)
            desired_X = minX + halfWidth;
        else if (desired_X > maxX - halfWidth)
            desired_X = maxX - halfWidth;
        Vector3 targetPosition = new Vector3(desired_X, desired_Y, -10);
        // Each frame the camera covers a followSpeed times deltaTime share of the remaining gap,
        // about 0.2 at speed 6 and 30 frames per second.
        transform.position = Vector3.Lerp(transform.position, targetPosition,  followSpeed * Time.deltaTime);
    }
}
