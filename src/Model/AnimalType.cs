/*
 * Animal kinds. None and Any come first, so the four concrete animals take values 2 to 5.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public enum AnimalType
    {
        None,
        Any,
        Sheep,
        Pig,
        Cow,
        Horse,
    }
}
