/*
 * Serializable block that shows a player's name and swaps their Animator controller to match a
 * monster type.
 */
using Monsters.Model;
using TMPro;
using UnityEngine;
using Utils.Extensions;

namespace Shared.View
{
	[System.Serializable]
	internal class PlayerView
	{
		[SerializeField] private TextMeshProUGUI name;
		[SerializeField] private Animator animator;

		public void SetUsername(string userName)
		{
			name.text = userName;
		}

		public void SetMonster(MonsterType monsterType)
		{
			var type = monsterType.ToString().ToCamelCase();
			// The converted type name is used as both folder and asset name. A missing asset, or
			// one that is not a controller, leaves the controller null through the as cast.
			var path = "Animations/Monsters/" + type + "/" + type;
			animator.runtimeAnimatorController = Resources.Load(path) as RuntimeAnimatorController;
		}
	}
}
