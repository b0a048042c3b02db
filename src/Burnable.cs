/*
 * Drives a material's _Burn shader value through a small state machine. BurnIt starts a burn from
 * Ready or resets a Burnt object to Ready, and Update animates the value while Burning.
 */
using UnityEngine;

public class Burnable : MonoBehaviour {
	public enum State {
		Ready,
		Burning,
		Burnt,
		Unburning
	}

	public State CurrentState;
	
	private float FireTime;
	private float BurnValue;
	private AudioSource BurnSound;


	public void BurnIt() {
		switch (CurrentState) {
			case State.Ready:
				CurrentState = State.Burning;
				BurnSound.Play();
				break;
			case State.Burning:
				break;
			case State.Burnt:
				gameObject.GetComponent<Renderer>().material.SetFloat("_Burn", 0);
				CurrentState = State.Ready;
				break;
			case State.Unburning:
				break;
		}
	}

	void Start() {
		BurnSound = GetComponent<AudioSource>();
	}
	void Update() {
		switch (CurrentState) {
			case State.Ready:
				FireTime = 0;
				break;
			case State.Burning:
				// Cosine ease from 0 to 1: it is 0 at FireTime 0 and passes 0.995 near 2.5
				// seconds, when the state becomes Burnt.
				BurnValue = 0.5f -Mathf.Cos(FireTime * 1.2f) * 0.5f;
				gameObject.GetComponent<Renderer>().material.SetFloat("_Burn", BurnValue);
				if (BurnValue >= 0.995f)
					CurrentState = State.Burnt;
				FireTime +=Time.deltaTime;
				break;
			case State.Burnt:
				break;
			case State.Unburning:
				break;
		}
	}
}
