using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    /// <summary>
    /// The edge between two fields. Occupied shows whether wood has been placed on it.
    /// </summary>
    [Serializable]
    public class FarmFieldBorder
    {
        /// <summary>
        /// Private, so code can create borders only through the id constructor.
        /// </summary>
        private FarmFieldBorder() { }

        public FarmFieldBorder(int ID)
        {
            Id = ID;
            // -1 marks a side with no field, such as the outer edge of the farm.
            Field1ID = -1;
            Field2ID = -1;
        }

        /// <summary>
        /// Border Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Is the wood placed on this border?
        /// </summary>
        public bool Occupied { get; set; }

        /// <summary>
        /// ID of the first farm field
        /// </summary>
        public int Field1ID { get; set; }

        /// <summary>
        /// ID of the second farm field (or -1)
        /// </summary>
        public int Field2ID { get; set; }

        /// <summary>
        /// Returns ther other field Returns null or this field is only connected to one side.
        /// </summary>
        /// <param name="ownFarmField"></param>
        /// <param name="allFarmFields"></param>
        /// <returns></returns>
        public FarmField GetOtherFarmField(FarmField ownFarmField, Dictionary<int, FarmField> allFarmFields)
        {
            // Example: with Field1ID 3 and Field2ID 7, passing field 3 returns field 7. If the
            // other side is -1, this returns null.
            if (Field1ID == ownFarmField.Id)
            {
                if (Field2ID == -1)
                    return null;
                else
                    return allFarmFields[Field2ID];
            }
            else if (Field2ID == ownFarmField.Id)
            {
                if (Field1ID == -1)
                    return null;
                else
                    return allFarmFields[Field1ID];
            }

            // Reached only when ownFarmField lies on neither side of this border.
            throw new Exception("Not allowed");
        }
    }
}
