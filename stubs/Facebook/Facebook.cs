// Stand-in for the Facebook SDK: FB.API answers from an in-memory graph of the signed-in user's app
// requests and friends, which the host fills through FB.Graph; MiniJSON is handed to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, DELETE }

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string RawResult { get; }
		string Error { get; }
	}

	public interface IGraphResult : IResult { }

	class GraphResult : IGraphResult
	{
		public string RawResult { get; set; }
		public string Error { get; set; }
	}

	public static class FB
	{
		/// <summary>
		/// Settable here so the host can sign the player in or out; in the Facebook SDK this
		/// property is read-only and follows the login calls.
		/// </summary>
		public static bool IsLoggedIn { get; set; }

		/// <summary>The social network's side, set up by the host.</summary>
		public static class Graph
		{
			public static string MyID = "", MyFirstName = "";
			public static readonly List<Dictionary<string, object>> AppRequests = new List<Dictionary<string, object>>();
			public static readonly List<Dictionary<string, object>> Friends = new List<Dictionary<string, object>>();
			// When set, the next call fails with this error message.
			public static string FailNextWith;
			// When set too, that failure carries no reply body, as a dropped connection does.
			public static bool FailWithNoReply;

			public static void AddAppRequest(string id, string createdTime, string fromID, string fromName, string message, string data)
			{
				AppRequests.Add(new Dictionary<string, object> { { "id", id }, { "created_time", createdTime }, { "from", new Dictionary<string, object> { { "id", fromID }, { "name", fromName } } }, { "message", message }, { "data", data } });
			}

			public static void AddFriend(string name, string id, string pictureURL)
			{
				Friends.Add(new Dictionary<string, object> { { "name", name }, { "id", id }, { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", pictureURL } } } } } });
			}

			public static void Clear()
			{
				MyID = MyFirstName = "";
				AppRequests.Clear();
				Friends.Clear();
				FailNextWith = null;
				FailWithNoReply = false;
			}
		}

		// The answer reaches the callback on the next frame, as a network reply would.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			GraphResult result = new GraphResult();
			if (Graph.FailNextWith != null)
			{
				result.Error = Graph.FailNextWith;
				result.RawResult = Graph.FailWithNoReply ? "" : Json.Serialize(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", Graph.FailNextWith } } } });
				Graph.FailNextWith = null;
				Graph.FailWithNoReply = false;
			}
			else result.RawResult = Json.Serialize(Answer(query, method));
			if (callback != null) Host.Later(() => callback(result));
		}

		static Dictionary<string, object> Answer(string query, HttpMethod method)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			if (method == HttpMethod.DELETE)
			{
				answer["success"] = Graph.AppRequests.RemoveAll(r => "/" + r["id"] == query) > 0;
				return answer;
			}
			if (query.Contains("apprequests") && Graph.AppRequests.Count > 0)
				answer["apprequests"] = new Dictionary<string, object> { { "data", Graph.AppRequests.Cast<object>().ToList() } };
			Match friends = Regex.Match(query, @"friends\.limit\((\d+)\)");
			if (friends.Success)
			{
				answer["id"] = Graph.MyID;
				answer["first_name"] = Graph.MyFirstName;
				answer["friends"] = new Dictionary<string, object> { { "data", Graph.Friends.Take(int.Parse(friends.Groups[1].Value)).Cast<object>().ToList() } };
			}
			return answer;
		}
	}
}

namespace Facebook.MiniJSON
{
	// Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try { using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
			catch (Exception) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
	}
}

// The Friend Smash sample's helper that fillFriendBank calls.
public static class Util
{
	public static List<object> DeserializeJSONFriends(string response)
	{
		Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
		object friends;
		if (answer == null || !answer.TryGetValue("friends", out friends)) return new List<object>();
		return (List<object>)((Dictionary<string, object>)friends)["data"];
	}

	public static string DeserializePictureURLObject(object pictureObj)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)((Dictionary<string, object>)pictureObj)["data"];
		return (string)data["url"];
	}
}
