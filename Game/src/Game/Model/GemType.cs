/*
 * Names the gem kinds as string constants and picks a random kind for new gems. Random draws only
 * from the six colour names, so it never yields the block or magic kinds.
 */
using System.Collections.Generic;
using System.Linq;
using Utils.Extensions;

namespace Game.Model
{
    public static class GemType
    {
        public static readonly string BLUE = "Blue";
        public static readonly string ORANGE = "Orange";
        public static readonly string RED = "Red";
        public static readonly string PURPLE = "Purple";
        public static readonly string GREEN = "Green";
        public static readonly string YELLOW = "Yellow";
        public static readonly string BLOCK = "Block";
        public static readonly string MAGIC_CRUSH_ATTACK = "Magic_Attack";
        public static readonly string MAGIC_CRUSH_HEAL = "Magic_Blocks_Heal";
        public static readonly string MAGIC_GEMS_HEAL = "Magic_Break_Same_Gems";

        /// <summary>
        /// The block and both magic kinds are kept out of the pool that Random draws from.
        /// </summary>
        private static readonly List<string> Types = new []
        {
            BLUE, ORANGE, RED, PURPLE, GREEN, YELLOW
        }.ToList();

        public static string Random()
        {
            return Types.Random();
        }
    }
}
