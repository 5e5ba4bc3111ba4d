/*
 * Builds Monster values from the cost table and PlayerPrefs; Unlock stores a flag for the type and
 * raises OnUnlock.
 */
using System;
using System.Collections.Generic;
using Monsters.Model;
using Translator;
using UnityEngine;
using Utils.Extensions;

namespace Monsters.Services
{
	/// <summary>
	/// The monsters and their costs; the first is free and unlocked, unlocks are kept in
	/// PlayerPrefs.
	/// </summary>
	public class MonsterService
	{
		private static readonly Dictionary<MonsterType, int> Costs = new Dictionary<MonsterType, int>
		{
			{MonsterType.SLIME, 0},
			{MonsterType.ROCK_GOLEM, 100},
			{MonsterType.FIRE_DRAKE, 200},
			{MonsterType.SNOW_YETI, 300},
			{MonsterType.SEA_KRAKEN, 400},
			{MonsterType.SUN_PHOENIX, 500}
		};

		public event Action<MonsterType> OnUnlock = _ => { };

		public Monster GetByType(MonsterType type)
		{
			var cost = Costs[type];
			// A cost of 0 means always unlocked; any other monster stays locked until the int
			// under monster. plus its type name is nonzero, as Unlock sets 1.
			var locked = cost > 0 && PlayerPrefs.GetInt("monster." + type) == 0;
			// The name's translation key is the camel-case form of the type name.
			return new Monster(type, TranslatorService.Get(type.ToString().ToCamelCase()), cost, locked);
		}

		public void Unlock(MonsterType type)
		{
			PlayerPrefs.SetInt("monster." + type, 1);
			OnUnlock(type);
		}
	}
}
