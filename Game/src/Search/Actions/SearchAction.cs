/*
 * Runs a made-up matchmaking search: Execute shows the search view, waits SEARCH_TIME after the
 * view emits, and builds an opponent with a random name from the repository, the given score and
 * the monster of a random type. It then waits for the view to hide and emits that opponent.
 */
using System;
using System.Linq;
using Monsters.Model;
using Monsters.Services;
using Search.Infraestructure;
using Search.View;
using Shared.Model;
using UniRx;
using Users.Model;
using Utils.Extensions;

namespace Search.Actions {
    /// <summary>
    /// Matchmaking against the bot: after the search time an opponent of the same score comes, with
    /// a name from the repository and any monster.
    /// </summary>
    public class SearchAction {
        private static readonly TimeSpan SEARCH_TIME = TimeSpan.FromSeconds(2);

        private readonly SearchView view;
        private readonly UsernameRepository usernameRepository;
        private readonly MonsterService monsterService;

        public SearchAction(SearchView view, UsernameRepository usernameRepository, MonsterService monsterService) {
            this.view = view;
            this.usernameRepository = usernameRepository;
            this.monsterService = monsterService;
        }

        public IObservable<Player> Execute(int score) {
            return view.Show()
                .Delay(SEARCH_TIME)
                .Select(_ => new Player(new User(usernameRepository.GetRandom(), score), RandomMonster()))
                .SelectMany(opponent => view.Hide().Select(_ => opponent));
        }

        private Monster RandomMonster() {
            // Lists every MonsterType value and picks one with Random, whose both-ends RandomInt
            // covers indexes 0 to Count - 1.
            return monsterService.GetByType(Enum.GetValues(typeof(MonsterType)).Cast<MonsterType>().ToList().Random());
        }
    }
}
