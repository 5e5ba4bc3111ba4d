namespace Monsters.Model
{
	/// <summary>
	/// The monsters a player can pick, each in a selector slot, from the free one to the dearest.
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
