// Stand-in for OneSignal: registration and tags are kept in memory; no push service is reached.
using System.Collections.Generic;

public static class OneSignal
{
	public static bool Registered;
	public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

	public static void RegisterForPushNotifications() { Registered = true; }
	public static void SendTag(string key, string value) { Tags[key] = value; }
}
