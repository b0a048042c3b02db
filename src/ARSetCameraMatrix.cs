/*
 * Copies the AR session's camera projection onto this object's Camera every frame, so its
 * rendering matches the device camera's lens.
 */
using UnityEngine;
using UnityEngine.XR.iOS;


public class ARSetCameraMatrix : MonoBehaviour {
	private Camera				m_camera;
	private UnityARSessionNativeInterface 	m_session;

	void onEnable () {
		m_session = UnityARSessionNativeInterface.GetARSessionNativeInterface();
		m_camera = GetComponent<Camera> ();
		Debug.Log ("Camera Detected: " + m_camera.gameObject.name);
		m_camera.projectionMatrix = m_session.GetCameraProjection();
	}

	/// <summary>
	/// Camera and session are fetched lazily here when still null, so Update works even if they
	/// were never set earlier.
	/// </summary>
	void Update () {
		if (m_camera == null) {
			m_camera = GetComponent<Camera> ();
			Debug.Log ("Camera Detected: " + m_camera.gameObject.name);
		}

		if (m_session == null) {
			m_session = UnityARSessionNativeInterface.GetARSessionNativeInterface();
		}

		m_camera.projectionMatrix = m_session.GetCameraProjection();

	}
}
