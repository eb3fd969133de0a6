using UnityEngine;

/// <summary>
/// The camera rig. It follows the follow node, and turns the head's sideways look into
/// forceVector.x, smoothed so that the steering does not shake with the head.
/// </summary>
public class CameraFlow : MonoBehaviour
{
    public CameraHelperFollower followNode;
    public Vector3 forceVector;

    private KalmanFilterSimple1D filter = new KalmanFilterSimple1D(0.1, 1);

    void Start()
    {
        filter.SetState(0, 1);
    }

    void Update()
    {
        // The sideways part of the look direction: -1 looking left, 1 looking right.
        filter.Correct(GameCore.instance.headObj.transform.forward.x);
        forceVector = new Vector3((float)filter.State, 0, 0);

        transform.position = Vector3.Lerp(transform.position, followNode.transform.position, Time.deltaTime * 10f);
    }

    /// <summary>
    /// Moves the rig back by the offset that SceneRunner moves the scene by.
    /// </summary>
    public void SetOffset(Vector3 offset)
    {
        transform.position = transform.position - offset;
    }
}
