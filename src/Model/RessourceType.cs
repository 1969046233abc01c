/*
 * Ressource kinds. None is value 0, and WoodOrStone and Any come after the three plain kinds.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public enum RessourceType
    {
        None,
        Wood,
        Stone,
        Reed,
        WoodOrStone,
        Any,
    }
}
