/*
 * After snap is set, the camera's next post-render copies the whole screen into a new
 * point-filtered RGB24 texture and shows it on TextureObject's UITexture. Snap is then cleared, so
 * each request takes one capture.
 */
using UnityEngine;

public class HamburgerScreen : MonoBehaviour {

	[HideInInspector]
	public bool snap;
	public GameObject TextureObject;
	Texture2D lastSnap;


	void OnPostRender() {
		if (snap) {
			Texture2D tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
			 tex.wrapMode = TextureWrapMode.Clamp;
			tex.anisoLevel = 1;
			tex.filterMode = FilterMode.Point;
			tex.ReadPixels( new Rect(0, 0, Screen.width, Screen.height), 0, 0 );  
			tex.Apply(false);
			TextureObject.GetComponent<UITexture>().mainTexture = tex;
			// The capture it replaces is shown no more, so it is released.
			Destroy(lastSnap);
			lastSnap = tex;
			snap = false;
		}
	}

}
