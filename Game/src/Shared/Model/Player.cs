/*
 * Pairs a user with their monster, as passed to the versus transition and game screens.
 */
using Monsters.Model;
using Users.Model;

namespace Shared.Model
{
	public class Player
	{
		private readonly User user;
		private readonly Monster monster;

		public Player(User user, Monster monster)
		{
			this.user = user;
			this.monster = monster;
		}

		public User GetUser()
		{
			return user;
		}

		public Monster GetMonster()
		{
			return monster;
		}
	}
}
