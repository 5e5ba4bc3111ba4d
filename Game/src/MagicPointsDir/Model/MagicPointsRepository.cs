namespace MagicPointsDir.Model
{
    /// <summary>
    /// One player's magic points; the bottle is full at MAX.
    /// </summary>
    public class MagicPointsRepository
    {
        public const int MAX = 100;

        private int points;

        public int Get()
        {
            return points;
        }

        public void Set(int points)
        {
            this.points = points;
        }
    }
}
