/*
 * Forwards the animation's OnUnlockImage call to the result window's OnUnlockComplete, doing
 * nothing when no window is assigned.
 */
using UnityEngine;

public class UIUnlockImage : MonoBehaviour
{ 
	public UIResultWindow resultWindow;
	
	public void OnUnlockImage()
	{
		if (resultWindow == null) return;
		resultWindow.OnUnlockComplete();
	}
}
