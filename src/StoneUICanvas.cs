/*
 * Keeps this canvas at the player collider's position: it snaps there in Start and follows
 * smoothly each frame.
 */
using UnityEngine;

public class StoneUICanvas : MonoBehaviour {

    void Start()
    {
        // Adding back the camera position cancels the subtraction, so the result is the player
        // collider's world position.
        Vector3 start = GameCore.instance.playerController.playerCollider.transform.position - GameCore.instance.cameraFlow.transform.position;
        transform.position = start + GameCore.instance.cameraFlow.transform.position;
    }
    void Update()
    {
        Vector3 start = GameCore.instance.playerController.playerCollider.transform.position - GameCore.instance.cameraFlow.transform.position;
        Vector3 pointF = start + GameCore.instance.cameraFlow.transform.position;
        // Lerp factor is deltaTime × 20, about 0.33 per frame at 60 fps; below 20 fps it reaches 1
        // and Lerp clamps it, so the canvas snaps.
        transform.position = Vector3.Lerp(transform.position,  pointF, Time.deltaTime * 20);
    }
}
