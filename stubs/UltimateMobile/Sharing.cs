// Stand-ins for Ultimate Mobile's push ID, sharing and mail, Mobile Native Popups and Stan's Google Analytics client.
// Nothing leaves the machine: what is shared, mailed, shown or sent is recorded, and the host chooses the popup's
// button and the device's push ID.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

public class UM_PushRegistrationResult : Result
{
	public string deviceId;
}

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
	public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;
	// The push ID the device gets; none means registration fails.
	public string DevicePushId;

	public void RetrieveDevicePushId()
	{
		UM_PushRegistrationResult result = new UM_PushRegistrationResult { deviceId = DevicePushId, Error = string.IsNullOrEmpty(DevicePushId) ? new Error(1, "Push not available") : null };
		Host.Later(() => { if (OnPushIdLoadResult != null) OnPushIdLoadResult(result); });
	}
}

public static class UM_ShareUtility
{
	// Each share or mail, as "Kind|fields|image size".
	public static readonly List<string> Sent = new List<string>();

	static void Record(string kind, Texture2D image, params string[] fields) { Sent.Add(kind + "|" + string.Join("|", fields) + (image == null ? "" : "|" + image.width + "x" + image.height)); }

	public static void FacebookShare(string message) { Record("Facebook", null, message); }
	public static void FacebookShare(string message, Texture2D image) { Record("Facebook", image, message); }
	public static void TwitterShare(string status) { Record("Twitter", null, status); }
	public static void TwitterShare(string status, Texture2D image) { Record("Twitter", image, status); }
	public static void ShareMedia(string caption, string message) { Record("Media", null, caption, message); }
	public static void ShareMedia(string caption, string message, Texture2D image) { Record("Media", image, caption, message); }
	public static void SendMail(string subject, string body, string recipients) { Record("Mail", null, subject, body, recipients); }
	public static void SendMail(string subject, string body, string recipients, Texture2D image) { Record("Mail", image, subject, body, recipients); }
}

/// <summary>A native popup. The host picks the button the player presses (Press); none dismisses it.</summary>
public class MNPopup
{
	public static string Press;
	public static readonly List<string> Shown = new List<string>();

	readonly string title, message;
	readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();
	Action dismiss;

	public MNPopup(string title, string message) { this.title = title; this.message = message; }
	public void AddAction(string buttonTitle, Action callback) { actions.Add(new KeyValuePair<string, Action>(buttonTitle, callback)); }
	public void AddDismissListener(Action callback) { dismiss = callback; }

	public void Show()
	{
		Shown.Add(title + "|" + message);
		string press = Press;
		Host.Later(() =>
		{
			foreach (KeyValuePair<string, Action> a in actions)
				if (a.Key == press) { a.Value(); return; }
			if (dismiss != null) dismiss();
		});
	}
}

public static class MNP
{
	// The preloader's title and message while it shows, otherwise null.
	public static string Preloader;
	public static void ShowPreloader(string title, string message) { Preloader = title + "|" + message; }
	public static void HidePreloader() { Preloader = null; }
}

namespace SA.Analytics.Google
{
	public class Client
	{
		// Each hit sent, as "event|category|action|label|value" or "screen|name".
		public readonly List<string> Hits = new List<string>();
		public void SendEventHit(string category, string action, string label, int value, bool nonInteraction) { Hits.Add("event|" + category + "|" + action + "|" + label + "|" + value); }
		public void SendScreenHit(string screenName) { Hits.Add("screen|" + screenName); }
	}

	public static class Manager
	{
		public static Client Client = new Client();
	}
}
