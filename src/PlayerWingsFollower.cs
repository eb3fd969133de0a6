/*
 * Copies the main camera's rotation onto this object every LateUpdate.
 */
using UnityEngine;

public class PlayerWingsFollower : MonoBehaviour
{
    public Camera mainCamera;

	void LateUpdate ()
	{
        transform.rotation = mainCamera.transform.rotation;
	}
}
