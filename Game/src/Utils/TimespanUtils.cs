/*
 * Makes a random delay in which both min and max milliseconds can come out.
 */
using System;

namespace Utils
{
    public static class TimespanUtils
    {
        public static TimeSpan RandomMiliseconds(int min, int max)
        {
            return TimeSpan.FromMilliseconds(RandomUtils.RandomInt(min, max));
        }
    }
}
