/*
 * Holds a player's name and score; the name can be changed after creation, while the score stays
 * fixed for the object's life.
 */
namespace Users.Model
{
	public class User
	{
		private string username;
		private readonly int score;

		public User(string username, int score)
		{
			this.username = username;
			this.score = score;
		}

		public string GetUsername()
		{
			return username;
		}

		public void SetUsername(string username)
		{
			this.username = username;
		}

		public int GetScore()
		{
			return score;
		}
	}
}
