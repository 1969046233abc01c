/*
 * The four sides of a field, with None last as value 4.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public enum BorderDirection
    {
        Top,
        Bottom,
        Left,
        Right,
        None,
    }
}
