/*
 * One selector slot's monster: its type is set in the inspector, and the methods swap its picture,
 * name, material and animation.
 */
using Monsters.Model;
using Translator;
using UnityEngine;
using UnityEngine.UI;
using Utils.Extensions;

namespace Monsters.View
{
	/// <summary>
	/// A monster in a selector slot: picture, name, and its idle animation.
	/// </summary>
	public class MonsterView : MonoBehaviour
	{
		[SerializeField] private MonsterType type;
		[SerializeField] private Image picture;
		[SerializeField] private Text monsterName;
		[SerializeField] private Animator animator;
		[SerializeField] private Material disableMaterial;

		public MonsterType GetType()
		{
			return type;
		}

		public void ShowEnable(bool enable)
		{
			// A null material gives the Image its default look; a disabled slot gets
			// disableMaterial instead.
			picture.material = enable ? null : disableMaterial;
		}

		public void SetAnimated(bool animated)
		{
			animator.enabled = animated;
		}

		public void SetMonsterPicture(MonsterType monsterType)
		{
			// Pictures load from the Monsters resources folder by the type's camel-case name, the
			// same key SetMonsterName translates.
			picture.sprite = Resources.Load<Sprite>("Monsters/" + monsterType.ToString().ToCamelCase());
		}

		public void SetMonsterName(MonsterType monsterType)
		{
			monsterName.text = TranslatorService.Get(monsterType.ToString().ToCamelCase());
		}
	}
}
