/*
 * Shows a carousel of monster slots with left, right, play and buy buttons, a username field,
 * confetti effects and a modal animator. Awake hides the view and turns button clicks into the
 * public events; a listener then calls back Right, Left, the button toggles or the animations. The
 * index field is shared by Right, Left and GetSelectedMonster, so the selected monster follows the
 * arrow presses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ads;
using Monsters.View;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Extensions;

namespace Selector.View
{

	public class SelectorView : Shared.View.View, IBannerShower
	{
		[SerializeField] private List<SlotView> slots;
		[SerializeField] private Button leftButton;
		[SerializeField] private Button rightButton;
		[SerializeField] private Button playButton;
		[SerializeField] private BuyButton buyButton;
		[SerializeField] private InputField usernameField;
		[SerializeField] private List<VFXScript> confettis;
		[SerializeField] private Animator modalAnimator;

		public event Action OnPlayAction;
		public event Action OnRightAction;
		public event Action OnLeftAction;
		public event Action OnBuyAction;

		private int index;
		private List<AnimatorStateInfo> slotsState;
		
		private void Awake()
		{
			Desactivate();
			OnPlay().Do(_ => OnPlayAction()).Subscribe();
			OnBuy().Do(_ => OnBuyAction()).Subscribe();
			// Arrow clicks pass through ThrottleFirst, so further clicks on that arrow within 0.4
			// seconds of a handled one are dropped, which limits how fast the carousel moves.
			OnRight().ThrottleFirst(TimeSpan.FromSeconds(.4)).Do(_ => OnRightAction()).Subscribe();
			OnLeft().ThrottleFirst(TimeSpan.FromSeconds(.4)).Do(_ => OnLeftAction()).Subscribe();
		}

		public void Right()
		{
			// Cycle gets the index before it is incremented, while Left decrements first: Right
			// from 3 reads 3 and leaves 4, and a following Left moves back to 3 and reads 3. Only
			// the first six slots yielded get the animation trigger.
			slots.Cycle(index++).Take(6).ForEach(slot => { slot.Previous(); });
		}

		public void Left()
		{
			slots.Cycle(--index).Take(6).ForEach(slot => { slot.Next(); });
		}

		public string GetUsername()
		{
			// Empty text falls back to the name Player.
			return usernameField.text != string.Empty ? usernameField.text : "Player";
		}

		public void SetUsername(string username)
		{
			usernameField.text = username;
		}

		public List<MonsterView> GetMonsters()
		{
			return slots.Select(slot => slot.GetMonster()).ToList();
		}

		public MonsterView GetSelectedMonster()
		{
			// The selected slot is the first one yielded by Cycle at index plus two.
			return slots.Cycle(index + 2).First().GetMonster();
		}

		public void ShowPlayButton()
		{
			playButton.gameObject.SetActive(true);
			buyButton.Desactivate();
		}

		public void ShowBuyButton(int amount, bool enabled)
		{
			playButton.gameObject.SetActive(false);
			buyButton.Show(amount, enabled);
		}

		private IObservable<Unit> OnPlay()
		{
			return playButton.OnClickAsObservable();
		}

		private IObservable<Unit> OnLeft()
		{
			return leftButton.OnClickAsObservable();
		}

		private IObservable<Unit> OnRight()
		{
			return rightButton.OnClickAsObservable();
		}

		private IObservable<Unit> OnBuy()
		{
			return buyButton.button.OnClickAsObservable();
		}

		public void SetButtonsEnable(bool enable)
		{
			playButton.interactable = enable;
			rightButton.interactable = enable;
			leftButton.interactable = enable;
			buyButton.SetInteractable(enable);
		}

		public void ShowConfettis()
		{
			confettis.ForEach(vfx => vfx.Show());
		}

		public void HideUp()
		{
			modalAnimator.SetTrigger("hide");
		}

		public void Appear()
		{
			modalAnimator.SetTrigger("show");
		}

		public bool ShouldShowBanner()
		{
			return true;
		}

		public BannerPlacement GetPlacement()
		{
			return BannerPlacement.SelectorScreen;
		}
	}

}
