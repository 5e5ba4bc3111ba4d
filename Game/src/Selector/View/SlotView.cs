/*
 * Slot in the selector carousel that plays previous and next triggers on its own Animator and
 * exposes its monster view.
 */
using Monsters.View;
using UnityEngine;

namespace Selector.View
{

	public class SlotView : MonoBehaviour
	{
		[SerializeField] private MonsterView monsterView;

		public void Previous()
		{
			GetComponent<Animator>().SetTrigger("previous");
		}

		public void Next()
		{
			GetComponent<Animator>().SetTrigger("next");
		}

		public MonsterView GetMonster()
		{
			return monsterView;
		}
	}

}
