// Stand-in for the PlayFab client: leaderboards kept in memory. The host sets the signed-in player, the
// friends and the scores through PlayFabClientAPI's own stand-in members, and may make the next call fail.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
	public enum PlayFabErrorCode { ServiceUnavailable = 1123, StatisticNotFound = 1298 }

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;
	}

	public static class PlayFabClientAPI
	{
		public static string PlayerID = "";
		public static readonly List<string> FriendIDs = new List<string>();
		// Statistic name, then each player's entry.
		public static readonly Dictionary<string, List<PlayerLeaderboardEntry>> Leaderboards = new Dictionary<string, List<PlayerLeaderboardEntry>>();
		public static PlayFabError FailNextWith;

		/// <summary>
		/// Either callback runs before this call returns in this stub, whereas the PlayFab SDK
		/// answers on a later frame once its web request completes.
		/// </summary>
		public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			List<PlayerLeaderboardEntry> board;
			if (Failed(request.StatisticName, errorCallback, out board)) return;
			resultCallback(new GetLeaderboardAroundPlayerResult { Leaderboard = Around(board, request.MaxResultsCount ?? 10) });
		}

		/// <summary>
		/// IncludeFacebookFriends and IncludeSteamFriends are ignored here, with FriendIDs alone
		/// deciding who counts as a friend, whereas PlayFab uses them to add linked Facebook or
		/// Steam friends.
		/// </summary>
		public static void GetFriendLeaderboardAroundPlayer(GetFriendLeaderboardAroundPlayerRequest request, Action<GetFriendLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			List<PlayerLeaderboardEntry> board;
			if (Failed(request.StatisticName, errorCallback, out board)) return;
			List<PlayerLeaderboardEntry> friends = board.Where(e => e.PlayFabId == PlayerID || FriendIDs.Contains(e.PlayFabId)).ToList();
			resultCallback(new GetFriendLeaderboardAroundPlayerResult { Leaderboard = Around(friends, request.MaxResultsCount ?? 10) });
		}

		static bool Failed(string statistic, Action<PlayFabError> errorCallback, out List<PlayerLeaderboardEntry> board)
		{
			PlayFabError error = FailNextWith;
			FailNextWith = null;
			if (error == null && !Leaderboards.TryGetValue(statistic, out board)) error = new PlayFabError { Error = PlayFabErrorCode.StatisticNotFound, ErrorMessage = "Statistic not found" };
			else board = Leaderboards.ContainsKey(statistic) ? Leaderboards[statistic] : null;
			if (error != null) errorCallback(error);
			return error != null;
		}

		// Highest score first, numbered from 0, in a window of count entries with the player in the middle.
		static List<PlayerLeaderboardEntry> Around(List<PlayerLeaderboardEntry> board, int count)
		{
			List<PlayerLeaderboardEntry> ranked = board.OrderByDescending(e => e.StatValue).ToList();
			for (int i = 0; i < ranked.Count; i++) ranked[i].Position = i;
			int me = Math.Max(0, ranked.FindIndex(e => e.PlayFabId == PlayerID));
			int first = Math.Max(0, Math.Min(me - count / 2, ranked.Count - count));
			return ranked.Skip(first).Take(count).ToList();
		}
	}
}

namespace PlayFab.ClientModels
{
	public class PlayerProfileViewConstraints
	{
		public bool ShowDisplayName, ShowAvatarUrl;
	}

	public class PlayerProfileModel
	{
		public string AvatarUrl;
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId, DisplayName;
		public int StatValue, Position;
		public PlayerProfileModel Profile = new PlayerProfileModel();
	}

	public class GetLeaderboardAroundPlayerRequest
	{
		public string StatisticName;
		public int? MaxResultsCount, Version;
		public bool? UseSpecificVersion;
		public PlayerProfileViewConstraints ProfileConstraints;
	}

	public class GetFriendLeaderboardAroundPlayerRequest : GetLeaderboardAroundPlayerRequest
	{
		public bool? IncludeSteamFriends, IncludeFacebookFriends;
	}

	public class GetLeaderboardAroundPlayerResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class GetFriendLeaderboardAroundPlayerResult : GetLeaderboardAroundPlayerResult { }
}
