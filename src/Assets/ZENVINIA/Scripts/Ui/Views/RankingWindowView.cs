using UnityEngine;
using System.Collections.Generic;

namespace ZENVINIA
{
	public class RankingWindowView : WindowView
	{
		/// <summary>List of ChallengeRankingPanels.</summary>
		public ScrollableList rankingsList;

		public void ShowRankings(Ranking[] rankings)
		{
			List<Ranking> list = rankings == null ? new List<Ranking>() : new List<Ranking>(rankings);

			rankingsList.SetValue(list);
			rankingsList.ScrollTo(list.FindIndex(x => x.id == ZENVINIARequests.playerID), true);
		}
	}
}
