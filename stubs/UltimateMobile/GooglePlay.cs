// Stand-in for Android Native's Google Play turn-based parts: turns sent to automatch seats, the match info with its
// open seats, the invitation inbox and a cancelled match creation, over the same match store as TBM.Matchmaker.
using System;
using System.Linq;
using SA.Common.Models;
using UnityEngine;

public class AndroidActivityResult { }
public class AN_InvitationInboxCloseResult { }

public class GP_TBM_Match
{
	public string Id;
	public int AvailableAutoMatchSlots;
}

public class GP_TBM_UpdateMatchResult : Result
{
	public GP_TBM_Match Match;
}

public class GP_TBM_LoadMatchResult : Result
{
	public GP_TBM_Match Match;
}

public static class GooglePlayInvitationManager
{
	public static event Action<AN_InvitationInboxCloseResult> ActionInvitationInboxClosed;
	internal static void Closed() { Host.Later(() => { if (ActionInvitationInboxClosed != null) ActionInvitationInboxClosed(new AN_InvitationInboxCloseResult()); }); }
}

public class GooglePlayTBM : SA.Common.Pattern.Singleton<GooglePlayTBM>
{
	public static event Action<GP_TBM_UpdateMatchResult> ActionMatchTurnFinished;
	public static event Action<GP_TBM_LoadMatchResult> ActionMatchDataLoaded;
	public static event Action<AndroidActivityResult> ActionMatchCreationCanceled;

	static Error Failure(UM_TBM_Match match)
	{
		string fail = TBM.Matchmaker.FailNextWith;
		TBM.Matchmaker.FailNextWith = null;
		return fail != null || match == null ? new Error(1, fail ?? "Match not found") : null;
	}

	// The turn goes to the next open seat, which an automatch fills.
	public void TakeTrun(string matchId, byte[] matchData, string pendingParticipantId)
	{
		UM_TBM_Match match = TBM.Matchmaker.Find(matchId);
		Error error = Failure(match);
		if (error == null) { match.Data = matchData; match.TurnParticipantId = pendingParticipantId; }
		GP_TBM_UpdateMatchResult result = new GP_TBM_UpdateMatchResult { Error = error, Match = new GP_TBM_Match { Id = matchId } };
		Host.Later(() => { if (ActionMatchTurnFinished != null) ActionMatchTurnFinished(result); });
	}

	public void LoadMatchInfo(string matchId)
	{
		UM_TBM_Match match = TBM.Matchmaker.Find(matchId);
		GP_TBM_LoadMatchResult result = new GP_TBM_LoadMatchResult { Error = Failure(match), Match = new GP_TBM_Match { Id = matchId, AvailableAutoMatchSlots = match == null ? 0 : match.AutoMatchSlots } };
		Host.Later(() => { if (ActionMatchDataLoaded != null) ActionMatchDataLoaded(result); });
	}

	// The player accepts the first invitation waiting, or closes an empty inbox.
	public void ShowInbox()
	{
		UM_TBM_Invite invite = TBM.Matchmaker.Invitations.FirstOrDefault();
		if (invite == null) { GooglePlayInvitationManager.Closed(); return; }
		TBM.Matchmaker.Invitations.Remove(invite);
		TBM.Matchmaker.Found(invite.Match);
	}

	internal static void CancelMatchCreation() { Host.Later(() => { if (ActionMatchCreationCanceled != null) ActionMatchCreationCanceled(new AndroidActivityResult()); }); }
}

public enum GPBoardTimeSpan { ALL_TIME }
public enum GPCollectionType { COLLECTION_PUBLIC, COLLECTION_SOCIAL }

public class GooglePlayResult : Result
{
	public string Message { get { return IsSucceeded ? "OK" : Error.Message; } }
	public string Response { get { return IsSucceeded ? "0" : Error.Code.ToString(); } }
}

public class GooglePlayerTemplate
{
	public string playerId, name, iconImageUrl, hiResImageUrl;
}

