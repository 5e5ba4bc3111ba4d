/*
 * Keeps a list of gems together as one falling piece and moves every gem's column or row in step.
 * The CanMove callback decides whether each target cell is free. Create builds a FallingView over
 * the gems' current views, so each gem needs a view before it is called. After MarkAsCollided,
 * sideways moves are refused, but moving down is still checked. Break destroys every gem's view
 * and then this piece's view.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Game.View;
using Model;
using UniRx;
using UnityEngine;
using static Functional.Maybe.MaybeConvertions;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeSideEffects;

/// <summary>
/// A falling column of gems; moves are checked through CanMove, which must be assigned before any
/// move. Cycle does not check it.
/// </summary>
public class Falling
{
    public System.Func<Vector2, bool> CanMove;
    /// <summary>
    /// Nothing until Create runs, so Destroy before Create only sets the flag.
    /// </summary>
    private Maybe<FallingView> view;
    /// <summary>
    /// Makes Destroy run once; after it is set, Break completes at once.
    /// </summary>
    public bool destroyed = false;

    private readonly List<Gem> gems;
    /// <summary>
    /// Set only by MarkAsCollided and never cleared, so sideways moves stay locked for the rest of
    /// the piece's life.
    /// </summary>
    public bool collided = false;

    public Falling(List<Gem> gems)
    {
        this.gems = gems;
    }

    public Falling Create(Transform container)
    {
        view = FallingView.Create(container).ToMaybe();
        // Reads each gem's view with Value, which expects every gem to have had CreateView called
        // first.
        view.Do(view => view.SetGems(gems.Select(gem => gem.GetView().Value).ToList()));
        return this;
    }

    public void Destroy()
    {
        if (destroyed) return;

        destroyed = true;
        view.Do(view => view.Destroy());
    }

    public IObservable<Unit> Break()
    {
        if (destroyed) return Observable.ReturnUnit();

        // Waits until every gem's destroy observable has finished, then destroys this piece's
        // view, so the piece view outlives its gems.
        var obs = gems
            .Select(gem => gem.Destroy())
            .Merge()
            .Last();

        return obs.Do(_ => Destroy());
    }

    public List<Gem> GetGems()
    {
        return gems;
    }

    /// <summary>
    /// Rotates the rows of the three lowest gems: with Y values 3, 4, 5, the gem at 3 goes to 5,
    /// the gem at 4 to 3 and the gem at 5 to 4. It needs at least three gems, and any more are left
    /// alone.
    /// </summary>
    public void Cycle()
    {
        var sorted = gems.OrderBy(gem => gem.GetY()).ToList();
        var first = sorted[0];
        var second = sorted[1];
        var third = sorted[2];
        var firstY = first.GetY();
        var secondY = second.GetY();
        var thirdY = third.GetY();

        first.SetY(thirdY);
        second.SetY(firstY);
        third.SetY(secondY);

        SoundManager.PlaySwap();
    }

    public int GetX()
    {
        // Takes the first gem's column as the piece's column, which assumes all gems share one
        // column.
        return gems[0].GetX();
    }

    public void MoveLeft()
    {
        if (!CanMoveLeft()) return;

        SoundManager.PlayMove();
        gems.ForEach(gem => gem.SetX(gem.GetX() - 1));
    }

    public void MoveRight()
    {
        if (!CanMoveRight()) return;

        SoundManager.PlayMove();
        gems.ForEach(gem => gem.SetX(gem.GetX() + 1));
    }

    public IObservable<bool> MoveDown()
    {
        if (!CanMoveDown()) return Observable.Return(false);

        // Starts every gem's move animation and emits a single true once all of them complete. The
        // model rows change at once, before any animation ends.
        return gems
            .ToObservable()
            .SelectMany(gem => gem.MoveY(gem.GetY() - 1))
            .Last()
            .Select(_ => true);
    }

    private bool CanMoveDown()
    {
        return gems.All(gem => CanMove(new Vector2(gem.GetX(), gem.GetY() - 1)));
    }

    private bool CanMoveRight()
    {
        if (collided) return false;
        return gems.All(gem => CanMove(new Vector2(gem.GetX() + 1, gem.GetY())));
    }

    private bool CanMoveLeft()
    {
        if (collided) return false;
        return gems.All(gem => CanMove(new Vector2(gem.GetX() - 1, gem.GetY())));
    }

    public bool IsMagicBlock()
    {
        return GetGems()[0].IsMagicGem();
    }

    public void MarkAsCollided()
    {
        this.collided = true;
    }
}
