// Stand-in for Ultimate Mobile's turn-based multiplayer (TBM.Matchmaker and the UM_TBM_* types): an in-memory store of
// matches. The host sets up the other players' side (a match they made, their turns, a decline) through the
// Matchmaker's own stand-in members; replies and events arrive on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Models;
using UnityEngine;

// A participant status; both spellings the game uses name the same value, and it prints as "Declined".
public struct UM_TBM_ParticipantStatus
{
	readonly string name;
	UM_TBM_ParticipantStatus(string name) { this.name = name; }
	public static readonly UM_TBM_ParticipantStatus Joined = new UM_TBM_ParticipantStatus("Joined"),
		Declined = new UM_TBM_ParticipantStatus("Declined"), DECLINED = Declined;
	public static bool operator ==(UM_TBM_ParticipantStatus a, UM_TBM_ParticipantStatus b) { return a.name == b.name; }
	public static bool operator !=(UM_TBM_ParticipantStatus a, UM_TBM_ParticipantStatus b) { return a.name != b.name; }
	public override bool Equals(object o) { return o is UM_TBM_ParticipantStatus s && s == this; }
	public override int GetHashCode() { return (name ?? "").GetHashCode(); }
	public override string ToString() { return name; }
}

// A participant's result; FORFEIT and Forfeit are the same value.
public struct UM_TBM_Outcome
{
	readonly string name;
	UM_TBM_Outcome(string name) { this.name = name; }
	public static readonly UM_TBM_Outcome None = new UM_TBM_Outcome("None"), WON = new UM_TBM_Outcome("Won"), LOST = new UM_TBM_Outcome("Lost"),
		TIED = new UM_TBM_Outcome("Tied"), FORFEIT = new UM_TBM_Outcome("Forfeit"), Forfeit = FORFEIT;
	public static bool operator ==(UM_TBM_Outcome a, UM_TBM_Outcome b) { return a.name == b.name; }
	public static bool operator !=(UM_TBM_Outcome a, UM_TBM_Outcome b) { return a.name != b.name; }
	public override bool Equals(object o) { return o is UM_TBM_Outcome s && s == this; }
	public override int GetHashCode() { return (name ?? "").GetHashCode(); }
	public override string ToString() { return name; }
}

public enum UM_TBM_MatchStatus { Active, Completed }

public class UM_TBM_Participant : UM_PhotoHolder
{
	public string Id, Playerid, DisplayName;
	public UM_TBM_ParticipantStatus Status = UM_TBM_ParticipantStatus.Joined;
	public UM_TBM_Outcome Outcome = UM_TBM_Outcome.None;

	public UM_TBM_Participant(string id, string playerId, string displayName) { Id = id; Playerid = playerId; DisplayName = displayName; }
}

public class UM_TMB_ParticipantResult
{
	public string ParticipantId;
	public UM_TBM_Outcome Outcome;
	public UM_TMB_ParticipantResult(string participantId, UM_TBM_Outcome outcome) { ParticipantId = participantId; Outcome = outcome; }
}

public class UM_TBM_Match
{
	public string Id;
	public byte[] Data = new byte[0];
	public UM_TBM_MatchStatus Status = UM_TBM_MatchStatus.Active;
	public List<UM_TBM_Participant> Participants = new List<UM_TBM_Participant>();
	// Whose turn it is, and the open seats an automatch may still fill.
	public string TurnParticipantId;
	public int AutoMatchSlots;

	public UM_TBM_Participant LocalParticipant { get { return Participants.FirstOrDefault(p => p.Playerid == TBM.Matchmaker.LocalPlayerId); } }
	public bool IsLocalPlayerTurn { get { return LocalParticipant != null && TurnParticipantId == LocalParticipant.Id; } }
}

public class UM_TBM_Invite
{
	public UM_TBM_Match Match;
}

public class UM_TBM_MatchResult : Result
{
	public UM_TBM_Match Match;
}

public class UM_TBM_MatchesLoadResult : Result
{
	public List<UM_TBM_Match> Matches = new List<UM_TBM_Match>();
	public List<UM_TBM_Invite> Invitations = new List<UM_TBM_Invite>();
}

namespace TBM
{
	public static class Matchmaker
	{
		public static event Action<UM_TBM_MatchResult> MatchFoundEvent, MatchUpdatedEvent, MatchLoadedEvent, TurnEndedEvent;
		public static event Action<UM_TBM_MatchesLoadResult> MatchesListLoadedEvent;
		public static event Action MatchesListUpdated;

		// The service's side, set by the host.
		public static string LocalPlayerId = "", LocalPlayerName = "";
		public static readonly List<UM_TBM_Match> Matches = new List<UM_TBM_Match>();
		public static readonly List<UM_TBM_Invite> Invitations = new List<UM_TBM_Invite>();
		// Whom the find-match screen brings in; null means the player cancels it.
		public static List<UM_TBM_Participant> Invitees = new List<UM_TBM_Participant>();
		public static int Group;
		// When set, the next request fails with this message.
		public static string FailNextWith;