public class GPScore
{
	public long LongScore;
	public int Rank;
	public string PlayerId;
}

// One leaderboard as last loaded: scores by rank, from 1.
public class GPLeaderBoard
{
	readonly System.Collections.Generic.List<GPScore> scores;
	readonly string me;
	internal GPLeaderBoard(System.Collections.Generic.List<GPScore> scores, string me) { this.scores = scores; this.me = me; }
	/// <summary>
	/// Span and collection are ignored here, with one list serving every combination, whereas
	/// Android Native keeps a separate score collection for each time span and collection type.
	/// </summary>
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) { return scores.FirstOrDefault(s => s.PlayerId == me); }
	public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection) { return scores.FirstOrDefault(s => s.Rank == rank); }
}

/// <summary>
/// Google Play's game services over the game service's store: the signed-in player's Google profile, other
/// players' profiles, scores, and the auth code and token the service issues, all set by the host.
/// </summary>
public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public static event Action<GooglePlayResult> ActionScoresListLoaded;
	public static event Action<GooglePlayResult, string> ActionServerAuthCodeLoaded;
	public static event Action<string> ActionOAuthTokenLoaded;

	public GooglePlayerTemplate player;
	public string currentAccount = "";
	public readonly System.Collections.Generic.List<GooglePlayerTemplate> Players = new System.Collections.Generic.List<GooglePlayerTemplate>();
	// What the service issues; none means the request fails. Each token request's scopes are kept.
	public string ServerAuthCode, OAuthToken;
	public readonly System.Collections.Generic.List<string> TokenScopes = new System.Collections.Generic.List<string>();
	readonly System.Collections.Generic.Dictionary<string, GPLeaderBoard> loaded = new System.Collections.Generic.Dictionary<string, GPLeaderBoard>();

	/// <summary>
	/// maxResults and span are ignored here and every score is loaded, whereas Android Native asks
	/// Google Play for a page of at most maxResults scores centred on the player.
	/// </summary>
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		UM_GameServiceManager service = UM_GameServiceManager.Instance;
		service.LoadTopScores(leaderboardId, int.MaxValue, UM_TimeSpan.ALL_TIME, collection == GPCollectionType.COLLECTION_SOCIAL ? UM_CollectionType.SOCIAL : UM_CollectionType.PUBLIC);
		Action<UM_LeaderboardResult> got = null;
		got = r =>
		{
			UM_GameServiceManager.ActionScoresListLoaded -= got;
			loaded[leaderboardId] = new GPLeaderBoard(r.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC).Select(s => new GPScore { LongScore = s.LongScore, Rank = s.Rank, PlayerId = s.Player.PlayerId }).ToList(), service.Player.PlayerId);
			if (ActionScoresListLoaded != null) ActionScoresListLoaded(new GooglePlayResult { Error = r.Error });
		};
		UM_GameServiceManager.ActionScoresListLoaded += got;
	}

	public GPLeaderBoard GetLeaderBoard(string leaderboardId) { GPLeaderBoard b; return loaded.TryGetValue(leaderboardId, out b) ? b : null; }

	public GooglePlayerTemplate GetPlayerById(string playerId) { return Players.FirstOrDefault(p => p.playerId == playerId); }

	public void GetGamesServerAuthCode(string clientId)
	{
		string code = ServerAuthCode;
		GooglePlayResult result = new GooglePlayResult { Error = string.IsNullOrEmpty(code) ? new Error(4, "SIGN_IN_REQUIRED") : null };
		Host.Later(() => { if (ActionServerAuthCodeLoaded != null) ActionServerAuthCodeLoaded(result, code); });
	}

	public void LoadToken(string accountName, string scopes)
	{
		TokenScopes.Add(scopes);
		string token = OAuthToken;
		Host.Later(() => { if (ActionOAuthTokenLoaded != null) ActionOAuthTokenLoaded(token); });
	}
}
