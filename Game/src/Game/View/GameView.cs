/*
 * Drives the match screen: the two boards, the players' names and monsters, the clock and the
 * ready/go intro. The view starts deactivated in Awake and reports the app going to background
 * through onApplicationBackground. Each call to GetInput builds a new InputManager from every
 * Input component on this object.
 */
using System;
using System.Linq;
using Shared.View;
using Monsters.Model;
using Translator;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class GameView : Shared.View.View
    {



        [SerializeField]
        public BoardView userBoard;
        
        [SerializeField]
        public BoardView opponentBoard;

        [SerializeField]
        Text time;

        [SerializeField]
        Text readyText;
        
        [SerializeField]
        Text readyTextBack;

        [SerializeField]
        Animator readyAnimator;
        
        [SerializeField]
        PlayerView playerOne;
        
        [SerializeField]
        PlayerView playerTwo;

        public Action onApplicationBackground;


        void Awake()
        {
            Desactivate();
        }
        
        void OnApplicationPause(bool pauseStatus)
        {
            // Only pausing fires the callback; resuming passes false and does nothing.
            if (pauseStatus)
            {
                onApplicationBackground?.Invoke();
            }
        }

        public void SetPlayer(string playerName, MonsterType playerMonster)
        {
            playerOne.SetUsername(playerName);
            playerOne.SetMonster(playerMonster);
        }

        public void SetOpponent(string playerName, MonsterType playerMonster)
        {
            playerTwo.SetUsername(playerName);
            playerTwo.SetMonster(playerMonster);
        }

        public InputManager GetInput()
        {
            return new InputManager(GetComponents<Input>().ToList());
        }
        
        public void SetTime(int remainingTime)
        {
            // Seconds are zero-padded, so 125 gives 2:05.
            var seconds = remainingTime % 60;
            var minutes = remainingTime / 60;
            time.text = $"{minutes}:{seconds:00}";
        }
        
        public IObservable<Unit> ShowReady()
        {
            // A cold sequence: nothing happens until it is subscribed. It shows ready for one
            // second, then turns the animator object off and on so the animator plays again from
            // its start state. It then shows go for half a second and hides it, about 1.5 seconds
            // in all.
            return Observable.ReturnUnit()
                .Do(_ => { readyAnimator.gameObject.SetActive(true); })
                .Do(_ => { readyText.text = TranslatorService.Get("ready"); })
                .Do(_ => { readyTextBack.text = TranslatorService.Get("ready"); })
                .Delay(TimeSpan.FromSeconds(1))
                .Do(_ => { readyAnimator.gameObject.SetActive(false); })
                .Do(_ => { readyAnimator.gameObject.SetActive(true); })
                .Do(_ => { readyText.text = TranslatorService.Get("go"); })
                .Do(_ => { readyTextBack.text = TranslatorService.Get("go"); })
                .Delay(TimeSpan.FromSeconds(.5))
                .Do(_ => { readyAnimator.gameObject.SetActive(false); });
        }


        public void Destroy()
        {
            Destroy(gameObject);
        }

    }

}
