namespace Monsters.Model
{
	/// <summary>
	/// One a selector slot, in slot order.
	/// </summary>
	public enum MonsterType
	{
		SLIME,
		ROCK_GOLEM,
		FIRE_DRAKE,
		SNOW_YETI,
		SEA_KRAKEN,
		SUN_PHOENIX
	}
}
