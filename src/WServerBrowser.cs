using System;

namespace cytevan.steam
{
	/// <summary>
	/// The managed side of CServerBrowser: raises the server list, player and rule events.
	/// </summary>
	public class WServerBrowser
	{
		// The wrapper that the module's server browser callbacks reach.
		internal static WServerBrowser _cur;

		public event Action<int> ServerFailedToRespond;

		public event Action RefreshComplete;

		public event Action<string, int, float> PlayerDetails;

		public event Action<bool> PlayersEndRequest;

		public event Action<string, string> ServerRule;

		public event Action<bool> RulesEndRequest;

		public WServerBrowser()
		{
			_cur = this;
		}

		internal void onServerFailedToRespond(int iServer)
		{
			ServerFailedToRespond?.Invoke(iServer);
		}

		internal void onRefreshComplete()
		{
			RefreshComplete?.Invoke();
		}

		internal void onPlayerDetails(string name, int score, float timePlayed)
		{
			PlayerDetails?.Invoke(name, score, timePlayed);
		}

		internal void _onPlayersEndRequest(bool ok)
		{
			PlayersEndRequest?.Invoke(ok);
		}

		internal void onServerRule(string rule, string value)
		{
			ServerRule?.Invoke(rule, value);
		}

		internal void _onRulesEndRequest(bool ok)
		{
			RulesEndRequest?.Invoke(ok);
		}
	}
}
