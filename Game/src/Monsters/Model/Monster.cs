/*
 * A snapshot of one monster as MonsterService built it: type, translated name, cost and whether it
 * was locked then; its fields never change, so an unlock needs a fresh one.
 */
namespace Monsters.Model
{
	public class Monster
	{
		private readonly MonsterType type;
		private readonly string name;
		private readonly int cost;
		private readonly bool locked;

		public Monster(MonsterType type, string name, int cost, bool locked)
		{
			this.type = type;
			this.name = name;
			this.cost = cost;
			this.locked = locked;
		}

		public string GetName()
		{
			return name;
		}

		public MonsterType GetType()
		{
			return type;
		}

		public int GetCost()
		{
			return cost;
		}

		public bool IsLocked()
		{
			return locked;
		}

		/// <summary>
		/// Always the opposite of IsLocked.
		/// </summary>
		public bool IsUnlocked()
		{
			return !locked;
		}
	}
}
