namespace Utils
{
    public static class RandomUtils
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// Both ends included: -3 to 3 gives any of the seven columns.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return random.Next(min, max + 1);
        }
    }
}
