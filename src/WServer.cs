using System;

namespace cytevan.steam
{
	/// <summary>
	/// The managed side of CServer: raises the game server's events.
	/// </summary>
	public class WServer
	{
		// The wrapper that the module's game-server callbacks reach.
		internal static WServer _cur;

		public event Action Connected;

		public event Action ConnectFailure;

		public event Action Disconnected;

		public event Action<bool> PolicyResponse;

		public event Action<bool, long> AuthCompleted;

		public event Action<long> P2PSessionConnectFail;

		public WServer()
		{
			_cur = this;
		}

		internal void onConnected()
		{
			Connected?.Invoke();
		}

		internal void onConnectFailure()
		{
			ConnectFailure?.Invoke();
		}

		internal void onDisconnected()
		{
			Disconnected?.Invoke();
		}

		internal void onPolicyResponse(bool bVAC)
		{
			PolicyResponse?.Invoke(bVAC);
		}

		internal void onAuthCompleted(bool bAuth, long clientID)
		{
			AuthCompleted?.Invoke(bAuth, clientID);
		}

		internal void onP2PSessionConnectFail(long clientID)
		{
			P2PSessionConnectFail?.Invoke(clientID);
		}
	}
}
