namespace Shared
{
	public interface Rewardable
	{
		int GetAmount();

		/// <summary>
		/// One of RewardsType.
		/// </summary>
		string GetType();
	}
}
