/*
 * Shows the names of two players and their monsters; Awake hides the view, and Show sets all four
 * texts before activating, so they are already filled in when the view becomes visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VersusTransition.View
{
	public class VersusTransitionView : Shared.View.View
	{
		[SerializeField] private Text playerName;
		[SerializeField] private Text playerMonster;
		[SerializeField] private Text opponentName;
		[SerializeField] private Text opponentMonster;

		private void Awake()
		{
			Desactivate();
		}

		public void Show(string player, string playerMonsterName, string opponent, string opponentMonsterName)
		{
			playerName.text = player;
			playerMonster.text = playerMonsterName;
			opponentName.text = opponent;
			opponentMonster.text = opponentMonsterName;
			Activate();
		}
	}
}
