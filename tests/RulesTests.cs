/*
 * Checks individual game rules without playing a match: which gems break in a field, how normal
 * and magic best-move searches rank their plays, how a falling piece moves on a bare board, what a
 * win pays, how the clock formats time and how the ads service keeps a rewarded video loaded.
 * Small helpers build normal gems, compute breaks with CombosService, fill a Storage component and
 * stack a three-gem piece in column 0 starting at row 13, with its first type lowest.
 */
using System.Collections.Generic;
using System.Linq;
using Ads;
using Game.Model;
using Game.Model.Gems;
using Game.Presentation;
using Game.Service;
using Game.View;
using GoogleMobileAds.Api;
using MagicPointsDir.Actions;
using MagicPointsDir.Model;
using Model;
using Search.Model;
using Services;
using Services.Domain;
using Shared.Model;
using UnityEngine;
using UnityEngine.UI;
using Utils.Extensions;

public class RulesTests
{
    static Gem G(int x, int y, string type)
    {
        return new NormalGem(x, y, type);
    }

    static List<Gem> Breaks(params Gem[] gems)
    {
        return new CombosService().GetBreaks(FieldFactory.Build(gems.ToList()));
    }

    static Storage StorageWith(params Gem[] gems)
    {
        var storage = new GameObject().AddComponent<Storage>();
        gems.ToList().ForEach(storage.Store);
        return storage;
    }

    static Falling Piece(params string[] types)
    {
        return new Falling(types.Select((type, y) => G(0, 13 + y, type)).ToList());
    }

    [Fact]
    public void RunsOfThreeBreakInRowsColumnsAndDiagonals()
    {
        var row = new[] { G(-3, 0, "Red"), G(-2, 0, "Red"), G(-1, 0, "Red"), G(0, 0, "Red") };
        // A row of four counts all four gems.
        Assert.Equal(4, Breaks(row).Count);

        var column = new[] { G(3, 0, "Blue"), G(3, 1, "Blue"), G(3, 2, "Blue") };
        Assert.Equal(3, Breaks(column).Count);

        var downUp = new[] { G(0, 0, "Green"), G(1, 1, "Green"), G(2, 2, "Green") };
        Assert.Equal(3, Breaks(downUp).Count);

        var upDown = new[] { G(-3, 5, "Pink"), G(-2, 4, "Pink"), G(-1, 3, "Pink") };
        Assert.Equal(3, Breaks(upDown).Count);

        var crossing = row.Concat(new[] { G(-3, 1, "Red"), G(-3, 2, "Red") }).ToArray();
        // The row of four and the column up from (-3,0) share their corner gem, which is counted
        // once: 4 + 2 = 6.
        Assert.Equal(6, Breaks(crossing).Count);
    }

    [Fact]
    public void GapsAndTypeChangesEndARun()
    {
        // The empty column -1 splits the row into two runs of two, so nothing breaks.
        Assert.Empty(Breaks(G(-3, 0, "Red"), G(-2, 0, "Red"), G(0, 0, "Red"), G(1, 0, "Red")));
        Assert.Empty(Breaks(G(0, 0, "Red"), G(0, 1, "Red"), G(0, 2, "Blue"), G(0, 3, "Red")));
        // A run can start above a gem of another type.
        Assert.Equal(3, Breaks(G(0, 0, "Blue"), G(0, 1, "Red"), G(0, 2, "Red"), G(0, 3, "Red")).Count);
    }

    [Fact]
    public void NormalBestMovesRankBreaksFirstThenTheLowestTop()
    {
        var storage = StorageWith(G(-3, 0, "Red"), G(-2, 0, "Red"), G(1, 0, "Blue"), G(1, 1, "Blue"), G(1, 2, "Green"));
        var plays = new NormalBestMoves().GetBestMoves(Piece("Red", "Green", "Yellow"), storage);

        // 7 columns × 3 rotations = 21 plays.
        Assert.Equal(21, plays.Count);
        // With no rotation the red lands at (-1,0) next to the two reds, giving the only breaking
        // play.
        Assert.Equal((-1, 0, 3), (plays[0].Column, plays[0].Rotations, plays[0].Breaks));
        Assert.All(plays.Skip(1), play => Assert.Equal(0, play.Breaks));
        // All other plays follow in ascending order of Top.
        Assert.Equal(plays.Skip(1).Select(play => play.Top).OrderBy(top => top), plays.Skip(1).Select(play => play.Top));
        // Column 1 already holds three gems, so its three plays rank last.
        Assert.All(plays.Skip(18), play => Assert.Equal(1, play.Column));
        // Searching for moves leaves the storage as it was.
        Assert.Equal(5, storage.GetGems().Count);
    }

