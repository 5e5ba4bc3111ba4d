/*
 * Value object for a coin reward, holding its amount and the coins reward type.
 */
using Shared;

namespace Search.Model
{
	public class CoinsReward : Rewardable
	{
		private int amount;
		private readonly string type = RewardsType.COINS;


		public CoinsReward(int amount)
		{
			this.amount = amount;
		}

		public int GetAmount()
		{
			return amount;
		}

		public string GetType()
		{
			return type;
		}
	}
}
