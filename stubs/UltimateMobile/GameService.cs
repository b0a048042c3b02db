// Stand-in for Ultimate Mobile's game service (UM_GameServiceManager): sign-in, friends, achievements and leaderboards
// kept in memory. The host sets up the service's side (the account signed in on the device, the players it knows,
// friends, other players' scores, a failure); replies and events arrive on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Models;
using UnityEngine;

public enum UM_ConnectionState { CONNECTING, CONNECTED, DISCONNECTED }
public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { PUBLIC, SOCIAL }

public class UM_Result : Result { }

// What a player and a turn-based participant share: the pictures the service holds, handed over on the next frame
// when loaded; a picture the service does not hold never arrives.
public abstract class UM_PhotoHolder
{
	public Texture2D SmallPhoto, BigPhoto;
	public Texture2D ServerSmallPhoto, ServerBigPhoto;
	public event Action<Texture2D> SmallPhotoLoaded, BigPhotoLoaded;

	public void LoadSmallPhoto() { if (ServerSmallPhoto != null) Host.Later(() => { SmallPhoto = ServerSmallPhoto; if (SmallPhotoLoaded != null) SmallPhotoLoaded(SmallPhoto); }); }
	public void LoadBigPhoto() { if (ServerBigPhoto != null) Host.Later(() => { BigPhoto = ServerBigPhoto; if (BigPhotoLoaded != null) BigPhotoLoaded(BigPhoto); }); }
}

public class UM_Player : UM_PhotoHolder
{
	public string PlayerId, Name;
	public UM_Player(string playerId, string name) { PlayerId = playerId; Name = name; }
}

public class UM_Score
{
	public long LongScore;
	public int Rank;
	public UM_Player Player;
}

// Scores ranked from 1, highest first.
public class UM_Leaderboard
{
	readonly List<UM_Score> scores;
	internal UM_Leaderboard(List<UM_Score> scores) { this.scores = scores; }
	public List<UM_Score> GetScoresList(UM_TimeSpan span, UM_CollectionType collection) { return scores; }
	public UM_Score GetScoreByPlayerId(string playerId, UM_TimeSpan span, UM_CollectionType collection) { return scores.FirstOrDefault(s => s.Player.PlayerId == playerId); }
}

public class UM_LeaderboardResult : Result
{
	public UM_Leaderboard Leaderboard;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected, OnPlayerDisconnected;
	public static event Action<UM_Result> ActionFriendsListLoaded;
	public static event Action<UM_LeaderboardResult> ActionScoresListLoaded;

	public UM_ConnectionState ConnectionSate = UM_ConnectionState.DISCONNECTED;
	public UM_Player Player;
	public List<string> FriendsList = new List<string>();

	// The service's side: the account on the device (none: sign-in fails), every player it knows, the friends'
	// IDs, each leaderboard's best score per player, achievements' progress in percent, the screens shown.
	public UM_Player DeviceAccount;
	public readonly List<UM_Player> Players = new List<UM_Player>();
	public readonly List<string> FriendIDs = new List<string>();
	public readonly Dictionary<string, Dictionary<string, long>> Leaderboards = new Dictionary<string, Dictionary<string, long>>();
	public readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();
	public readonly List<string> RevealedAchievements = new List<string>();
	public readonly List<string> ShownUI = new List<string>();
	// When set, the next load fails with this message.
	public string FailNextWith;

	Error Failure()
	{
		Error e = string.IsNullOrEmpty(FailNextWith) ? null : new Error(1, FailNextWith);
		FailNextWith = null;
		return e;
	}

	public void Connect()
	{
		ConnectionSate = UM_ConnectionState.CONNECTING;
		Host.Later(() =>
		{
			Player = DeviceAccount;
			ConnectionSate = Player != null ? UM_ConnectionState.CONNECTED : UM_ConnectionState.DISCONNECTED;
			if (Player != null && !Players.Contains(Player)) Players.Add(Player);
			Action raise = Player != null ? OnPlayerConnected : OnPlayerDisconnected;
			if (raise != null) raise();
		});
	}

