using System;

namespace cytevan.steam
{
	/// <summary>
	/// The managed side of CClient: raises the Steam client's events.
	/// </summary>
	public class WClient
	{
		// The wrapper that the module's client callbacks reach.
		internal static WClient _cur;

		public event Action IPCFailure;

		public event Action SteamShutdown;

		public event Action<long> P2PSessionConnectFail;

		public event Action<bool> GameOverlayActivated;

		public WClient()
		{
			_cur = this;
		}

		internal void onIPCFailure()
		{
			IPCFailure?.Invoke();
		}

		internal void onSteamShutdown()
		{
			SteamShutdown?.Invoke();
		}

		internal void onP2PSessionConnectFail(long remoteID)
		{
			P2PSessionConnectFail?.Invoke(remoteID);
		}

		internal void onGameOverlayActivated(bool active)
		{
			GameOverlayActivated?.Invoke(active);
		}
	}
}
