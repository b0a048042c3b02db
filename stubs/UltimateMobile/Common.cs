// Stand-in for Stan's Assets' common parts: the lazily created singleton component and the result and error models.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
	{
		static T instance;

		// Created on first use, on an object of its own, as the plug-in does; a new scene makes a new one.
		public static T Instance
		{
			get
			{
				if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return instance;
			}
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public int Code;
		public string Message = "";
		public string Description { get { return Message; } }
		public Error(int code, string message) { Code = code; Message = message; }
	}

	public class Result
	{
		public Error Error;
		public bool IsSucceeded { get { return Error == null; } }
	}
}
