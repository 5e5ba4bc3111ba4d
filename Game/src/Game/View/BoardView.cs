/*
 * Groups the scene references for one player's board and hands them out through getters. The Set
 * methods only fire Animator triggers: alert and normal on the board animator, and winning, normal
 * and losing on the character animator. These names must match trigger parameters in those
 * controllers.
 */
using Game.Boards;
using MagicPointsDir.View;
using UnityEngine;

namespace Game.View
{
    public class BoardView : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the Inspector. Nothing here writes these fields, so the getters return
        /// whatever was wired.
        /// </summary>
        [SerializeField]
        Storage storage;
        
        [SerializeField]
        NextBlockView nextBlockView;

        [SerializeField]
        Animator character;
        
        [SerializeField]
        GameObject field;
        
        [SerializeField]
        Animator animator;


        [SerializeField]
        MagicBottleView magicBottleView;

        public void SetAlert()
        {
            animator.SetTrigger("alert");
        }

        public void SetNormal()
        {
            animator.SetTrigger("normal");
        }


        public NextBlockView GetNextBlock()
        {
            return nextBlockView;
        }

        public GameObject GetField()
        {
            return field;
        }

        public Storage GetStorage()
        {
            return storage;
        }
        
        public void SetWinningCharacter()
        {
            character.SetTrigger("winning");
        }
        
        public void SetNormalCharacter()
        {
            character.SetTrigger("normal");
        }
        
        public void SetLosingCharacter()
        {
            character.SetTrigger("losing");
        }

        public MagicBottleView GetMagicBottleView()
        {
            return magicBottleView;
        }
    }

}
