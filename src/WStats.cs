using System;

namespace cytevan.steam
{
	/// <summary>
	/// The managed side of CStats: raises the user stats events.
	/// </summary>
	public class WStats
	{
		// The wrapper that the module's stats callbacks reach.
		internal static WStats _cur;

		public event Action<long, int> UserStatsReceived;

		public event Action<long, int> UserStatsStored;

		public WStats()
		{
			_cur = this;
		}

		internal void onUserStatsReceived(long gameId, int result)
		{
			UserStatsReceived?.Invoke(gameId, result);
		}

		internal void onUserStatsStored(long gameId, int result)
		{
			UserStatsStored?.Invoke(gameId, result);
		}
	}
}
