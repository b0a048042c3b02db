// Stand-in for Easy Save 2: values written one after another, untagged, in fixed-width binary, to a file
// under Application.persistentDataPath, and read back in the same order. Encryption is not applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2GlobalSettings
{
	public static bool defaultEncrypt = false;
	public static string defaultEncryptionPassword = "";
}

public class ES2Settings
{
	public bool encrypt;
	public string encryptionPassword;
	/// <summary>
	/// Neither constructor reads ES2GlobalSettings, so encrypt starts false and the password null
	/// here, whereas Easy Save 2's settings take their defaults from the global settings.
	/// </summary>
	public ES2Settings() { }
	public ES2Settings(string filename) { }
}

public static class ES2
{
	internal static string PathOf(string filename) { return Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename); }
	public static bool Exists(string filename) { return File.Exists(PathOf(filename)); }
}

/// <summary>
/// Saves and loads one type of the project's own, found by the type given to the constructor.
/// </summary>
public abstract class ES2Type
{
	internal readonly Type type;
	protected ES2Type(Type type) { this.type = type; }

	public abstract void Write(object data, ES2Writer writer);
	public abstract object Read(ES2Reader reader);
	public abstract void Read(ES2Reader reader, object c);

	protected T GetOrCreate<T>() where T : Component, new() { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	static List<ES2Type> types;
	internal static ES2Type For(Type t)
	{
		if (types == null)
			types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (Exception) { return new Type[0]; } })
				.Where(x => x.IsSubclassOf(typeof(ES2Type)) && !x.IsAbstract).Select(x => (ES2Type)Activator.CreateInstance(x)).ToList();
		ES2Type found = types.FirstOrDefault(x => x.type == t);
		if (found == null) throw new NotSupportedException("ES2 has no type for " + t.Name);
		return found;
	}
}

public class ES2Writer : IDisposable
{
	readonly string path;
	readonly MemoryStream stream = new MemoryStream();
	readonly BinaryWriter w;
	ES2Writer(string path) { this.path = path; w = new BinaryWriter(stream); }

	public static ES2Writer Create(string filename, ES2Settings settings) { return new ES2Writer(ES2.PathOf(filename)); }

	public void Write<T>(T data)
	{
		object o = data;
		if (o is string s) w.Write(s);
		else if (o is int i) w.Write(i);
		else if (o is bool b) w.Write(b);
		else if (o is float f) w.Write(f);
		else if (o is Vector3 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); }
		else if (o is Color c) { w.Write(c.r); w.Write(c.g); w.Write(c.b); w.Write(c.a); }
		else if (o is Quaternion q) { w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
		else if (o is Enum) w.Write(Convert.ToInt32(o));
		else if (o is Transform t) { Write(t.localPosition); Write(t.localRotation); Write(t.localScale); }
		else ES2Type.For(typeof(T)).Write(o, this);
	}

	public void Write<T>(List<T> data)
	{
		w.Write(data.Count);
		foreach (T item in data) Write(item);
	}

	public void Save(bool checkForOverwrite) { File.WriteAllBytes(path, stream.ToArray()); }

	public void Dispose() { w.Dispose(); }
}

public class ES2Reader : IDisposable
{
	readonly BinaryReader r;
	ES2Reader(string path) { r = new BinaryReader(new MemoryStream(File.ReadAllBytes(path))); }

	public static ES2Reader Create(string filename, ES2Settings settings) { return new ES2Reader(ES2.PathOf(filename)); }

	public T Read<T>()
	{
		Type t = typeof(T);
		object o;
		if (t == typeof(string)) o = r.ReadString();
		else if (t == typeof(int)) o = r.ReadInt32();
		else if (t == typeof(bool)) o = r.ReadBoolean();
		else if (t == typeof(float)) o = r.ReadSingle();
		else if (t == typeof(Vector3)) o = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		else if (t == typeof(Color)) o = new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		else if (t == typeof(Quaternion)) o = new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		else if (t.IsEnum) o = Enum.ToObject(t, r.ReadInt32());
		else o = ES2Type.For(t).Read(this);
		return (T)o;
	}

	// Fills an existing object: a Transform, or a type with its own ES2Type.
	public void Read<T>(T obj)
	{
		if (obj is Transform t)
		{
			t.localPosition = Read<Vector3>();
			t.localRotation = Read<Quaternion>();
			t.localScale = Read<Vector3>();
		}
		else ES2Type.For(typeof(T)).Read(this, obj);
	}

	public List<T> ReadList<T>()
	{
		int n = r.ReadInt32();
		List<T> list = new List<T>();
		for (int i = 0; i < n; i++) list.Add(Read<T>());
		return list;
	}

	public void Dispose() { r.Dispose(); }
}
