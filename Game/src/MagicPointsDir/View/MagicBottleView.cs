/*
 * Draws a bottle's points as a fill fraction and as text: 40 points fills 0.4 and reads 40/100.
 */
using MagicPointsDir.Model;
using UnityEngine;
using UnityEngine.UI;

namespace MagicPointsDir.View
{
    public class MagicBottleView : MonoBehaviour
    {
        [SerializeField] private Image fill;
        [SerializeField] private Text points;

        public void SetPoints(int magicPoints)
        {
            fill.fillAmount = (float) magicPoints / MagicPointsRepository.MAX;
            points.text = magicPoints + "/" + MagicPointsRepository.MAX;
        }
    }
}
