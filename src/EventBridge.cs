using UnityEngine;

/// <summary>
/// Turns Unity application lifecycle callbacks into PlayMaker events broadcast to all FSMs. The
/// component must sit on an active object to receive them.
/// </summary>
public class EventBridge : MonoBehaviour {

	void OnApplicationQuit () {
		PlayMakerFSM.BroadcastEvent ("APP QUIT");
	}
	
	/// <summary>
	/// The pause flag picks between two event names, so each change gives exactly one event.
	/// </summary>
	void OnApplicationPause(bool paused){
		if(paused){
			PlayMakerFSM.BroadcastEvent ("APP PAUSED");
		} else {
			PlayMakerFSM.BroadcastEvent ("APP UNPAUSED");
		}
	}
	
	void OnApplicationFocus(bool focussed){
		if(focussed){
			PlayMakerFSM.BroadcastEvent ("APP FOCUSSED");
		} else {
			PlayMakerFSM.BroadcastEvent ("APP UNFOCUSSED");
		}
	}
}