		public static void Reset()
		{
			LocalPlayerId = LocalPlayerName = "";
			Matches.Clear();
			Invitations.Clear();
			Invitees = new List<UM_TBM_Participant>();
			Group = 0;
			FailNextWith = null;
			MatchFoundEvent = MatchUpdatedEvent = MatchLoadedEvent = TurnEndedEvent = null;
			MatchesListLoadedEvent = null;
			MatchesListUpdated = null;
		}

		internal static UM_TBM_Match Find(string matchId) { return Matches.FirstOrDefault(m => m.Id == matchId); }

		static void Reply(Func<Action<UM_TBM_MatchResult>> handlers, UM_TBM_Match match)
		{
			UM_TBM_MatchResult result = new UM_TBM_MatchResult { Match = match };
			if (FailNextWith != null || match == null) { result.Error = new Error(1, FailNextWith ?? "Match not found"); FailNextWith = null; }
			Host.Later(() => { Action<UM_TBM_MatchResult> h = handlers(); if (h != null) h(result); });
		}

		static void Updated(UM_TBM_Match match)
		{
			Reply(() => MatchUpdatedEvent, match);
			Host.Later(() => { if (MatchesListUpdated != null) MatchesListUpdated(); });
		}

		public static void TakeTurn(string matchId, byte[] data, UM_TBM_Participant nextParticipant)
		{
			UM_TBM_Match match = Find(matchId);
			if (match != null && FailNextWith == null) { match.Data = data; match.TurnParticipantId = nextParticipant.Id; }
			Reply(() => TurnEndedEvent, match);
		}

		public static void FinishMatch(string matchId, byte[] matchData, UM_TMB_ParticipantResult[] results)
		{
			UM_TBM_Match match = Find(matchId);
			if (match != null && FailNextWith == null)
			{
				match.Data = matchData;
				match.Status = UM_TBM_MatchStatus.Completed;
				foreach (UM_TMB_ParticipantResult r in results)
					match.Participants.First(p => p.Id == r.ParticipantId).Outcome = r.Outcome;
			}
			Updated(match);
		}

		public static void LoadMatch(string matchId) { Reply(() => MatchLoadedEvent, Find(matchId)); }

		public static void LoadMatchesInfo()
		{
			// Matches the local player has joined; a match still waiting as an invitation is listed only there.
			UM_TBM_MatchesLoadResult result = new UM_TBM_MatchesLoadResult { Matches = Matches.Where(m => m.LocalParticipant != null && !Invitations.Any(i => i.Match == m)).ToList(), Invitations = Invitations.ToList() };
			if (FailNextWith != null) { result = new UM_TBM_MatchesLoadResult { Error = new Error(1, FailNextWith) }; FailNextWith = null; }
			Host.Later(() => { if (MatchesListLoadedEvent != null) MatchesListLoadedEvent(result); });
		}

		// A new match with the same players, the local player to move.
		public static void Rematch(string matchId)
		{
			UM_TBM_Match old = Find(matchId), match = null;
			if (old != null)
			{
				match = CreateMatch(old.Id + "-rematch", old.Participants.Select(p => new UM_TBM_Participant(p.Id, p.Playerid, p.DisplayName)).ToArray());
				match.TurnParticipantId = match.LocalParticipant.Id;
			}
			Reply(() => MatchFoundEvent, match);
		}

		public static void SetGroup(int group) { Group = group; }

		// The find-match screen: the local player, the invitees the host set and open automatch seats up to min.
		public static void ShowNativeFindMatchUI(int minPlayers, int maxPlayers)
		{
			if (Invitees == null) { GooglePlayTBM.CancelMatchCreation(); return; }
			List<UM_TBM_Participant> seats = new List<UM_TBM_Participant> { new UM_TBM_Participant("p_1", LocalPlayerId, LocalPlayerName) };
			seats.AddRange(Invitees);
			UM_TBM_Match match = CreateMatch("match-" + (Matches.Count + 1), seats.ToArray());
			match.TurnParticipantId = "p_1";
			match.AutoMatchSlots = Math.Max(0, minPlayers - seats.Count);
			Reply(() => MatchFoundEvent, match);
		}

		internal static void Found(UM_TBM_Match match) { Reply(() => MatchFoundEvent, match); }

		/// <summary>The host's part: a match that exists on the service, as another player made it.</summary>
		public static UM_TBM_Match CreateMatch(string matchId, params UM_TBM_Participant[] participants)
		{
			UM_TBM_Match match = new UM_TBM_Match { Id = matchId, Participants = participants.ToList() };
			Matches.Add(match);
			return match;
		}

		/// <summary>The host's part: another player takes a turn.</summary>
		public static void TakeTurnAs(string matchId, string data, string nextParticipantId)
		{
			UM_TBM_Match match = Find(matchId);
			match.Data = System.Text.Encoding.ASCII.GetBytes(data);
			match.TurnParticipantId = nextParticipantId;
			Updated(match);
		}

		/// <summary>The host's part: a participant declines the match.</summary>
		public static void Decline(string matchId, string participantId)
		{
			UM_TBM_Match match = Find(matchId);
			match.Participants.First(p => p.Id == participantId).Status = UM_TBM_ParticipantStatus.Declined;
			Updated(match);
		}
	}
}
