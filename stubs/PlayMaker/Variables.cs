// Stand-in for PlayMaker's variable types, events, owner/target selectors and the name-keyed variable stores.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class NamedVariable
	{
		public string Name { get; set; }
		public bool IsNone { get; set; }
	}

	public class FsmString : NamedVariable
	{
		public string Value = "";
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
		public override string ToString() { return Value; }
	}

	public class FsmInt : NamedVariable
	{
		public int Value;
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	public class FsmFloat : NamedVariable
	{
		public float Value;
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
	}

	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value;
		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
	}

	public class FsmColor : NamedVariable
	{
		public Color Value;
		public static implicit operator FsmColor(Color value) { return new FsmColor { Value = value }; }
	}

	public class FsmTexture : NamedVariable
	{
		public Texture Value;
	}

	public class FsmMaterial : NamedVariable
	{
		public Material Value;
	}

	public class FsmArray : NamedVariable
	{
		object[] values = new object[0];
		public object[] Values { get { return values; } set { values = value ?? new object[0]; } }
		public int Length { get { return values.Length; } }
		public void Reset() { values = new object[0]; }
		public void Resize(int newLength) { Array.Resize(ref values, newLength); }
		public void Set(int index, object value) { values[index] = value; }
	}

	public class FsmEvent
	{
		public string Name { get; private set; }
		public FsmEvent(string name) { Name = name; }
	}

	public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject = new FsmGameObject();
	}

	public class FsmEventTarget
	{
		public enum EventTarget { Self, GameObject, GameObjectFSM, FSMComponent, BroadcastAll }
		public EventTarget target;
		public FsmOwnerDefault gameObject = new FsmOwnerDefault();
		public FsmString fsmName = "";
		public PlayMakerFSM fsmComponent;
	}

	public class FsmEventData
	{
		public GameObject GameObjectData;
	}

	/// <summary>
	/// A name-keyed store. Asking for a variable the store does not hold gives null, through the
	/// Find calls as in PlayMaker and through the Get calls too (PlayMaker's make a new variable),
	/// so no stand-in passes the Demo check; the host declares the variables with Define.
	/// </summary>
	public class FsmVariables
	{
		/// <summary>
		/// Global variables in this stub are one store that starts empty and holds only what the
		/// host defines; in PlayMaker, GlobalVariables gives the variables of the project's
		/// PlayMakerGlobals asset.
		/// </summary>
		public static FsmVariables GlobalVariables { get; internal set; } = new FsmVariables();

		readonly List<NamedVariable> variables = new List<NamedVariable>();

		T Get<T>(string name) where T : NamedVariable { return variables.OfType<T>().FirstOrDefault(x => x.Name == name); }

		/// <summary>The host's part: the variable of this name, declared if the store lacks it.</summary>
		public T Define<T>(string name) where T : NamedVariable, new()
		{
			T v = Get<T>(name);
			if (v == null) { v = new T { Name = name }; variables.Add(v); }
			return v;
		}

		public FsmString FindFsmString(string name) { return Get<FsmString>(name); }
		public FsmFloat FindFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmVector3 FindFsmVector3(string name) { return Get<FsmVector3>(name); }
		public FsmGameObject FindFsmGameObject(string name) { return Get<FsmGameObject>(name); }
		public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }

		public FsmString[] StringVariables { get { return variables.OfType<FsmString>().ToArray(); } }
		public FsmInt[] IntVariables { get { return variables.OfType<FsmInt>().ToArray(); } }
		public FsmBool[] BoolVariables { get { return variables.OfType<FsmBool>().ToArray(); } }
	}
}
