using UnityEngine;

/// GVR Controller API status.
public enum GvrConnectionState {

  /// Disconnected.
  Disconnected,

  /// Scanning for devices.
  Scanning,

  /// Connecting to a device.
  Connecting,

  /// Connected and ready to use.
  Connected,

  /// Device is in an error state. Try restarting.
  Error
};

namespace Gvr.Internal {
  /// <summary>
  /// ReadState fills in the state object the caller passes, rather than returning a new one.
  /// </summary>
  interface IControllerProvider {
    void OnPause();
    void OnResume();
    void ReadState(ControllerState outState);
  }
}
