/*
 * Holds the lobby events and one internal on method per event, each raising its event through ?.
 * so an event with no subscriber does nothing. The newest instance becomes the target of every
 * forwarded lobby callback. Module1's lobby forwards read _cur only after checking inited, so
 * callbacks that come before any WLobby exists are dropped.
 */
using System;

namespace cytevan.steam
{
	/// <summary>
	/// The managed side of CLobby: raises the lobby events.
	/// </summary>
	public class WLobby
	{
		// The wrapper that the module's lobby callbacks reach, once inited is set.
		internal static WLobby _cur;

		/// <summary>
		/// Only ever set, never cleared here, so it stays true after the first construction.
		/// </summary>
		internal static bool inited;

		public event Action<int, bool> MatchList;

		public event Action<long> DataUpdated;

		public event Action<long> DataUpdate;

		public event Action<long> ChatUpdate;

		public event Action<int, long, bool> LobbyCreated;

		public event Action<long, int, bool> LobbyEnter;

		public event Action<long, long, uint, ushort> LobbyGameCreated;

		public event Action<long, long, int> ChatMsg;

		public WLobby()
		{
			// _cur is written before inited, so a forward that finds inited set also finds a
			// wrapper.
			_cur = this;
			inited = true;
		}

		internal void onMatchList(int lobbiesMatching, bool ioFailure)
		{
			MatchList?.Invoke(lobbiesMatching, ioFailure);
		}

		internal void onDataUpdated(long lobby)
		{
			DataUpdated?.Invoke(lobby);
		}

		internal void onDataUpdate(long lobby)
		{
			DataUpdate?.Invoke(lobby);
		}

		internal void onChatUpdate(long lobby)
		{
			ChatUpdate?.Invoke(lobby);
		}

		internal void onLobbyCreated(int result, long lobby, bool ioFailure)
		{
			LobbyCreated?.Invoke(result, lobby, ioFailure);
		}

		internal void onLobbyEnter(long lobby, int response, bool ioFailure)
		{
			LobbyEnter?.Invoke(lobby, response, ioFailure);
		}

		internal void onLobbyGameCreated(long lobby, long server, uint ip, ushort port)
		{
			LobbyGameCreated?.Invoke(lobby, server, ip, port);
		}

		internal void onChatMsg(long lobby, long user, int chatId)
		{
			ChatMsg?.Invoke(lobby, user, chatId);
		}
	}
}
