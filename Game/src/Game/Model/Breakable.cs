namespace Game.Model
{
    /// <summary>
    /// Marks the gems that runs and effects may break; block gems are not.
    /// </summary>
    public interface Breakable
    {
    }
}
