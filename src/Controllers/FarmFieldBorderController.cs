/*
 * Creates borders owned by a single field and maps each border direction to its opposite.
 */
using System;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Controllers
{
    public static class FarmFieldBorderController
    {
        /// <summary>
        /// The new border belongs only to ownField; Field2ID -1 means there is no field on the
        /// other side yet, and the border starts unfenced.
        /// </summary>
        public static FarmFieldBorder CreateFarmFieldBorder(FarmField ownField, int ID)
        {
            var farmFieldBorder = new FarmFieldBorder(ID);
            farmFieldBorder.Field1ID = ownField.Id;
            farmFieldBorder.Field2ID = -1;
            farmFieldBorder.Occupied = false;
            return farmFieldBorder;
        }

        /// <summary>
        /// Mirrors a side, for example Left to Right; any value other than the four sides throws.
        /// </summary>
        public static BorderDirection GetOppositeDirection(BorderDirection direction)
        {
            switch (direction)
            {
                case BorderDirection.Top:
                    return BorderDirection.Bottom;
                case BorderDirection.Left:
                    return BorderDirection.Right;
                case BorderDirection.Bottom:
                    return BorderDirection.Top;
                case BorderDirection.Right:
                    return BorderDirection.Left;
                default:
                    throw new Exception("Cant get Opposite Direction");
            }
        }
    }
}
