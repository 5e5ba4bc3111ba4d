/*
 * The end of a match; its lowercased name is the result text's translation key.
 */
namespace Game.Model
{
    public enum GameStatus
    {
        WIN,
        LOSE,
        DRAW
    }
}
