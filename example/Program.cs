/*
 * Constructs one of each managed wrapper, subscribes a console printer to some of its events, then
 * calls Module1's Handle and Forward entry points with hand-filled callback structs and UTF-8
 * strings. Each event travels from the module to the wrapper's static _cur and out through the
 * event. The wrappers are built first because the stats and server browser forwards shown reach
 * _cur with no check. Only the lobby forwards test WLobby.inited, which is what the early lobby
 * call shows.
 */
using System;
using cytevan.steam;

// Plays the Steam client's part: it fills callback structs and calls the module's handlers, as
// the client does, and prints each event that the wrappers raise.
internal static unsafe class Program
{
	private static void Main()
	{
		var client = new WClient();
		client.GameOverlayActivated += active => Console.WriteLine($"client: overlay activated {active}");
		client.P2PSessionConnectFail += id => Console.WriteLine($"client: P2P session connect fail {id}");
		client.IPCFailure += () => Console.WriteLine("client: IPC failure");
		var server = new WServer();
		server.Connected += () => Console.WriteLine("server: connected");
		server.AuthCompleted += (auth, id) => Console.WriteLine($"server: auth completed {auth} {id}");
		server.PolicyResponse += vac => Console.WriteLine($"server: policy response {vac}");
		var browser = new WServerBrowser();
		browser.PlayerDetails += (name, score, time) => Console.WriteLine($"browser: player {name} {score} {time}");
		browser.PlayersEndRequest += ok => Console.WriteLine($"browser: players end {ok}");
		browser.ServerRule += (rule, value) => Console.WriteLine($"browser: rule {rule}={value}");
		browser.RulesEndRequest += ok => Console.WriteLine($"browser: rules end {ok}");
		var stats = new WStats();
		stats.UserStatsReceived += (game, result) => Console.WriteLine($"stats: received {game} {result}");
		stats.UserStatsStored += (game, result) => Console.WriteLine($"stats: stored {game} {result}");

		// Before the WLobby exists the module drops lobby callbacks, so this prints nothing.
		var early = new LobbyDataUpdate_t { m_ulSteamIDLobby = 1 };
		Module1.ForwardLobbyDataUpdated(&early);
		// Construction sets WLobby._cur and then inited, so lobby callbacks from here on are
		// forwarded.
		var lobby = new WLobby();
		lobby.LobbyCreated += (result, id, io) => Console.WriteLine($"lobby: created {result} {id} {io}");
		lobby.ChatMsg += (id, user, chat) => Console.WriteLine($"lobby: chat message {id} {user} {chat}");
		lobby.MatchList += (count, io) => Console.WriteLine($"lobby: match list {count} {io}");

		var overlay = new GameOverlayActivated_t { m_bActive = 1 };
		Module1.HandleGameOverlayActivated(null, &overlay);
		Module1.ForwardP2PSessionConnectFail(76561197960287930L);
		Module1.ForwardIPCFailure();

		Module1.ForwardServerConnected();
		var approve = new GSClientApprove_t { m_SteamID = new CSteamID { m_steamid = 76561197960287931uL } };
		Module1.HandleGSClientApprove(null, &approve);
		Module1.ForwardPolicyResponse(true);

		// GetUtf8String reads up to the first zero byte, so each literal carries its own \0; ë
		// takes two UTF-8 bytes and decodes back through Encoding.UTF8 to Zoë.
		fixed (byte* name = Module1.GetUtf8Bytes("Zoë\0"), rule = Module1.GetUtf8Bytes("mp_timelimit\0"), value = Module1.GetUtf8Bytes("30\0"))
		{
			Module1.HandlePlayerDetails(null, (sbyte*)name, 12, 34.5f);
			Module1.HandlePlayersRefreshComplete(null);
			Module1.HandleServerRule(null, (sbyte*)rule, (sbyte*)value);
			Module1.HandleRulesFailedToRespond(null);
		}

		// ForwardUserStatsReceived casts the 64-bit game id to long, so 480 prints as 480 with
		// result 1.
		var received = new UserStatsReceived_t { m_nGameID = 480, m_eResult = 1 };
		Module1.HandleUserStatsReceived(null, &received);
		var stored = new UserStatsStored_t { m_nGameID = 480, m_eResult = 2 };
		Module1.HandleUserStatsStored(null, &stored);

		CLobby native;
		// ForwardLobbyCreated passes m_ulSteamIDLobby to LobbyCreated cast to long; this id is
		// below 2^63, so it prints unchanged with result 1 and ioFailure false.
		var created = new LobbyCreated_t { m_eResult = 1, m_ulSteamIDLobby = 109775240921185490uL };
		Module1.HandleLobbyCreated(&native, &created, false);
		// ForwardLobbyChatMsg passes the chat id as int, so 7 prints as 7 beside both ids.
		var message = new LobbyChatMsg_t { m_ulSteamIDLobby = 109775240921185490uL, m_ulSteamIDUser = 76561197960287931uL, m_iChatID = 7 };
		Module1.HandleLobbyChatMsg(&native, &message);
		var matches = new LobbyMatchList_t { m_nLobbiesMatching = 3 };
		Module1.HandleLobbyMatchList(&native, &matches, false);

		fixed (byte* text = Module1.GetUtf8Bytes("debug: the example is done\n\0"))
		{
			Module1.SteamAPIDebugTextHook(0, (sbyte*)text);
		}
	}
}
