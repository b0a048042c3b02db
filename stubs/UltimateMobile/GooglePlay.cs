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