	public UM_Player GetPlayer(string playerId) { return Players.FirstOrDefault(p => p.PlayerId == playerId); }

	public void LoadFriends()
	{
		UM_Result result = new UM_Result { Error = Failure() };
		Host.Later(() =>
		{
			if (result.IsSucceeded) FriendsList = FriendIDs.ToList();
			if (ActionFriendsListLoaded != null) ActionFriendsListLoaded(result);
		});
	}

	// The service keeps each player's best score.
	public void SubmitScore(string leaderboardId, long score)
	{
		if (!Leaderboards.ContainsKey(leaderboardId)) Leaderboards[leaderboardId] = new Dictionary<string, long>();
		long best;
		if (!Leaderboards[leaderboardId].TryGetValue(Player.PlayerId, out best) || score > best) Leaderboards[leaderboardId][Player.PlayerId] = score;
	}

	List<UM_Score> Ranked(string leaderboardId, UM_CollectionType collection)
	{
		Dictionary<string, long> board;
		if (!Leaderboards.TryGetValue(leaderboardId, out board)) return new List<UM_Score>();
		return board.Where(s => collection == UM_CollectionType.PUBLIC || s.Key == Player.PlayerId || FriendIDs.Contains(s.Key))
			.OrderByDescending(s => s.Value).Select((s, i) => new UM_Score { LongScore = s.Value, Rank = i + 1, Player = GetPlayer(s.Key) ?? new UM_Player(s.Key, "") }).ToList();
	}

	// With no score yet the rank and score are 0.
	public UM_Score GetCurrentPlayerScore(string leaderboardId)
	{
		return Ranked(leaderboardId, UM_CollectionType.PUBLIC).FirstOrDefault(s => s.Player.PlayerId == Player.PlayerId) ?? new UM_Score { Player = Player };
	}

	void Scores(List<UM_Score> scores)
	{
		UM_LeaderboardResult result = new UM_LeaderboardResult { Error = Failure(), Leaderboard = new UM_Leaderboard(scores) };
		Host.Later(() => { if (ActionScoresListLoaded != null) ActionScoresListLoaded(result); });
	}

	public void LoadPlayerCenteredScores(string leaderboardId, int maxResults, UM_TimeSpan span, UM_CollectionType collection)
	{
		List<UM_Score> ranked = Ranked(leaderboardId, collection);
		int me = Math.Max(0, ranked.FindIndex(s => s.Player.PlayerId == Player.PlayerId));
		Scores(ranked.Skip(Math.Max(0, Math.Min(me - maxResults / 2, ranked.Count - maxResults))).Take(maxResults).ToList());
	}

	public void LoadTopScores(string leaderboardId, int maxResults, UM_TimeSpan span, UM_CollectionType collection)
	{
		Scores(Ranked(leaderboardId, collection).Take(maxResults).ToList());
	}

	public void ShowLeaderBoardUI(string leaderboardId) { ShownUI.Add("Leaderboard " + leaderboardId); }
	public void ShowLeaderBoardsUI() { ShownUI.Add("Leaderboards"); }
	public void ShowAchievementsUI() { ShownUI.Add("Achievements"); }

	public void ResetAchievements() { Achievements.Clear(); RevealedAchievements.Clear(); }
	public void RevealAchievement(string id) { if (!RevealedAchievements.Contains(id)) RevealedAchievements.Add(id); }
	public void UnlockAchievement(string id) { Achievements[id] = 100f; }
	public void IncrementAchievement(string id, float percentage) { Achievements[id] = Math.Min(100f, GetAchievementProgress(id) + percentage); }
	public float GetAchievementProgress(string id) { float p; return Achievements.TryGetValue(id, out p) ? p : 0f; }
}
