/*
 * Plays the game intro. Without Turbo, the box rolls forward through a chain of HOTween
 * quarter-turns. With Turbo, it drops in one bouncing tween. Either path signals the GameManager
 * FSM and starts a delayed rumble, which plays thunder and starts the paused Fade tween. Fade's
 * completion starts FadeToBlack; ReFade then swaps the intro objects for the game camera and light
 * while the screen is black, and FadeFromBlack ends in StartGame. Start builds every tween, so it
 * must run before any callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class BoxRoller : MonoBehaviour {

	public bool Turbo;
	public GameObject Intro;
	public GameObject IntroCamera;
	public GameObject GameCamera;
	public GameObject GameLight;
	public GameObject GameManager;
	public GameObject Box;
	public GameObject Logo;
	public GameObject Fader;
	public GameObject IntroLight;
	public GameObject FTB;
	public GameObject Squeak;
	public GameObject Thud;
	public GameObject Thunder;
	public GameObject Shadow;
	public Color Clear;
	public Color Black;
	public Color ClearBlack;
	public Color ShadowColour;
	public float FallTime = 1.0f;
	public float DropDelay = 0.3f;
	private TweenParms RollParms = new TweenParms();
	private TweenParms DropParms = new TweenParms();
	private TweenParms ScaleParms = new TweenParms();
	private TweenParms ShadParms = new TweenParms();
	private TweenParms FadeParms = new TweenParms();
	private TweenParms FTBParms = new TweenParms();
	/// <summary>
	/// Starts at -1 so the first roll completion counts as 0. Reposition restarts the roll while
	/// the count is below 12 and hands off at 12, which is the thirteenth completion.
	/// </summary>
	private int RollCount = -1;
	private Vector3 FinalPos;
	private	float RumbleTime;
	/// <summary>
	/// Shake amplitude per axis per second of rumble left: with RumbleTime 2, each offset starts
	/// within ±0.04 and shrinks linearly to zero.
	/// </summary>
	private	float RumbleStrength = 0.02f;
	private AsyncOperation async = null;
	/// <summary>
	/// Volume for every spawned sound; it stays 1 unless the "Vol. Effects" preference exists.
	/// </summary>
	private float SFXVol = 1.0f;

	void Start() {
		HOTween.Init();
		if (!Turbo) {
			RollParms.Id("Roll");
			// Kept alive after completing so Reposition can restart it by the id "Roll"; a killed
			// tween could not be restarted.
			RollParms.AutoKill(false);	
			// Relative turn of -90 degrees about x, which is one quarter roll per play.
			RollParms.Prop("eulerAngles", new Vector3(-90, 0, 0), true);
			RollParms.OnComplete(Reposition);
			RollParms.Ease(EaseType.EaseInQuad);
			HOTween.To(transform, 0.35f, RollParms);
		}
		else {
			// Turbo skips the roll chain: the box is placed already turned and dropped 5 units
			// with a bounce.
			transform.localPosition = new Vector3(1.378967f, 5.052382f, -1.769681f);
			transform.localEulerAngles = new Vector3(-90, 0, 0);
			Box.transform.localEulerAngles = new Vector3(90, 0, 0);
			DropParms.Id("Drop");
			DropParms.AutoKill(true);	
			DropParms.Prop("localPosition", new Vector3(0, -5, 0), true);
			DropParms.OnComplete(FallDone);
			DropParms.Ease(EaseType.EaseOutBounce);
			HOTween.To(transform, FallTime, DropParms);
			// The shadow grows and darkens with the same FallTime and ease as the drop, so it
			// tracks the falling box.
			ScaleParms.Id("ShadowScale");
			ScaleParms.AutoKill(true);	
			ScaleParms.Prop("localScale", new Vector3(0.744f, 0.744f, 0.744f));
			ScaleParms.Ease(EaseType.EaseOutBounce);
			HOTween.To(Shadow.transform, FallTime, ScaleParms);
			ShadParms.Id("ShadowColour");
			ShadParms.AutoKill(true);	
			ShadParms.Prop("color", ShadowColour);
			ShadParms.Ease(EaseType.EaseOutBounce);
			HOTween.To(Shadow.GetComponent<Renderer>().material, FallTime, ShadParms);
		}
		FadeParms.Id("Fade");
		// Created paused; DelayedRumble starts it by id.
		FadeParms.Pause();
		FadeParms.Prop("color", Clear);
		FadeParms.OnComplete(FadeOut);
		FadeParms.Ease(EaseType.EaseOutQuad);
		HOTween.To(Fader.GetComponent<Renderer>().material, 4, FadeParms);		
		FTBParms.Id("FadeToBlack");
		FTBParms.Pause();
		FTBParms.Prop("color", Black);
		FTBParms.OnComplete(ReFade);
		FTBParms.Ease(EaseType.EaseInOutQuad);
		HOTween.To(FTB.GetComponent<Renderer>().material, 2, FTBParms);
		// The same parms object is reused, with a new id, target colour and callback, for the fade
		// back from black.
		FTBParms.Id("FadeFromBlack");
		FTBParms.Pause();
		FTBParms.Prop("color", ClearBlack);
		FTBParms.OnComplete(StartGame);
		FTBParms.Ease(EaseType.EaseInOutQuad);
		HOTween.To(FTB.GetComponent<Renderer>().sharedMaterial, 2, FTBParms);
		// The game camera stays off until ReFade enables it under the black screen.
		GameCamera.SetActive(false);
		if (PlayerPrefs.HasKey("Vol. Effects"))
			SFXVol = PlayerPrefs.GetFloat("Vol. Effects");
		if (!Turbo) {
			// Without a drop the shadow has no use.
			Destroy(Shadow);
			SqueakThud();
		}
		else {
			float Pitch = UnityEngine.Random.Range(0.8f,1.2f);
			GameObject ThudClone;
			ThudClone = (GameObject)Instantiate(Thud, transform.position, transform.rotation);
			AudioSource AST = ThudClone.GetComponent<AudioSource>();
			AST.pitch = Pitch;
			AST.volume = SFXVol;
			// Both sounds are held back DropDelay seconds after Start, each with its own random
			// pitch.
			AST.PlayDelayed(DropDelay);			
			Pitch = UnityEngine.Random.Range(0.8f,1.2f);
			GameObject SqueakClone;
			SqueakClone = (GameObject)Instantiate(Squeak, transform.position, transform.rotation);
			AudioSource ASS = SqueakClone.GetComponent<AudioSource>();
			ASS.pitch = Pitch;
			ASS.volume = SFXVol;
			ASS.PlayDelayed(DropDelay);
		}			
	}

	void Update() {
		if ( RumbleTime > 0 ) {
			float rumblex = (UnityEngine.Random.value * 2 - 1 ) * RumbleTime * RumbleStrength;
			float rumbley = (UnityEngine.Random.value * 2 - 1 ) * RumbleTime * RumbleStrength;
			float rumblez = (UnityEngine.Random.value * 2 - 1 ) * RumbleTime  * RumbleStrength;
			// Offsets are taken from the position captured in Rumble, so the shake does not drift.
			transform.position = FinalPos + new Vector3(rumblex, rumbley, rumblez);
			RumbleTime -= Time.deltaTime;
		}
	}

	void Reposition() {
		RollCount++;
		// The child is turned back 90 degrees about x on the eleventh completion and another 270
		// degrees on the twelfth.
		if (RollCount == 10)
			transform.GetChild(0).transform.localEulerAngles -= new Vector3(90, 0, 0);		
		if (RollCount == 11)
			transform.GetChild(0).transform.localEulerAngles -= new Vector3(270, 0, 0);		
		if (RollCount < 12) {
			// Undoes the tween's -90 degree turn and steps 0.744 units along -z, so the restarted
			// roll begins from the new spot.
			transform.eulerAngles += new Vector3(90, 0, 0);
			transform.position += new Vector3(0,0, -0.744f);
			HOTween.Restart("Roll");
			SqueakThud();
		}		
		// After the last roll the box stays put and makes the same hand-off as FallDone.
		if (RollCount == 12) {
			PlayMakerFSM GM = GameManager.GetComponent<PlayMakerFSM>();
			GM.SendEvent("Check DL");
			StartCoroutine(DelayedRumble(1.0f));
		}
	}


	void FallDone() {
		PlayMakerFSM GM = GameManager.GetComponent<PlayMakerFSM>();
		GM.SendEvent("Check DL");
		StartCoroutine(DelayedRumble(1.0f));
		Destroy(Shadow);
	}

	void Rumble() {
		// Captures the resting point that Update shakes around; a RumbleTime of 2 gives a
		// two-second shake.
		FinalPos = transform.position;
		RumbleTime = 2;
	}

	IEnumerator DelayedRumble(float delay) {
		
		yield return new WaitForSeconds(delay);
		Rumble();
		GameObject RumbleClone;
		RumbleClone = (GameObject)Instantiate(Thunder, transform.position, transform.rotation);
		RumbleClone.GetComponent<AudioSource>().volume = SFXVol;
		// The fade chain starts here, one second after the box settles.
		HOTween.Play("Fade");
	}

	void SqueakThud() {
		float Pitch = UnityEngine.Random.Range(0.8f,1.2f);
		GameObject SqueakClone;
		SqueakClone = (GameObject)Instantiate(Squeak, transform.position, transform.rotation);
		AudioSource ASS = SqueakClone.GetComponent<AudioSource>();
		ASS.pitch = Pitch;
		ASS.volume = SFXVol;
		Pitch = UnityEngine.Random.Range(0.8f,1.2f);
		GameObject ThudClone;
		ThudClone = (GameObject)Instantiate(Thud, transform.position, transform.rotation);
		AudioSource ASD = ThudClone.GetComponent<AudioSource>();
		ASD.pitch = Pitch;
		ASD.volume = SFXVol;
		// Only the thud is delayed, by 0.25 seconds; each sound draws its own pitch between 0.8
		// and 1.2.
		ASD.PlayDelayed(0.25f);
	}
	

	void FadeOut() {
		HOTween.Play("FadeToBlack");
	}

	/// <summary>
	/// Runs while FTB is fully black, so removing the intro objects and switching cameras is not
	/// seen.
	/// </summary>
	void ReFade() {
		Destroy(Box);
		Destroy(Logo);
		Destroy(Fader);
		Destroy(IntroLight);
		GameCamera.SetActive(true);
		GameLight.SetActive(true);
		HOTween.Play("FadeFromBlack");
	}

	void StartGame() {
		Destroy(Intro);
	}

	/// <summary>
	/// Loads build scene 1 additively in the background and keeps the operation in async.
	/// </summary>
	public void PreloadNextScene() {
		StartCoroutine(load());
	}

	IEnumerator load() {
		Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
		async = Application.LoadLevelAdditiveAsync(1);
		yield return async;
	}

}
