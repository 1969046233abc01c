using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    /// <summary>
    /// A player's board. Fields and borders are stored separately by id and linked through
    /// FarmField.FarmFieldBorders and FarmFieldBorder.Field1ID/Field2ID.
    /// </summary>
    [Serializable]
    public class Farm
    {
        /// <summary>
        /// All farmfields.
        /// </summary>
        public Dictionary<int, FarmField> FarmFields { get; set; }

        /// <summary>
        /// All borders
        /// </summary>
        public Dictionary<int, FarmFieldBorder> FarmFieldBorders { get; set; }

        /// <summary>
        /// First farm field.
        /// </summary>
        public int FirstTopFieldId { get; set; }

        /// <summary>
        /// End (top left) of the entire farm
        /// </summary>
        public int LastTopLeftFieldId { get; set; }

        /// <summary>
        /// End (top right) of the entire farm
        /// </summary>
        public int LastTopRightFieldId { get; set; }

        /// <summary>
        /// Returns null instead of throwing when FirstTopFieldId has no field, for example before
        /// any field is added.
        /// </summary>
        public FarmField FirstTopField()
        {
            if (FarmFields.ContainsKey(FirstTopFieldId))
                return FarmFields[FirstTopFieldId];
            else
                return null;
        }

        /// <summary>
        /// Returns null when LastTopLeftFieldId does not match a stored field.
        /// </summary>
        public FarmField LastTopLeftField()
        {
            if (FarmFields.ContainsKey(LastTopLeftFieldId))
                return FarmFields[LastTopLeftFieldId];
            else
                return null;
        }

        /// <summary>
        /// Returns null when LastTopRightFieldId does not match a stored field.
        /// </summary>
        public FarmField LastTopRightField()
        {
            if (FarmFields.ContainsKey(LastTopRightFieldId))
                return FarmFields[LastTopRightFieldId];
            else
                return null;
        }
    
        /// <summary>
        /// All built buildings.
        /// </summary>
        public Dictionary<BuildingType, int> Buildings { get; set; }

        public RessourcePool RessourcePool { get; set; }

        /// <summary>
        /// Animals placed on the farm.
        /// </summary>
        public Dictionary<AnimalType, int> PlacedAnimals { get; set; }

        public Dictionary<int, Pasture> Pastures { get; set; }

        /// <summary>
        /// Stall build count.
        /// </summary>
        public int StallBuilt { get; set; }

        /// <summary>
        /// Stallung build count.
        /// </summary>
        public int StallungenBuilt { get; set; }

        /// <summary>
        /// The collections start empty. RessourcePool is not created here and stays null until it
        /// is assigned.
        /// </summary>
        public Farm()
        {
            FarmFields = new Dictionary<int, FarmField>();
            FarmFieldBorders = new Dictionary<int, FarmFieldBorder>();
            Buildings = new Dictionary<BuildingType, int>();
            Pastures = new Dictionary<int, Pasture>();
            PlacedAnimals = new Dictionary<AnimalType, int>();
        }
    }
}
