/*
 * Ignores the first OnEnable. On a later enable it deactivates its object if the global FSM bool
 * "DeviceIsShite" is true, or else disables itself.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class GlassSwitcher : MonoBehaviour {

	private bool firstTime = true;

	void OnEnable() {
		if (firstTime) {
			firstTime = false;
			return;
		}
		if (FsmVariables.GlobalVariables.GetFsmBool("DeviceIsShite").Value)
			transform.gameObject.SetActive(false);
		else
			transform.GetComponent<GlassSwitcher>().enabled = false;
	}


}
