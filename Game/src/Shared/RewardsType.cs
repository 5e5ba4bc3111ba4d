/*
 * Holds the reward type string used by reward classes such as CoinsReward.
 */
namespace Shared
{
	public static class RewardsType
	{
		public static readonly string COINS = "COINS";
	}
}
