namespace Users.Model
{
	/// <summary>
	/// What every metrics event says of the user.
	/// </summary>
	public class MetricsUserProfile
	{
		private readonly string username;
		private readonly int gold;
		private readonly int score;

		public MetricsUserProfile(string username, int gold, int score)
		{
			this.username = username;
			this.gold = gold;
			this.score = score;
		}

		public string GetUsername()
		{
			return username;
		}

		public int GetGold()
		{
			return gold;
		}

		public int GetScore()
		{
			return score;
		}
	}
}
