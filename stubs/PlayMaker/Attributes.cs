// Stand-in for PlayMaker's action attributes and the enums they take; they only label fields for the editor.
using System;

namespace HutongGames.PlayMaker
{
	public enum ActionCategory { Variable }
	public enum UIHint { Description, Variable, FsmGameObject, FsmString, FsmEvent, FsmInt, FsmFloat, FsmBool, FsmTexture, FsmObject }

	/// <summary>
	/// These constructors discard their arguments, whereas PlayMaker's attributes keep them for the
	/// editor to read.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
		public ActionCategoryAttribute(ActionCategory category) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ActionSectionAttribute : Attribute
	{
		public ActionSectionAttribute(string section) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type) { }
	}
}
