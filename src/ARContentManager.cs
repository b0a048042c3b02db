/*
 * Places a content camera under the board anchor so it mirrors the tracked AR camera, with its
 * position scaled by contentScale and updated only once movement passes a threshold. While
 * enabled, it also drives the main light's intensity and colour temperature from ARKit's per-frame
 * light estimate, and restores the light's starting values on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

public class ARContentManager : MonoBehaviour {
	public GameObject	mainLight;
	public Transform	reticle;
	public Transform	reticleAnchor;
	public Transform	boardAnchor;
	public Transform	ARCamTracker;
	public Transform	ARCamera;
	public Transform	contentCamera;

	public float 	contentScale = 100f;
	public float	movementThreshold = 0.1f;
	public float	smoothingRate = 0.1f;
	public float 	timeDelay = 1f;

	private Camera					m_camera;
	private UnityARSessionNativeInterface 	m_session;

	private float 	startIntensity, startTemp;
	private Light 	l;
	private bool 	moving;
	private float 	timePassed;
	private Vector3 velocity = Vector3.zero;

	void OnEnable(){
		reticleAnchor.position = reticle.position;
		reticleAnchor.rotation = reticle.rotation;
		// The content camera is positioned in boardAnchor's local space, so the scaled tracker
		// offsets below are relative to the board.
		contentCamera.SetParent(boardAnchor);

		m_session = UnityARSessionNativeInterface.GetARSessionNativeInterface();
		m_camera = contentCamera.gameObject.GetComponent<Camera>();
		l = mainLight.GetComponent<Light>();
		startIntensity = l.intensity;
		UnityEngine.Rendering.GraphicsSettings.lightsUseColorTemperature = true;
		startTemp = l.colorTemperature;

		// Paired with the unsubscribe in OnDisable, so estimates stop changing the light once the
		// component is disabled.
		UnityARSessionNativeInterface.ARFrameUpdatedEvent += UpdateLightEstimation;
	}

	void Update () {
		ARCamTracker.position = ARCamera.position;
		ARCamTracker.rotation = ARCamera.rotation;

		// Gap between the content camera and the scaled tracker position, e.g. tracker local
		// (0.01,0,0) at scale 100 gives a target of (1,0,0).
		float dist = (contentCamera.localPosition - ARCamTracker.localPosition*contentScale).magnitude;
		if (!moving){
			if (dist > movementThreshold){
				moving = true;
				timePassed = 0f;
				contentCamera.localPosition = ARCamTracker.localPosition*contentScale;
			}
		}else{
			// Once moving, the camera follows for at least timeDelay seconds, then stops only when
			// the gap falls to movementThreshold or below.
			timePassed += Time.deltaTime;
			if (timePassed < timeDelay){
				contentCamera.localPosition = ARCamTracker.localPosition*contentScale;
			}else if (dist <= movementThreshold){
					moving = false;
					timePassed = 0f;
			}else{
				contentCamera.localPosition = ARCamTracker.localPosition*contentScale;
			}
		}
			
		// Rotation follows every frame, whatever the movement state.
		contentCamera.localRotation = ARCamTracker.localRotation;

		m_camera.projectionMatrix = m_session.GetCameraProjection();
	}

	void UpdateLightEstimation(UnityARCamera camera){
		float estimate = camera.lightData.arLightEstimate.ambientIntensity;
		// An estimate of 1000 gives 0.5 + 0.25 = 0.75.
		l.intensity = 0.5f + estimate/4000;
		l.colorTemperature = camera.lightData.arLightEstimate.ambientColorTemperature;
	}

	void OnDisable(){
		UnityARSessionNativeInterface.ARFrameUpdatedEvent -= UpdateLightEstimation;
		l.intensity = startIntensity;
		l.colorTemperature = startTemp;
		UnityEngine.Rendering.GraphicsSettings.lightsUseColorTemperature = false;
	}
}
