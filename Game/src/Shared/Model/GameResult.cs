/*
 * Outcome of a match: its status, its duration and the rewards it yields.
 */
using System.Collections.Generic;
using Game.Model;
using Search.Model;

namespace Shared.Model
{
	public class GameResult
	{
		private readonly GameStatus gameStatus;
		private readonly int duration;

		public GameResult(GameStatus gameStatus, int duration)
		{
			this.gameStatus = gameStatus;
			this.duration = duration;
		}

		public GameStatus GetStatus()
		{
			return gameStatus;
		}

		public int GetDuration()
		{
			return duration;
		}

		public bool DidLost()
		{
			return gameStatus == GameStatus.LOSE;
		}

		public bool DidWin()
		{
			return gameStatus == GameStatus.WIN;
		}

		public bool DidDraw()
		{
			return gameStatus == GameStatus.DRAW;
		}

		public List<Rewardable> GetRewards()
		{
			// Each outcome gives one coins reward: 100 for a win and 0 for a loss. A draw gives
			// 50, and so does any status that is neither win nor lose, because the draw branch is
			// the fallback.
			return DidWin()
				? GetWinRewards()
				: DidLost()
					? GetLoseRewards()
					: GetDrawRewards();
		}

		private List<Rewardable> GetLoseRewards()
		{
			return new List<Rewardable>
			{
				new CoinsReward(0)
			};
		}

		private List<Rewardable> GetWinRewards()
		{
			return new List<Rewardable>
			{
				new CoinsReward(100)
			};
		}

		private List<Rewardable> GetDrawRewards()
		{
			return new List<Rewardable>
			{
				new CoinsReward(50)
			};
		}
	}
}
