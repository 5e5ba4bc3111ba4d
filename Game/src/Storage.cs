using System.Collections.Generic;
using System.Linq;
using DevTools;
using Model;
using UnityEngine;

/// <summary>
/// The gems that have landed on one board; their views sit under this object.
/// </summary>
public class Storage : MonoBehaviour
{
	private readonly List<Gem> gems = new List<Gem>();

	public List<Gem> GetGems()
	{
		return gems;
	}

	/// <summary>
	/// The piece's gems stay where they landed and the piece itself is gone.
	/// </summary>
	public void Store(Falling falling)
	{
		falling.GetGems().ForEach(Store);
		falling.Destroy();
	}

	public void Store(Gem gem)
	{
		gems.Add(gem);
		gem.Store(this);
	}

	public void Remove(Gem gem)
	{
		gems.Remove(gem);
	}

	/// <summary>
	/// A gem at the height where pieces appear leaves no room for the next one.
	/// </summary>
	public bool SomeGemReachsTop()
	{
		return gems.Any(gem => gem.GetY() >= ApplicationProperties.GetInt("stone.falling.y"));
	}

	public int GetColumnGems(int column)
	{
		return gems.Count(gem => gem.GetX() == column);
	}

	public List<Gem> GetGemsByType(string type)
	{
		return gems.Where(gem => gem.GetType() == type).ToList();
	}
}
