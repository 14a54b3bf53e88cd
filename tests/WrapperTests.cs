/*
 * Feeds hand-built callback structs and values into the module's handler methods. It then checks
 * which events fire, in what order and with what values, on a wrapper created in the same test.
 * Each test records through lambdas into a local list or variable, passing a null or local native
 * object. The last test turns off the static WLobby.inited flag to check that lobby events are
 * held back.
 */
using System;
using System.Collections.Generic;
using cytevan.steam;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The Steam client's part: callback structs handed to the module's handlers, with a real
// wrapper subscribed.
public unsafe class WrapperTests
{
	private static byte[] NativeString(string text)
	{
		// The handlers take sbyte* text, so a terminating NUL is added before encoding.
		return Module1.GetUtf8Bytes(text + "\0");
	}

	[Fact]
	public void ClientEventsCarryTheirValues()
	{
		var client = new WClient();
		bool? active = null;
		long remote = 0;
		client.GameOverlayActivated += a => active = a;
		client.P2PSessionConnectFail += id => remote = id;
		// An m_bActive of 1 should reach the subscriber as true.
		var overlay = new GameOverlayActivated_t { m_bActive = 1 };
		Module1.HandleGameOverlayActivated(null, &overlay);
		Module1.ForwardP2PSessionConnectFail(76561197960287930L);
		Assert.True(active);
		Assert.Equal(76561197960287930L, remote);
	}

	[Fact]
	public void AnApprovalIsReportedAsAuthenticatedWithTheClientsId()
	{
		var server = new WServer();
		var events = new List<string>();
		server.AuthCompleted += (auth, id) => events.Add($"auth {auth} {id}");
		server.ConnectFailure += () => events.Add("connect failure");
		var approve = new GSClientApprove_t { m_SteamID = new CSteamID { m_steamid = 76561197960287931uL } };
		// An approval should reach AuthCompleted as true, together with the id from m_SteamID.
		Module1.HandleGSClientApprove(null, &approve);
		Module1.ForwardServerConnectFailure();
		Assert.Equal(new[] { "auth True 76561197960287931", "connect failure" }, events);
	}

	[Fact]
	public void PlayerAndRuleRequestsEndTrueOnCompletionAndFalseOnFailure()
	{
		var browser = new WServerBrowser();
		var events = new List<string>();
		// Invariant formatting writes 34.5 with a dot whatever the current culture.
		browser.PlayerDetails += (name, score, time) => events.Add(FormattableString.Invariant($"player {name} {score} {time}"));
		browser.PlayersEndRequest += ok => events.Add($"players {ok}");
		browser.ServerRule += (rule, value) => events.Add($"rule {rule}={value}");
		browser.RulesEndRequest += ok => events.Add($"rules {ok}");
		fixed (byte* name = NativeString("Zoë"), rule = NativeString("map"), value = NativeString("cp_well"))
		{
			Module1.HandlePlayerDetails(null, (sbyte*)name, 12, 34.5f);
			// Completion ends the player request with true, while the rules failure ends the rules
			// request with false.
			Module1.HandlePlayersRefreshComplete(null);
			Module1.HandleServerRule(null, (sbyte*)rule, (sbyte*)value);
			Module1.HandleRulesFailedToRespond(null);
		}
		Assert.Equal(new[] { "player Zoë 12 34.5", "players True", "rule map=cp_well", "rules False" }, events);
	}

	[Fact]
	public void StatsEventsCarryTheGameIdAndResult()
	{
		var stats = new WStats();
		var events = new List<string>();
		stats.UserStatsReceived += (game, result) => events.Add($"received {game} {result}");
		stats.UserStatsStored += (game, result) => events.Add($"stored {game} {result}");
		var received = new UserStatsReceived_t { m_nGameID = 480, m_eResult = 1 };
		// The two structs hold different game ids and results, which shows that each event takes
		// its own struct's fields.
		var stored = new UserStatsStored_t { m_nGameID = 481, m_eResult = 2 };
		Module1.HandleUserStatsReceived(null, &received);
		Module1.HandleUserStatsStored(null, &stored);
		Assert.Equal(new[] { "received 480 1", "stored 481 2" }, events);
	}

	[Fact]
	public void LobbyEventsCarryTheirValues()
	{
		var lobby = new WLobby();
		var events = new List<string>();
		lobby.LobbyCreated += (result, id, io) => events.Add($"created {result} {id} {io}");
		lobby.LobbyEnter += (id, response, io) => events.Add($"enter {id} {response} {io}");
		lobby.ChatMsg += (id, user, chat) => events.Add($"chat {id} {user} {chat}");
		CLobby native;
		var created = new LobbyCreated_t { m_eResult = 1, m_ulSteamIDLobby = 109775240921185490uL };
		var enter = new LobbyEnter_t { m_ulSteamIDLobby = 109775240921185490uL, m_bLocked = 1, m_EChatRoomEnterResponse = 5 };
		var message = new LobbyChatMsg_t { m_ulSteamIDLobby = 109775240921185490uL, m_ulSteamIDUser = 76561197960287931uL, m_eChatEntryType = 1, m_iChatID = 7 };
		// The bool argument arrives as each event's last value: False here and True for the enter
		// event.
		Module1.HandleLobbyCreated(&native, &created, false);
		Module1.HandleLobbyEnter(&native, &enter, true);
		Module1.HandleLobbyChatMsg(&native, &message);
		Assert.Equal(new[] { "created 1 109775240921185490 False", "enter 109775240921185490 5 True", "chat 109775240921185490 76561197960287931 7" }, events);
	}

	[Fact]
	public void NothingReachesTheLobbyBeforeItIsInitedButTheMatchListFlagIsCleared()
	{
		var lobby = new WLobby();
		int delivered = 0;
		lobby.MatchList += (count, io) => delivered++;
		lobby.DataUpdate += id => delivered++;
		lobby.LobbyGameCreated += (id, server, ip, port) => delivered++;
		// Restored in finally so that later tests see an inited lobby.
		WLobby.inited = false;
		try
		{
			// The native lobby's first byte is set to 1 as the match-list flag. The handler should
			// clear it even though no event is delivered.
			byte* native = stackalloc byte[sizeof(CLobby)];
			*native = 1;
			var matches = new LobbyMatchList_t { m_nLobbiesMatching = 3 };
			var update = new LobbyDataUpdate_t { m_ulSteamIDLobby = 1 };
			var game = new LobbyGameCreated_t { m_ulSteamIDLobby = 1 };
			Module1.HandleLobbyMatchList((CLobby*)native, &matches, false);
			Module1.HandleLobbyDataUpdate((CLobby*)native, &update);
			Module1.HandleLobbyGameCreated((CLobby*)native, &game);
			Assert.Equal(0, delivered);
			Assert.Equal(0, *native);
		}
		finally
		{
			WLobby.inited = true;
		}
	}
}
