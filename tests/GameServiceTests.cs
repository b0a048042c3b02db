/*
 * Runs the game-service, leaderboard, achievement, popup, analytics and sharing actions of
 * PlayMaker and checks three things: the values they write to FSM variables, the events they fire,
 * and what the static recorders collected. xUnit builds a new instance for each test, so the
 * constructor reseeds the shared service every time: a device account, three players with one
 * friend, and empty popup, share and analytics records. Tests that need a signed-in player call
 * SignIn first, and tests that read scores call Scores to build a board. Tests that wait on a
 * reply advance one Host.Frame before they assert.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using SA.Analytics.Google;
using UnityEngine;
using Xunit;

public class GameServiceTests : HostTest
{
	readonly UM_GameServiceManager service;
	/// <summary>
	/// The three fixed players. Only g2 is also in FriendIDs, and the friend and leaderboard tests
	/// depend on that.
	/// </summary>
	readonly UM_Player me = new UM_Player("g1", "Ann Lee"), bo = new UM_Player("g2", "Bo Ray"), cy = new UM_Player("g3", "Cy");

	/// <summary>
	/// This runs before every test. The static popup press, shown popups, sent shares and analytics
	/// client are reset here so that records from one test never show up in the next.
	/// </summary>
	public GameServiceTests()
	{
		service = UM_GameServiceManager.Instance;
		service.DeviceAccount = me;
		service.Players.AddRange(new[] { me, bo, cy });
		service.FriendIDs.Add("g2");
		MNPopup.Press = null;
		MNPopup.Shown.Clear();
		UM_ShareUtility.Sent.Clear();
		Manager.Client = new Client();
	}

	static FsmEvent Ev(string name) { return new FsmEvent(name); }

	/// <summary>
	/// Sets the two fields the signed-in tests depend on: the current player becomes the device
	/// account, and ConnectionSate becomes CONNECTED.
	/// </summary>
	void SignIn() { service.Player = me; service.ConnectionSate = UM_ConnectionState.CONNECTED; }

	void Scores(string board, params long[] scores)
	{
		// Pairs the players in the order g1, g2, g3 with the scores by position and replaces any
		// earlier board of that name. Scores("board", 120, 500, 90) gives g1 120, g2 500 and g3
		// 90. Passing fewer than three scores makes the index lookup throw.
		service.Leaderboards[board] = new[] { me, bo, cy }.Select((p, i) => new { p, i }).ToDictionary(x => x.p.PlayerId, x => scores[x.i]);
	}

	[Fact]
	public void GameServiceSignInConnectsThenTheStatusSaysSo()
	{
		gameServiceStatus status = new gameServiceStatus { connected = Ev("ONLINE"), notConnected = Ev("OFFLINE") };
		// The status runs before any sign-in, so the first event recorded is OFFLINE.
		PlayMakerFSM fsm = Run(status);
		gameServiceSignIn signIn = new gameServiceSignIn { connect = Ev("CONNECTED"), disconnect = Ev("DISCONNECTED"), gameServiceID = new FsmString(), gameServiceName = new FsmString() };
		Run(fsm, signIn);
		// A second sign-in on the same FSM adds no event, because the expected list holds
		// CONNECTED only once.
		Run(fsm, signIn);
		Host.Frame();
		Assert.Equal(new[] { "g1", "Ann Lee" }, new[] { signIn.gameServiceID.Value, signIn.gameServiceName.Value });
		// Run again after the frame, the status now reports ONLINE.
		Run(fsm, status);
		Assert.Equal(new[] { "OFFLINE", "CONNECTED", "ONLINE" }, fsm.Events);
	}

	[Fact]
	public void GameServiceSignInSkipsKindlesAndReportsAFailedSignIn()
	{
		string model = SystemInfo.deviceModel;
		// The sign-in is expected to refuse this device model string with DISCONNECTED. The real
		// model is restored right after, so the later sign-ins run on the usual model.
		SystemInfo.deviceModel = "Amazon KFGIWI";
		PlayMakerFSM kindle = Run(new gameServiceSignIn { connect = Ev("CONNECTED"), disconnect = Ev("DISCONNECTED"), gameServiceID = new FsmString(), gameServiceName = new FsmString() });
		SystemInfo.deviceModel = model;
		// With no device account, the next sign-in fails and leaves the service DISCONNECTED.
		service.DeviceAccount = null;
		gameServiceSignIn signIn = new gameServiceSignIn { connect = Ev("CONNECTED"), disconnect = Ev("DISCONNECTED"), gameServiceID = new FsmString(), gameServiceName = new FsmString() };
		PlayMakerFSM failed = Run(signIn);
		Host.Frame();
		Assert.Equal(new[] { "DISCONNECTED", "DISCONNECTED" }, new[] { kindle.Events.Single(), failed.Events.Single() });
		Assert.Equal(UM_ConnectionState.DISCONNECTED, service.ConnectionSate);
		service.DeviceAccount = me;
		// After the account is restored, entering again on the same FSM connects, so a failed
		// sign-in leaves nothing behind that blocks a retry.
		Run(failed, signIn);
		Host.Frame();
		Assert.Equal(new[] { "DISCONNECTED", "CONNECTED" }, failed.Events);
	}

	[Fact]
	public void FriendsLoadWithTheirNamesOrFailWhenOffline()
	{
		getNativeFriends friends = new getNativeFriends { friendCount = new FsmInt(), IDArray = new FsmArray(), failed = Ev("FAILED"), success = Ev("FRIENDS") };
		// Before SignIn, the friends action fails at once.
		PlayMakerFSM offline = Run(friends);
		SignIn();
		// This run shares the first action's output variables, so the assert below reads what the
		// online run wrote: one friend, g2.
		PlayMakerFSM online = Run(new getNativeFriends { friendCount = friends.friendCount, IDArray = friends.IDArray, failed = Ev("FAILED"), success = Ev("FRIENDS") });
		Assert.Equal(new object[] { 1, "g2" }, new object[] { friends.friendCount.Value, friends.IDArray.Values.Single() });
		getNativeFriendInfo info = new getNativeFriendInfo { friendID = "g2", name = new FsmString(), continuous = false };
		Run(info);
		Assert.Equal("Bo Ray", info.name.Value);
		// FailNextWith spoils only one call: the first gameServiceGetFriends fails and the one
		// after it loads.
		service.FailNextWith = "Network error";
		PlayMakerFSM failed = Run(new gameServiceGetFriends { success = Ev("LOADED"), fail = Ev("FAILED") });
		PlayMakerFSM loaded = Run(new gameServiceGetFriends { success = Ev("LOADED"), fail = Ev("FAILED") });
		Assert.Equal(new[] { "FAILED", "FRIENDS", "FAILED", "LOADED" }, new[] { offline, online, failed, loaded }.Select(f => f.Events.Single()));
	}

	[Fact]
	public void LoadsLeftBeforeTheirReplyHearNothingLater()
	{
		SignIn();
		Scores("board", 120, 500, 90);
		nativeScoreboard board = new nativeScoreboard();
		// Reset runs before the fields are assigned, so the defaults it applies do not overwrite
		// them.
		board.Reset();
		board.androidBoard = "board"; board.boardSize = 2; board.friendsOnly = false; board.playerRef = new FsmInt(); board.failed = Ev("FAILED"); board.success = Ev("OK");
		// Each FSM is expected to record only BACK, so a reply that arrives after its state has
		// been left raises no event.
		PlayMakerFSM[] fsms = EnteredThenLeft(new gameServiceGetFriends { success = Ev("LOADED"), fail = Ev("FAILED") }, board,
			new getNativeFriends { friendCount = new FsmInt(), IDArray = new FsmArray(), failed = Ev("FAILED"), success = Ev("FRIENDS") });
		Host.Frame();
		Assert.All(fsms, f => Assert.Equal(new[] { "BACK" }, f.Events));
	}

	[Fact]
	public void GetNativeFriendInfoWaitsForAPlayerTheServiceLearnsLater()
	{
		getNativeFriendInfo info = new getNativeFriendInfo { friendID = "g9", name = new FsmString(), continuous = true };
		PlayMakerFSM fsm = Fsm();
		// With continuous set and g9 still unknown, the state stays active across a frame instead
		// of finishing.
		fsm.EnterState(info);
		Host.Frame();
		Assert.True(fsm.StateActive);
		// Once the service knows g9, the next frame fills in the name and ends the state.
		service.Players.Add(new UM_Player("g9", "Di"));
		Host.Frame();
		Assert.Equal("Di", info.name.Value);
		Assert.False(fsm.StateActive);
	}

	[Fact]
	public void AchievementActionsWorkOnTheStoredProgressOnlyWhenSignedIn()
	{
		achievementGetProgress progress = new achievementGetProgress { achievementID = "loops", percentage = -1f };
		// While signed out, unlock, increment and read do nothing: the progress keeps its -1
		// starting value and no achievement is stored.
		Run(new achievementUnlock { achievementID = "first" }, new achievementIncrement { achievementID = "loops", percentage = 30f }, progress);
		Assert.Equal(-1f, progress.percentage.Value);
		Assert.Empty(service.Achievements);
		SignIn();
		// Increments of 30 and 80 on the same achievement read back as 100, the same value the
		// unlocked achievement holds.
		Run(new achievementUnlock { achievementID = "first" }, new achievementIncrement { achievementID = "loops", percentage = 30f }, new achievementIncrement { achievementID = "loops", percentage = 80f },
			new achievementReveal { achievementID = "secret" }, progress, new achievementMenu());
		Assert.Equal(new[] { 100f, 100f }, new[] { service.Achievements["first"], progress.percentage.Value });
		Assert.Equal(new[] { "secret" }, service.RevealedAchievements);
		// Reset all brings the progress read back down to 0.
		Run(new achievementResetAll(), progress);
		Assert.Equal(0f, progress.percentage.Value);
		// Only the achievement menu is recorded as shown UI.
		Assert.Equal(new[] { "Achievements" }, service.ShownUI);
	}

	[Fact]
	public void AScoreSubmittedComesBackAsScoreAndRank()
	{
		SignIn();
		Scores("Longest", 0, 500, 90);
		leaderboardRetreiveScore score = new leaderboardRetreiveScore { leaderboardID = "Longest", score = new FsmInt() };
		leaderboardRetreiveRank rank = new leaderboardRetreiveRank { leaderboardID = "Longest", rank = new FsmInt() };
		// The board starts the local player at 0. Submitting 120 and then 100 leaves 120, the
		// higher of the two, and with g2's 500 above it the rank is 2. The menu with an ID shows
		// that board, while the one with an empty ID shows the list of all boards.
		Run(new leaderboardSubmitScore { leaderboardID = "Longest", score = 120 }, new leaderboardSubmitScore { leaderboardID = "Longest", score = 100 }, score, rank, new leaderboardMenu { leaderboardID = "Longest" }, new leaderboardMenu { leaderboardID = "" });
		Assert.Equal(new[] { 120, 2 }, new[] { score.score.Value, rank.rank.Value });
		leaderboardAdvancedRetreiveScore advanced = new leaderboardAdvancedRetreiveScore { leaderboardID = "Longest", score = new FsmInt() };
		Run(advanced);
		// The advanced read returns the same 120.
		Assert.Equal(120, advanced.score.Value);
		Assert.Equal(new[] { "Leaderboard Longest", "Leaderboards" }, service.ShownUI);
	}

	[Fact]
	public void LeaderboardListsHoldFriendsAroundMeOrTheTopPlayers()
	{
		SignIn();
		Scores("Longest", 120, 500, 90);
		GameObject owner = new GameObject("Owner");
		// The three array lists the action fills must already exist on the owner before it runs.
		foreach (string list in new[] { "Scores", "Names", "IDs" }) List(owner, list);
		// Only g2 is a friend, so the list holds g2's 500 and then the local 120, and g3's 90 is
		// left out. localID reports g1.
		getLeaderBoard friends = new getLeaderBoard { leaderboardID = "Longest", Size = 8, dataOwner = owner, scores = "Scores", names = "Names", IDs = "IDs", localID = new FsmString(), success = Ev("OK"), fail = Ev("FAILED") };
		PlayMakerFSM fsm = Run(friends);
		Assert.Equal(new object[] { 500, 120 }, GameScene.Proxy(owner, "Scores").arrayList.ToArray());
		Assert.Equal(new object[] { "Bo Ray", "Ann Lee" }, GameScene.Proxy(owner, "Names").arrayList.ToArray());
		Assert.Equal("g1", friends.localID.Value);
		Run(fsm, new getSoloLeaderBoard { leaderboardID = "Longest", Size = 2, dataOwner = owner, scores = "Scores", IDs = "IDs", success = Ev("OK"), fail = Ev("FAILED") });
		Assert.Equal(new object[] { "g1", "g2" }, GameScene.Proxy(owner, "IDs").arrayList.ToArray());
		// A board with no scores fails.
		Run(fsm, new getSoloLeaderBoard { leaderboardID = "Empty", Size = 2, dataOwner = owner, scores = "Scores", IDs = "IDs", success = Ev("OK"), fail = Ev("FAILED") });
		// Naming an array list that was never created also fails.
		Run(fsm, new getSoloLeaderBoard { leaderboardID = "Longest", Size = 2, dataOwner = owner, scores = "Scores", IDs = "Missing", success = Ev("OK"), fail = Ev("FAILED") });
		// The next request fails, so the same friends action that succeeded before now reports
		// FAILED.
		service.FailNextWith = "Timeout";
		Run(fsm, friends);
		Assert.Equal(new[] { "OK", "OK", "FAILED", "FAILED", "FAILED" }, fsm.Events);
	}

	[Fact]
	public void NativeScoreboardShowsTheBoardAboveThePlayerWithNamesAndPictures()
	{
		SignIn();
		Scores("board", 120, 500, 90);
		GooglePlayManager gp = GooglePlayManager.Instance;
		// Pictures come from the GooglePlayManager player records, and only g2 has one, so only g2
		// gets a URL.
		gp.Players.Add(new GooglePlayerTemplate { playerId = "g2", name = "Bo Ray", iconImageUrl = "http://pics/g2" });
		PlayMakerFSM fsm = Fsm("Board");
		foreach (string list in new[] { "Scores", "Names", "Pics" }) List(fsm.gameObject, list);
		nativeScoreboard board = new nativeScoreboard();
		board.Reset();
		// A board of size 2 holds 500 and then 120. Only the first word of the other player's
		// display name is kept, and the local player's name and picture slots stay empty.
		board.androidBoard = "board"; board.boardSize = 2; board.friendsOnly = false; board.scoreArray = "Scores"; board.nameArray = "Names"; board.pictureArray = "Pics";
		board.playerRef = new FsmInt(); board.failed = Ev("FAILED"); board.success = Ev("OK");
		Run(fsm, board);
		Assert.Equal(new object[] { 500, 120 }, GameScene.Proxy(fsm.gameObject, "Scores").arrayList.ToArray());
		Assert.Equal(new object[] { "Bo", "" }, GameScene.Proxy(fsm.gameObject, "Names").arrayList.ToArray());
		Assert.Equal(new object[] { "http://pics/g2", "" }, GameScene.Proxy(fsm.gameObject, "Pics").arrayList.ToArray());
		// playerRef is the local player's position in that list: index 0 is g2's 500 and index 1
		// is the local 120.
		Assert.Equal(1, board.playerRef.Value);
		// Once disconnected, the same board action fails.
		service.ConnectionSate = UM_ConnectionState.DISCONNECTED;
		Run(fsm, board);
		Assert.Equal(new[] { "OK", "FAILED" }, fsm.Events);
	}

	[Fact]
	public void AuthCodeTokenAndAvatarComeFromGooglePlay()
	{
		GooglePlayManager gp = GooglePlayManager.Instance;
		gp.ServerAuthCode = "4/auth-code";
		gp.OAuthToken = "ya29.token";
		gp.player = new GooglePlayerTemplate { playerId = "g1", hiResImageUrl = "http://pics/g1-large" };
		getAuthorizationCode code = new getAuthorizationCode { webClientAppID = "client-1", AuthorizationCode = new FsmString(), success = Ev("CODE") };
		getOAuthToken token = new getOAuthToken { oAuthToken = new FsmString(), scopes = new FsmString[] { "email", "profile" }, success = Ev("TOKEN") };
		getGoogleAvatarURL avatar = new getGoogleAvatarURL { googleURL = "none" };
		PlayMakerFSM fsm = Run(code, token, avatar);
		// The code and token are requested twice on one FSM, yet the final event list holds CODE
		// and TOKEN once each.
		Run(fsm, code, token);
		Host.Frame();
		// With no code or token available, the actions never send CODE.
		gp.ServerAuthCode = gp.OAuthToken = null;
		PlayMakerFSM refused = Run(new getAuthorizationCode { webClientAppID = "client-1", AuthorizationCode = new FsmString(), success = Ev("CODE") }, new getOAuthToken { oAuthToken = new FsmString(), scopes = new FsmString[0], success = Ev("TOKEN") });
		Host.Frame();
		Assert.DoesNotContain("CODE", refused.Events);
		Assert.Equal(new[] { "4/auth-code", "ya29.token", "none" }, new[] { code.AuthorizationCode.Value, token.oAuthToken.Value, avatar.googleURL.Value });
		// Each token request records its scope as "oauth2:" followed by the scopes joined with a
		// space. The empty scope array leaves just the prefix.
		Assert.Equal(new[] { "oauth2:email profile", "oauth2:email profile", "oauth2:" }, gp.TokenScopes);
		SignIn();
		// The avatar URL keeps its given value while signed out. After SignIn it becomes the
		// player's hi-res URL.
		Run(fsm, avatar);
		Assert.Equal("http://pics/g1-large", avatar.googleURL.Value);
		Assert.Equal(new[] { "CODE", "TOKEN" }, fsm.Events);
	}

	[Fact]
	public void PopUpAndDialogueReportTheButtonPressed()
	{
		popUp note = new popUp { title = "Hi", message = "Welcome", OK = "OK", OK_Event = Ev("CLOSED") };
		PlayMakerFSM fsm = Run(note);
		Host.Frame();
		dialogue ask = new dialogue { Title = "Quit?", Message = "Leave the game?", Yes = "Yes", No = "No", YesEvent = Ev("YES"), NoEvent = Ev("NO") };
		// Press chooses the button the popup answers with. A null press gives the same NO event as
		// pressing No.
		MNPopup.Press = "Yes";
		Run(fsm, ask);
		MNPopup.Press = "No";
		Run(fsm, ask);
		MNPopup.Press = null;
		Run(fsm, ask);
		Assert.Equal(new[] { "CLOSED", "YES", "NO", "NO" }, fsm.Events);
		// Each popup is recorded as title|message, and Distinct folds the repeated dialogue into
		// one entry.
		Assert.Equal(new[] { "Hi|Welcome", "Quit?|Leave the game?" }, MNPopup.Shown.Distinct());
	}

	[Fact]
	public void ThePreloaderShowsAndHides()
	{
		Run(new showPreloader { Title = "Loading", Message = "Please wait" });
		// The preloader is recorded as title|message while it shows, and hiding it clears it to
		// null.
		Assert.Equal("Loading|Please wait", MNP.Preloader);
		Run(new hidePreloader());
		Assert.Null(MNP.Preloader);
	}

	[Fact]
	public void DemoBlockerStopsOnlineGamesInTheDemo()
	{
		// If no global Demo bool is defined, entering the blocker throws, so the variable must
		// exist first.
		Assert.Throws<System.NullReferenceException>(() => Fsm().EnterState(new demoBlocker()));
		FsmBool demo = FsmVariables.GlobalVariables.Define<FsmBool>("Demo");
		PlayMakerFSM full = Run(new demoBlocker { isDemoEvent = Ev("DEMO"), notDemoEvent = Ev("FULL") });
		demo.Value = true;
		MNPopup.Press = "OK";
		// In demo mode the blocker shows a popup with an empty title and that message, then fires
		// DEMO.
		PlayMakerFSM blocked = Run(new demoBlocker { isDemoEvent = Ev("DEMO"), notDemoEvent = Ev("FULL") });
		Assert.Equal(new[] { "FULL", "DEMO" }, new[] { full.Events.Single(), blocked.Events.Single() });
		Assert.Equal("|Online play is not available in the demo.", MNPopup.Shown.Single());
	}

	[Fact]
	public void AnalyticsHitsAreSentOnlyOutsideTheDemo()
	{
		FsmBool demo = FsmVariables.GlobalVariables.Define<FsmBool>("Demo");
		// Hits are recorded as kind|category|action|label|value. With sendValue false, the value
		// sent is -1 whatever val holds.
		Run(new GA_EventHit { category = "Game", action = "Won", label = "Last", sendValue = true, val = 3 }, new GA_EventHit { category = "Game", action = "Quit", label = "", sendValue = false, val = 9 }, new GA_ScreenHit { screenName = "Menu" });
		demo.Value = true;
		// Once Demo is true, neither hit type is recorded.
		Run(new GA_EventHit { category = "Game", action = "Won", label = "Last", sendValue = true, val = 3 }, new GA_ScreenHit { screenName = "Menu" });
		Assert.Equal(new[] { "event|Game|Won|Last|3", "event|Game|Quit||-1", "screen|Menu" }, Manager.Client.Hits);
	}

	[Fact]
	public void PushRegistrationTestMailsTheDeviceID()
	{
		UM_NotificationController.Instance.DevicePushId = "push-123";
		pushRegistrationTest registration = new pushRegistrationTest { Success_Event = Ev("OK"), Failure_Event = Ev("FAILED"), mailID = true };
		PlayMakerFSM registered = Run(registration);
		// Entering again on the same FSM still gives a single OK and a single mail.
		Run(registered, registration);
		Host.Frame();
		UM_NotificationController.Instance.DevicePushId = null;
		// With no push ID the action fires FAILED and nothing is mailed.
		PlayMakerFSM refused = Run(new pushRegistrationTest { Success_Event = Ev("OK"), Failure_Event = Ev("FAILED"), mailID = true });
		Host.Frame();
		Assert.Equal(new[] { "OK", "FAILED" }, new[] { registered.Events.Single(), refused.Events.Single() });
		Assert.Equal(new[] { "Mail|Device ID|push-123|developer@studio.example" }, UM_ShareUtility.Sent);
	}

	[Fact]
	public void SocialSharingAndSendEmailShareWhatTheyAreGiven()
	{
		Texture2D pic = new Texture2D(4, 4);
		// A shared image adds its size, 4x4, to the record, while a null image adds nothing.
		Run(new socialSharing { shareType = Share.Twitter, shareTitle = "T", shareMessage = "I won!", shareImage = new FsmTexture { Value = pic } },
			new socialSharing { shareType = Share.Media, shareTitle = "Board", shareMessage = "Look", shareImage = null });
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<Camera>().targetTexture = new RenderTexture(8, 6, 16);
		Screen.width = 32; Screen.height = 24;
		// With a camera, the mail carries the size of its render texture, 8x6. With screenShot set
		// and no camera, it takes the screen size, 32x24. With neither, no image is added.
		Run(new sendEmail { subject = "Hi", body = "Text", address = "a@b.example", camera = new FsmGameObject(), screenShot = false },
			new sendEmail { subject = "Board", body = "See", address = "a@b.example", camera = cam, screenShot = false },
			new sendEmail { subject = "Screen", body = "See", address = "a@b.example", camera = new FsmGameObject(), screenShot = true });
		// RenderTexture.active is back to null after the captures.
		Assert.Null(RenderTexture.active);
		Assert.Equal(new[] { "Twitter|I won!|4x4", "Media|Board|Look", "Mail|Hi|Text|a@b.example", "Mail|Board|See|a@b.example|8x6", "Mail|Screen|See|a@b.example|32x24" }, UM_ShareUtility.Sent);
	}
}
