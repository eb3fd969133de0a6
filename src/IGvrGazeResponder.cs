using UnityEngine;

/// <summary>
/// Interface for listening to gaze events.
/// Any MonoBehaviour that wants to handle pointer events in VR can implement this
/// interface, and is guaranteed to receive the calls.
/// 
/// Note that objects must have a collider attached.
/// </summary>
public interface IGvrGazeResponder {

    /// @brief Called when the user's look starts hovering over this object.
    void OnGazeEnter();

    /// @brief Called when the user's look stops hovering over this object.
    void OnGazeExit();

    /// @brief Called when the user performs a trigger action while hovering over this object.
    void OnGazeTrigger();
}
