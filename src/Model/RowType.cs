/*
 * Board rows from Top (0) to Bottom (2), with Any last as value 3.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public enum RowType
    {
        Top,
        Middle,
        Bottom,
        Any,
    }
}
