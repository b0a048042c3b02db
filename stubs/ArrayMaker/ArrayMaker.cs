// Stand-in for ArrayMaker: the PlayMakerArrayListProxy component and the base classes of the actions that use it.
using System.Collections;
using UnityEngine;

public class PlayMakerArrayListProxy : MonoBehaviour
{
	public string referenceName = "";
	public ArrayList arrayList = new ArrayList();

	public void Add(object value, string type, bool silent = false) { arrayList.Add(value); }
}

namespace HutongGames.PlayMaker.Actions
{
	public abstract class CollectionsActions : FsmStateAction
	{
		// Among the proxies on the object, the one whose referenceName is the name given.
		public PlayMakerArrayListProxy GetArrayListProxyPointer(GameObject go, string nameReference, bool silent = false)
		{
			if (go == null) return null;
			foreach (PlayMakerArrayListProxy p in go.GetComponents<PlayMakerArrayListProxy>())
				if ((p.referenceName ?? "") == (nameReference ?? "")) return p;
			if (!silent) Debug.LogWarning("No ArrayList proxy \"" + nameReference + "\" on " + go.name);
			return null;
		}
	}

	public abstract class ArrayListActions : CollectionsActions
	{
		public PlayMakerArrayListProxy proxy;

		public bool SetUpArrayListProxyPointer(GameObject go, string nameReference)
		{
			proxy = GetArrayListProxyPointer(go, nameReference);
			return proxy != null;
		}

		public bool isProxyValid()
		{
			return proxy != null && proxy.arrayList != null;
		}
	}
}
