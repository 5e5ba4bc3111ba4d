/*
 * Drives the whole game the way a player does, through World: each test starts from the splash
 * scene, clicks buttons, waits engine time, and then checks the text dump that "look" prints, the
 * analytics events and user properties recorded by Amplitude, and private presenter state reached
 * by reflection. World.Start clears PlayerPrefs, events, ads and scene roots, so every test calls
 * it or StartMatch first and runs from a fresh state. Helpers find the user's Storage and label
 * text by scene path each time they are called, so they see the objects that exist at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Infraestructure;
using Game.Model;
using Game.Presentation;
using GoogleMobileAds.Api;
using MagicPointsDir.Factory;
using Model;
using NextBlocks.Presentation;
using UnityEngine;
using UnityEngine.UI;
using Users.Model;
using Users.Service;

// What a player does, as the player meets it: the host's scenes, the Main start class, clicks
// and time.
public class PlayThroughTests
{
    /// <summary>
    /// Looks the storage up afresh on each call, so it keeps working after a new match builds a new
    /// board.
    /// </summary>
    static Storage UserStorage()
    {
        return World.Find("userBoard/storage").GetComponent<Storage>();
    }

    /// <summary>
    /// Stores the gems one at a time, in argument order.
    /// </summary>
    static void Store(Storage storage, params Gem[] gems)
    {
        gems.ToList().ForEach(storage.Store);
    }

    /// <summary>
    /// Reads a label's current text; World.Find throws if no scene root has the path.
    /// </summary>
    static string Text(string path)
    {
        return World.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void SkippingTheTutorialShowsTheSelectorWithItsBanner()
    {
        World.Start();
        Assert.Contains("tutorialView/stepText", World.Do("wait 0.5", "look"));
        // No banner exists while the tutorial is showing.
        Assert.Empty(BannerView.Made);

        World.Do("click skipButton", "wait 0.1");

        // Event returns the most recent event with that name, so this reads the step of the skip
        // that was just logged.
        Assert.Equal(1, World.Event("nav_skip_tutorial")["step"]);
        Assert.Contains("selectorView/playButton [button]", World.Look());
        Assert.DoesNotContain("tutorialView", World.Look());
        // Assert.Single checks that exactly one banner was made and returns it for the checks
        // below.
        var banner = Assert.Single(BannerView.Made);
        Assert.True(banner.Visible);
        Assert.Equal(AdPosition.Bottom, banner.Position);
        Assert.Equal(true, World.Event("mon_banner")["success"]);
        // Asserts that exactly one mon_banner event was logged, not one per view.
        Assert.Single(World.Events(), "mon_banner");

        World.Do("click playButton", "wait 9");
        // The same banner object is hidden once play has started.
        Assert.False(banner.Visible);
    }

    [Fact]
    public void AFailedBannerLoadIsReported()
    {
        World.Start();
        // Set after World.Start, because Start resets the failure count to 0; the next banner load
        // fails once.
        BannerView.FailuresToCome = 1;
        World.Do("click skipButton", "wait 0.1");
        Assert.Equal(false, World.Event("mon_banner")["success"]);
    }

    [Fact]
    public void BrowsingShowsCostsAndBuyingSpendsGoldAndUnlocks()
    {
        World.Start();
        World.Do("click skipButton", "wait 1.5", "click leftButton");
        // From the selector's start, one left click shows an entry costing 500.
        Assert.Contains("buyButton/currencyAmount: 500", World.Look());
        World.Do("wait 0.5", "click rightButton");
        // Right from there returns to the starting monster, which is playable; one more right
        // reaches a locked one costing 100.
        Assert.Contains("selectorView/playButton [button]", World.Look());
        World.Do("wait 0.5", "click rightButton");
        var look = World.Look();
        Assert.Contains("buyButton/currencyAmount: 100", look);
        Assert.Contains("buyButton/button [button]", look);
        Assert.DoesNotContain("playButton", look);

        World.Do("click buyButton/button");
        Assert.Contains("buyModalView/monsterName: Rock Golem", World.Look());
        Assert.Contains("nav_buy_modal", World.Events());
        World.Do("click confirmButton");

        look = World.Look();
        // Starting gold is 100, so paying 100 leaves 0, and the analytics gold property follows
        // it.
        Assert.Contains("inventoryView/gold: 0", look);
        Assert.Contains("selectorView/playButton [button]", look);
        Assert.Equal("Rock Golem", World.Event("ecn_unlock_monster")["name"]);
        Assert.Equal(0, Amplitude.Instance.userProperties["gold"]);

        World.Do("wait 0.5", "click rightButton");
        look = World.Look();
        Assert.Contains("buyButton/currencyAmount: 200", look);
        // The next monster costs 200; with 0 gold no buy button is shown.
        Assert.DoesNotContain("buyButton/button [button]", look);
        // Two lefts return to the monster just bought, which now offers Play instead of Buy.
        World.Do("wait 0.5", "click leftButton", "wait 0.5", "click leftButton");
        Assert.Contains("selectorView/playButton [button]", World.Look());
    }

    [Fact]
    public void OfflineBuyAndPlayShowAnErrorThatCloses()
    {
        World.Start();
        // Going offline only after the selector is up makes Play, not the tutorial, the action
        // that meets the missing connection.
        World.Do("click skipButton", "wait 1.5", "offline", "click playButton");
        Assert.Contains("errorModalView/message: No internet connection", World.Look());
        World.Do("click acceptButton", "wait 10");
        Assert.DoesNotContain("errorModalView", World.Look());
        // Even after 10 s, no match was created behind the accepted error.
        Assert.DoesNotContain("Game(Clone)", World.Look());

        World.Do("click rightButton", "click buyButton/button");
        // Buying while offline also shows the error and does not open the buy modal.
        Assert.Contains("errorModalView/message", World.Look());
        Assert.DoesNotContain("buyModalView", World.Look());
    }

    [Fact]
    public void PlayingSavesTheNameSearchesAndStartsTheMatch()
    {
        World.Start();
        World.Do("click skipButton", "wait 1.5", "click playButton");
        Assert.True(World.Find("searchView").activeSelf);
        World.Do("wait 3.2");
        // The search view goes away after a little over three seconds.
        Assert.False(World.Find("searchView").activeSelf);
        // An empty name is saved as "Player".
        Assert.Equal("Player", new UserService().Load().GetUsername());
        Assert.Contains("versusTransitionView/playerName: Player", World.Look());
        // Slime is the monster the player starts with.
        Assert.Contains("versusTransitionView/playerMonster: Slime", World.Look());

        World.Do("wait 6");
        Assert.Equal("Slime", World.Event("gpy_start_game")["name"]);
        Assert.Equal("Player", Amplitude.Instance.userProperties["username"]);
        Assert.Equal(100, Amplitude.Instance.userProperties["gold"]);
        Assert.DoesNotContain("versusTransitionView", World.Look());
        // Both falling pieces are captured now, so the later check is about these same pieces and
        // not ones spawned afterwards.
        var pieces = new[] { World.User().GetFalling().Value, World.Opponent().GetFalling().Value };

        World.Do("wait 10");
        Assert.All(pieces, piece => Assert.True(piece.collided));
        // The clock counts down from five minutes, so after these waits it shows 4:50.
        Assert.Equal("4:50", Text("Game(Clone)/time"));
    }

    [Fact]
    public void TheUsersButtonsMoveCycleAndDropThePiece()
    {
        World.StartMatch();
        var piece = World.User().GetFalling().Value;
        // Gem types ordered bottom to top, for comparing after the cycle.
        var types = piece.GetGems().OrderBy(gem => gem.GetY()).Select(gem => gem.GetType()).ToList();

        World.Do("click moveLeftButton");
        // The piece spawns in column 0, so one left puts it at -1 and two rights then put it at 1.
        Assert.Equal(-1, piece.GetX());
        World.Do("click moveRightButton", "click moveRightButton");
        Assert.Equal(1, piece.GetX());
        World.Do("click cycleButton");
        // Cycling moves each gem down one place and puts the bottom gem on top: [a, b, c] becomes
        // [b, c, a].
        Assert.Equal(new[] { types[1], types[2], types[0] }, piece.GetGems().OrderBy(gem => gem.GetY()).Select(gem => gem.GetType()));

        World.Do("click dropButton", "wait 0.6");
        Assert.True(piece.collided);
        // Dropping lands the piece in the column it was moved to.
        Assert.Equal(1, piece.GetX());
    }

    [Fact]
    public void ARunOfThreeBreaksAndFillsTheBottle()
    {
        World.StartMatch();
        // Three reds along the bottom row in columns -3 to -1.
        Store(UserStorage(), GemFactory.CreateNormal(-3, 0, GemType.RED), GemFactory.CreateNormal(-2, 0, GemType.RED), GemFactory.CreateNormal(-1, 0, GemType.RED));

        // Three rights move the falling piece to column 3, away from the reds, so it cannot add to
        // or block the run.
        World.Do("click moveRightButton", "click moveRightButton", "click moveRightButton", "click dropButton", "wait 2");

        // GetColumnGems returns a count; 0 means the red in column -3 was broken.
        Assert.Equal(0, UserStorage().GetColumnGems(-3));
        // Breaking the run added magic points to the user's bottle.
        Assert.NotEqual("0/100", Text("userBoard/magicBottleView/points"));
    }

    [Fact]
    public void TheBotDropsItsPieceWhereItsBestPlayIs()
    {
        World.Start();
        // The surest bot, which takes the best play.
        new UserService().Save(new User("Ana", 500));
        // The save has to come after World.Start, which deletes PlayerPrefs, and before Play, so
        // this user is on record when the match starts.
        World.Do("click skipButton", "wait 1.5", "click playButton", "wait 9");
        var piece = World.Opponent().GetFalling().Value;

        World.Do("wait 7");

        // On an empty board the best plays are at the edges.
        Assert.True(piece.collided);
        // Board columns run from -3 to 3, so the edges are those two values.
        Assert.Contains(piece.GetX(), new[] { -3, 3 });
    }

    // The next piece is made magic, the current one is dropped out of the way, then the magic one.
    static void DropMagic(string type, Action setUp)
    {
        // Reaches the private preview list and rewrites it in place, so the next piece to spawn is
        // built from these three magic gems.
        var preview = World.Field<NextBlockPresenter>(World.User(), "nextBlockPresenter").GetGems();
        // The old preview gems are destroyed before the list is cleared, so none of them are left
        // behind in the scene.
        preview.ForEach(gem => gem.DestroyNoAnimation());
        preview.Clear();
        preview.AddRange(Enumerable.Range(0, 3).Select(y => GemFactory.CreateMagic(0, y, type)));
        // setUp runs before anything drops, so the gems it stores are already there when the magic
        // piece lands.
        setUp();
        World.Do("click moveRightButton", "click moveRightButton", "click moveRightButton", "click dropButton", "wait 2.5");
        // After 2.5 s the magic piece from the preview has become the falling piece.
        Assert.True(World.User().GetFalling().Value.IsMagicBlock());
        // The magic piece is not moved, so it drops in the spawn column 0.
        World.Do("click dropButton", "wait 3");
        // Every magic gem is spent once its effect has run.
        Assert.DoesNotContain(UserStorage().GetGems(), gem => gem.IsMagicGem());
    }

    [Fact]
    public void EachMagicStoneHasItsEffect()
    {
        World.StartMatch();

        DropMagic(GemType.MAGIC_CRUSH_ATTACK, () => { });
        // A crush attack gives the opponent two crush bars.
        Assert.Equal(2, World.Opponent().GetCrushBars());

        // The user is given two crush bars first, so the heal has something to remove.
        DropMagic(GemType.MAGIC_CRUSH_HEAL, () => World.User().CreateCrushBars(2).Subscribe());
        Assert.Equal(0, World.User().GetCrushBars());

        DropMagic(GemType.MAGIC_GEMS_HEAL, () => Store(UserStorage(),
            GemFactory.CreateNormal(-3, 0, GemType.RED), GemFactory.CreateNormal(-2, 0, GemType.BLUE),
            GemFactory.CreateNormal(-1, 0, GemType.RED), GemFactory.CreateNormal(0, 0, GemType.RED)));
        // Gems heal clears every red on the user's board, including the run at -1 and 0 that the
        // blue at -2 splits.
        Assert.Empty(UserStorage().GetGemsByType(GemType.RED));
        // The blue gem stays where it was.
        Assert.Single(UserStorage().GetGemsByType(GemType.BLUE), gem => gem.GetX() == -2);
    }

    [Fact]
    public void BreakingAFlashingGemSetsOffAnEffectOnTheOtherBoard()
    {
        World.StartMatch();
        // The run contains one flashing red.
        Store(UserStorage(), GemFactory.CreateFlashing(-3, 0, GemType.RED), GemFactory.CreateNormal(-2, 0, GemType.RED), GemFactory.CreateNormal(-1, 0, GemType.RED));

        World.Do("click moveRightButton", "click moveRightButton", "click moveRightButton", "click dropButton", "wait 2");

        Assert.Contains("alert", World.Find("opponentBoard/animator").GetComponent<Animator>().triggers);
        // The alert animation plays only on the opponent's board.
        Assert.DoesNotContain("alert", World.Find("userBoard/animator").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void AFullBottleCrushesTheOpponentsPiece()
    {
        World.StartMatch();
        // Sets the user's (P1) magic points to 100 directly; the short wait lets the bottle view
        // show the new value.
        World.Field<MagicPointsActionsFactory>(World.Match(), "magicPointsActionsFactoryP1").GetMagicPointsRepository().Set(100);
        var piece = World.Opponent().GetFalling().Value;
        World.Do("wait 0.1");
        Assert.Equal("100/100", Text("userBoard/magicBottleView/points"));

        World.Do("click powerButton", "wait 2");

        Assert.True(piece.destroyed);
        // The crushed piece's gems never reach the opponent's storage.
        Assert.Empty(World.Find("opponentBoard/storage").GetComponent<Storage>().GetGems().Intersect(piece.GetGems()));
        // Using the power empties the bottle back to 0.
        Assert.Equal("0/100", Text("userBoard/magicBottleView/points"));
    }

    [Fact]
    public void AnIdleUserLosesAndGoesBackToTheSelectorForAnotherMatch()
    {
        World.StartMatch();
        // Sixty seconds without input are enough for the user to lose.
        World.Do("wait 60");
        var look = World.Look();
        Assert.Contains("gameEndedView/result: You lose", look);
        // A loss pays nothing, so gold stays at 100.
        Assert.Contains("gameEndedView/coins: +0", look);
        Assert.Equal(GameStatus.LOSE, World.Event("gpy_end_game")["status"]);

        World.Do("click continueButton", "wait 2.5");
        look = World.Look();
        Assert.DoesNotContain("gameEndedView", look);
        Assert.DoesNotContain("Game(Clone)", look);
        Assert.Contains("selectorView/playButton [button]", look);
        Assert.Contains("inventoryView/gold: 100", look);

        World.Do("click playButton", "wait 10");
        // The next match starts with a fresh clock and a falling piece of its own.
        Assert.Equal("4:59", Text("Game(Clone)/time"));
        Assert.True(World.User().GetFalling().HasValue);
    }

    [Fact]
    public void FiveMinutesEndInADraw()
    {
        World.StartMatch();
        var user = World.User();
        var opponent = World.Opponent();
        // Clears both boards every 5 s so neither side loses; the loop runs 60 times, 0 to 295,
        // which covers the 300 s match.
        for (var elapsed = 0; elapsed < 300; elapsed += 5)
        {
            user.GetStorage().GetGems().ToList().ForEach(user.DestroyGem);
            opponent.GetStorage().GetGems().ToList().ForEach(opponent.DestroyGem);
            World.Do("wait 5");
        }
        // The extra 6 s let the match end and show its result.
        World.Do("wait 6");

        Assert.Contains("gameEndedView/result: Draw", World.Look());
        Assert.Contains("gameEndedView/coins: +50", World.Look());
        Assert.Equal(300, World.Event("gpy_end_game")["duration"]);
        // A draw pays 50, so gold goes from 100 to 150.
        Assert.Equal(150, new Inventories.Service.InventoryService().GetAmount());
    }

    [Fact]
    public void LosingTheConnectionOrLeavingTheAppEndsTheMatch()
    {
        World.StartMatch();
        World.Do("offline");
        Assert.Contains("errorModalView/message: No internet connection", World.Look());
        // Coming back online does not close the error; accepting it ends the match and returns to
        // the selector.
        World.Do("online", "click acceptButton", "wait 2.5");
        Assert.DoesNotContain("Game(Clone)", World.Look());
        Assert.Contains("selectorView/playButton [button]", World.Look());

        World.StartMatch();
        // Pausing stands for leaving the app and shows its own message.
        World.Do("pause");
        Assert.Contains("errorModalView/message: You left the game", World.Look());
        World.Do("click acceptButton", "wait 2.5");
        Assert.DoesNotContain("Game(Clone)", World.Look());
        // Ending a match this way logs no gpy_end_game event.
        Assert.DoesNotContain("gpy_end_game", World.Events());
    }
}
