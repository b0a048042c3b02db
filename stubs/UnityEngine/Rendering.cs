// Stand-in for UnityEngine's rendering, camera and audio components: renderers, materials, textures, Camera, Light, AudioSource, ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear }

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public bool castShadows
		{
			get { return shadowCastingMode != Rendering.ShadowCastingMode.Off; }
			set { shadowCastingMode = value ? Rendering.ShadowCastingMode.On : Rendering.ShadowCastingMode.Off; }
		}
		public Material sharedMaterial;
		// As in Unity, reading material gives this renderer its own copy of the shared one, which then is its shared material too.
		public Material material
		{
			get { if (mat == null || mat != sharedMaterial) mat = sharedMaterial = sharedMaterial == null ? new Material() : Instantiate(sharedMaterial); return mat; }
			set { mat = value; sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
		}

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
		}

		MinMaxGradient startColor = new MinMaxGradient(Color.white);
		public MainModule main { get { return new MainModule(this); } }
	}

	public class Texture : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
		public FilterMode filterMode = FilterMode.Bilinear;
		public float mipMapBias;
		internal Color[] pixels = new Color[0];
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// A texture of the size a PNG's header gives; the image itself is not decoded.
		internal static Texture2D OfPng(byte[] png)
		{
			Func<int, int> be = i => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3];
			return new Texture2D(be(16), be(20));
		}

		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }

		// Copies from RenderTexture.active, or from the screen, which the stand-in keeps black, as is
		// anything outside the source.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			for (int y = 0; y < (int)source.height && y + destY < height; y++)
				for (int x = 0; x < (int)source.width && x + destX < width; x++)
				{
					int sx = x + (int)source.x, sy = y + (int)source.y;
					bool inside = src != null && sx < src.width && sy < src.height;
					pixels[(y + destY) * width + x + destX] = inside ? src.pixels[sy * src.width + sx] : Color.black;
				}
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		protected override Object Clone()
		{
			Texture2D copy = (Texture2D)base.Clone();
			copy.pixels = (Color[])pixels.Clone();
			return copy;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public static RenderTexture active;
	}

	public class Camera : Behaviour
	{
		float? fixedAspect;
		public float fieldOfView = 60f;
		public Matrix4x4 projectionMatrix;
		public RenderTexture targetTexture;

		public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.scene)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.tag == "MainCamera" && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		// Perspective projection: the camera looks along its local +z, and z is the depth in front of it.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Vector3((v.x / (v.z * t * aspect) + 1) / 2 * Screen.width, (v.y / (v.z * t) + 1) / 2 * Screen.height, v.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float colorTemperature = 6570f;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }

	public static class GraphicsSettings
	{
		public static bool lightsUseColorTemperature;
	}
}
