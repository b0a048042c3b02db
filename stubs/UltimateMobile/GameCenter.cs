// Stand-in for iOS Native's Game Center turn-based parts that the game names; nothing raises them here.
using System;
using SA.Common.Models;

public class GK_TBM_Match
{
	public string Id;
}

public class GK_TBM_MatchInitResult : Result
{
	public GK_TBM_Match Match;
}

public static class GameCenter_TBM
{
	public static event Action<GK_TBM_MatchInitResult> ActionMatchFound;
	public static void PrintMatchInfo(GK_TBM_Match match) { UnityEngine.Debug.Log("Match: " + match.Id); }
}