    [Fact]
    public void MagicBestMovesPickATacticByBarsAndFill()
    {
        var magic = new Falling(Enumerable.Range(0, 3).Select(y => (Gem) new MagicGem(0, 13 + y, GemType.MAGIC_CRUSH_ATTACK)).ToList());
        // Blocks fill rows left to right from column -3, seven to a row; the reds start at row 10.
        List<Play> With(int blocks, int others)
        {
            var gems = Enumerable.Range(0, blocks).Select(i => (Gem) new BlockGem(i % 7 - 3, i / 7))
                .Concat(Enumerable.Range(0, others).Select(i => G(i % 7 - 3, 10 + i / 7, "Red")));
            return new BestMovesService().GetBestMoves(magic, StorageWith(gems.ToArray()));
        }

        // 35 blocks fill five full rows.
        var heal = With(35, 0);
        Assert.All(heal, play => Assert.Equal(0, play.Rotations));
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, heal.Take(6).Select(play => Math.Abs(play.Column)));
        // The first six plays are in columns -1 and 1, and 15 of the plays are in column 0.
        Assert.Equal(15, heal.Count(play => play.Column == 0));

        var attack = With(34, 25);
        Assert.All(attack, play => Assert.Equal(2, play.Rotations));
        Assert.Equal(21, attack.Count);

        // One more red than in the previous case (26 instead of 25) changes every play's rotation
        // from 2 to 1.
        var sameColor = With(34, 26);
        Assert.All(sameColor, play => Assert.Equal(1, play.Rotations));
        // Every column from -3 to 3 gets three plays.
        Assert.Equal(Enumerable.Range(-3, 7).SelectMany(c => new[] { c, c, c }), sameColor.Select(play => play.Column).OrderBy(c => c));
    }

    [Fact]
    public void FallingMovesStopAtWallsGemsAndAfterLanding()
    {
        World.Start();
        var board = Blank.Create("board", typeof(BoardView)).GetComponent<BoardView>();
        var presenter = new PlayerPresenter(board, new AddMagicPointsByMatchingGems(new MagicPointsRepository()));
        presenter.StartOfLoop = (falling, storage) => { };
        presenter.AddSubscriptions(new Utils.Subscriptions());
        presenter.DoStart();
        var piece = presenter.GetFalling().Value;

        // From column 0, the fifth right move is stopped by the wall at 3.
        5.ForEach(presenter.MoveRight);
        Assert.Equal(3, piece.GetX());
        board.GetStorage().Store(G(1, 14, "Red"));
        // The stored gem at (1,14) stops the four left moves at column 2.
        4.ForEach(presenter.MoveLeft);
        Assert.Equal(2, piece.GetX());

        piece.MarkAsCollided();
        presenter.MoveRight();
        // Once the piece has collided, moves no longer change its column.
        Assert.Equal(2, piece.GetX());
    }

    [Fact]
    public void AWinRewardsCoins()
    {
        // A win pays a single coins reward of 100.
        Assert.Equal(100, new GameResult(GameStatus.WIN, 10).GetRewards().Cast<CoinsReward>().Single().GetAmount());
    }

    [Fact]
    public void TheClockShowsMinutesAndPaddedSeconds()
    {
        var game = Blank.Create("game", typeof(GameView));
        var time = Host.Scenes.Find(game, "time").GetComponent<Text>();
        // 125 s is 2 min 5 s; the seconds are padded to two digits.
        game.GetComponent<GameView>().SetTime(125);
        Assert.Equal("2:05", time.text);
    }

    [Fact]
    public void AdsKeepOneRewardedVideoLoaded()
    {
        Engine.Reset();
        var video = RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        var ads = new AdsService();
        Engine.Step();
        // One engine step is enough for the first request to load.
        Assert.True(video.IsLoaded());
        Assert.Single(video.Requests);

        ads.ShowVideoReward();
        // Showing the loaded video starts a second request at once.
        Assert.Equal(2, video.Requests.Count);
        ads.ShowVideoReward();
        // Showing it again before that load finishes requests nothing more.
        Assert.Equal(2, video.Requests.Count);
        Engine.Step();
        Assert.True(video.IsLoaded());

        video.FailuresToCome = 1;
        ads.ShowVideoReward();
        Engine.Run(0.1f);
        // After a failed load the service asks again within 0.1 s, so there are four requests and
        // the video ends up loaded.
        Assert.Equal(4, video.Requests.Count);
        Assert.True(video.IsLoaded());
    }
}
