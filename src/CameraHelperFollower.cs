using UnityEngine;

/// <summary>
/// The node that follows the player's node at offset; SceneRunner changes the offset during the
/// intro.
/// </summary>
public class CameraHelperFollower : MonoBehaviour
{
    public GameObject playerNode;
    public Vector3 offset;

    void Update()
    {
        transform.position = playerNode.transform.position + offset;
    }
}
