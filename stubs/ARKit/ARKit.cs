// Stand-in for the Unity ARKit plugin: a session with no device behind it; its frame event fires only when the host raises it.
using System;

namespace UnityEngine.XR.iOS
{
	public struct UnityARLightEstimate
	{
		public float ambientIntensity;
		public float ambientColorTemperature;
	}

	public struct UnityARLightData
	{
		public UnityARLightEstimate arLightEstimate;
	}

	public struct UnityARCamera
	{
		public UnityARLightData lightData;
	}

	public class UnityARSessionNativeInterface
	{
		public delegate void ARFrameUpdate(UnityARCamera camera);
		public static event ARFrameUpdate ARFrameUpdatedEvent;

		static readonly UnityARSessionNativeInterface session = new UnityARSessionNativeInterface();
		public static UnityARSessionNativeInterface GetARSessionNativeInterface() { return session; }

		public Matrix4x4 GetCameraProjection() { return Matrix4x4.identity; }

		// The host's part: a camera frame with this ambient light and colour temperature, as the device would send it.
		public static void RaiseFrame(float ambientIntensity, float ambientColorTemperature)
		{
			UnityARCamera cam = new UnityARCamera();
			cam.lightData.arLightEstimate.ambientIntensity = ambientIntensity;
			cam.lightData.arLightEstimate.ambientColorTemperature = ambientColorTemperature;
			if (ARFrameUpdatedEvent != null) ARFrameUpdatedEvent(cam);
		}
	}
}
