using System.Runtime.InteropServices;

namespace cytevan.steam
{
	/// <summary>
	/// Six 16-byte callback members, declared in this order at 0, 16 … 80. A callback member holds
	/// its vtable pointer, a flags byte at 8 and the callback id at 12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 96)]
	internal struct CClient
	{
		internal struct CCallbackInternal_OnLobbyGameCreated { }

		internal struct CCallbackInternal_OnAvatarImageLoaded { }

		internal struct CCallbackInternal_OnP2PSessionConnectFail { }

		internal struct CCallbackInternal_OnIPCFailure { }

		internal struct CCallbackInternal_OnSteamShutdown { }

		internal struct CCallbackInternal_OnGameOverlayActivated { }
	}

	/// <summary>
	/// Nine callback members, declared in this order at 0, 16 … 128.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 144)]
	internal struct CServer
	{
		internal struct CCallbackInternal_OnSteamServersConnected { }

		internal struct CCallbackInternal_OnSteamServersConnectFailure { }

		internal struct CCallbackInternal_OnSteamServersDisconnected { }

		internal struct CCallbackInternal_OnPolicyResponse { }

		internal struct CCallbackInternal_OnGSClientApprove { }

		internal struct CCallbackInternal_OnGSClientDeny { }

		internal struct CCallbackInternal_OnGSClientKick { }

		internal struct CCallbackInternal_OnP2PSessionRequest { }

		internal struct CCallbackInternal_OnP2PSessionConnectFail { }
	}

	internal struct CStats
	{
		internal struct CCallbackInternal_OnUserStatsReceived { }

		internal struct CCallbackInternal_OnUserStatsStored { }
	}

	/// <summary>
	/// A flag byte at 0, six callback members at 8, 24 … 88, then three 40-byte call results: es
	/// at 104, er at 144 and eq at 184. A call result is a callback member followed by the call
	/// handle at 16, the object and the member function.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 224)]
	internal struct CLobby
	{
		internal struct CCallbackInternal_OnDataUpdatedCallback { }

		internal struct CCallbackInternal_OnGameServerCreated { }

		internal struct CCallbackInternal_OnPersonaStateChange { }

		internal struct CCallbackInternal_OnDataUpdate { }

		internal struct CCallbackInternal_OnChatUpdate { }

		internal struct CCallbackInternal_OnChatMsg { }
	}

	internal struct CServerBrowser { }

	internal struct CSteamID
	{
		internal ulong m_steamid;
	}

	internal struct LobbyMatchList_t
	{
		internal uint m_nLobbiesMatching;
	}

	internal struct LobbyDataUpdate_t
	{
		internal ulong m_ulSteamIDLobby;
	}

	internal struct LobbyChatUpdate_t
	{
		internal ulong m_ulSteamIDLobby;
	}

	internal struct LobbyGameCreated_t
	{
		internal ulong m_ulSteamIDLobby;
		internal ulong m_ulSteamIDGameServer;
		internal uint m_unIP;
		internal ushort m_usPort;
	}

	internal struct AvatarImageLoaded_t { }

	internal struct GameOverlayActivated_t
	{
		internal byte m_bActive;
	}

	internal struct GSClientApprove_t
	{
		internal CSteamID m_SteamID;
	}

	internal struct UserStatsReceived_t
	{
		internal ulong m_nGameID;
		internal int m_eResult;
	}

	internal struct UserStatsStored_t
	{
		internal ulong m_nGameID;
		internal int m_eResult;
	}

	internal struct PersonaStateChange_t { }

	internal struct LobbyCreated_t
	{
		internal int m_eResult;
		internal ulong m_ulSteamIDLobby;
	}

	internal struct LobbyEnter_t
	{
		internal ulong m_ulSteamIDLobby;
		internal uint m_rgfChatPermissions;
		internal byte m_bLocked;
		internal uint m_EChatRoomEnterResponse;
	}

	internal struct LobbyChatMsg_t
	{
		internal ulong m_ulSteamIDLobby;
		internal ulong m_ulSteamIDUser;
		internal byte m_eChatEntryType;
		internal uint m_iChatID;
	}

	internal struct gameserveritem_t { }

	internal struct servernetadr_t { }

	internal struct MatchMakingKeyValuePair_t { }

	internal struct ISteamMatchmaking { }

	internal struct ISteamMatchmakingServers { }

	internal struct ISteamRemoteStorage { }

	internal struct ISteamUserStats { }

	internal struct ISteamNetworking { }

	internal struct ISteamGameServer { }

	internal struct ISteamFriends { }

	internal struct ISteamUser { }

	internal struct ISteamApps { }

	internal struct ISteamUtils { }

	internal struct ISteamClient { }

	internal enum EServerMode { }

	internal enum EMatchMakingServerResponse { }
}
