/*
 * Defines the identifier strings for the two expansions as constants.
 */
using System;

namespace garvoVo.Logic.ABV
{
    [Serializable]
    public class garvoVoABVConstants
    {
        public const string Expansion1 = "abvexp1";
        public const string Expansion2 = "abvexp2";
    }
}
