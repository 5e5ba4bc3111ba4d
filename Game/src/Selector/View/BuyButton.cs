/*
 * Shows a price on a button and sets whether it can be bought, switching the images' material and
 * the button's interactable flag together.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Selector.View
{
    public class BuyButton : Shared.View.View
    {
        [SerializeField]
        public Button button;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private Image currencyImage;

        [SerializeField]
        private TextMeshProUGUI currencyAmount;

        [SerializeField]
        private Material disableMaterial;

        public void Show(int amount, bool enable)
        {
            currencyAmount.text = amount.ToString();
            // Null restores the default material, so only a disabled button gets the grey-out
            // material.
            backgroundImage.material = !enable ? disableMaterial : null;
            currencyImage.material = !enable ? disableMaterial : null;
            SetInteractable(enable);
            Activate();
        }

        /// <summary>
        /// Changes clickability alone, leaving the materials and price text unchanged.
        /// </summary>
        public void SetInteractable(bool enable)
        {
            button.interactable = enable;
        }
    }
}
