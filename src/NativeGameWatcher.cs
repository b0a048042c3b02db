/*
 * Subscribes to three TBM.Matchmaker events each time it is enabled and logs what arrives. Match
 * updates and ended turns print the match id and its data decoded as text; list updates print a
 * fixed line.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;


public class NativeGameWatcher : MonoBehaviour {

	
	void OnEnable () {
		Initialise();
	}

	public void Initialise() {
		TBM.Matchmaker.MatchUpdatedEvent += MatchUpdated;
		TBM.Matchmaker.TurnEndedEvent += TurnEnded;
		TBM.Matchmaker.MatchesListUpdated += ListUpated;

	}

	public void ListUpated() {
		Debug.Log("Match List Updated!");
	}

	public void MatchUpdated(UM_TBM_MatchResult res) {
		Debug.Log("Match update received.");
		if (res.IsSucceeded)  {
			Debug.Log("Match Updated = " + res.Match.Id);

            // The match data bytes are decoded with the platform's default encoding, for logging
            // only.
            Debug.Log("Game Data : " + System.Text.Encoding.Default.GetString(res.Match.Data));
		}
		else {
            Debug.Log("Update Error!");
        }
	}

	public void TurnEnded(UM_TBM_MatchResult res) {
		Debug.Log("Match update received.");
		if (res.IsSucceeded)  {
			Debug.Log("Turn Ended = " + res.Match.Id);

            Debug.Log("Game Data : " + System.Text.Encoding.Default.GetString(res.Match.Data));
		}
		else {
            Debug.Log("Update Error!");
        }
	}
}
