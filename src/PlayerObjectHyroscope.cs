/*
 * Each LateUpdate, turns this object about the world up axis toward the basis rigidbody's
 * horizontal heading plus rotationOffset, easing from the previous frame's rotation.
 */
using UnityEngine;

public class PlayerObjectHyroscope : MonoBehaviour
{
    public float rotationOffset;
    public Rigidbody basisRigidbody;

    Quaternion lastRotation;

	void Start ()
	{
        lastRotation = transform.rotation;
	}

	void LateUpdate ()
	{
        var angle = Vector2.Angle(new Vector2(Vector3.forward.x, Vector3.forward.z),
            new Vector2(basisRigidbody.velocity.x, basisRigidbody.velocity.z));
        // Vector2.Angle is unsigned (0 to 180 degrees); the sign of the x velocity makes headings
        // to the left negative.
        angle *= Mathf.Sign(basisRigidbody.velocity.x);

        // The factor deltaTime * 20 covers about a third of the remaining turn per frame at 60
        // fps.
        transform.rotation = Quaternion.Lerp(lastRotation, Quaternion.Euler(Vector3.up * (angle + rotationOffset)), Time.deltaTime * 20.0f);
        lastRotation = transform.rotation;
    }
}
