/*
 * Models one square of a player's farm: its per-animal capacities, the animals on it, its
 * building, a trough flag and the ids of its four borders. A neighbour is found by looking up a
 * border id in Farm.FarmFieldBorders and asking that border for the field on its far side, which
 * is null at the edge of the farm. HasUnusedNeighbour builds on these lookups, and equality
 * compares only Id.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public class FarmField : IEquatable<FarmField>
    {
        /// <summary>
        /// Index of the farm field.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id of the pasture this field belongs to.
        /// </summary>
        public int PastureId { get; set; }

        /// <summary>
        /// Animal capacities for this patch of grass.
        /// </summary>
        public Dictionary<AnimalType, int> AnimalCapacities { get; set; }

        /// <summary>
        /// Animal capacities for this patch of grass.
        /// </summary>
        public Dictionary<AnimalType, int> BaseAnimalCapacities { get; set; }
        
        /// <summary>
        /// Number of present animals.
        /// </summary>
        public Dictionary<AnimalType, int> CurrentAnimalsPresent { get; set; }

        /// <summary>
        /// Borders of this farm field.
        /// </summary>
        public Dictionary<BorderDirection, int> FarmFieldBorders { get; set; }

        /// <summary>
        /// Has a futter trough been built on this field.
        /// </summary>
        public bool FutterTrog { get; set; }

        /// <summary>
        /// Any building built on this farm field.
        /// </summary>
        public BuildingType Building { get; set; }

        public RowType RowType { get; set; }

        public bool StartField { get; set; }

        /// <summary>
        /// All four dictionaries start empty. The neighbour methods need a border id under each
        /// BorderDirection they read; without one, the lookup throws KeyNotFoundException.
        /// </summary>
        public FarmField()
        {
            FarmFieldBorders = new Dictionary<BorderDirection, int>();
            AnimalCapacities = new Dictionary<AnimalType, int>();
            BaseAnimalCapacities = new Dictionary<AnimalType, int>();
            CurrentAnimalsPresent = new Dictionary<AnimalType, int>();
        }

        /// <summary>
        /// Resolves the neighbour in two steps. This field's Left entry gives a border id, and
        /// farm.FarmFieldBorders maps that id to the border. GetOtherFarmField then returns the
        /// field on the far side, or null when that side is -1. The other three directions work the
        /// same way.
        /// </summary>
        public FarmField LeftNeighbour(Farm farm)
        {
            return farm.FarmFieldBorders[FarmFieldBorders[BorderDirection.Left]].GetOtherFarmField(this, farm.FarmFields);
        }

        public FarmField RightNeighbour(Farm farm)
        {
            return farm.FarmFieldBorders[FarmFieldBorders[BorderDirection.Right]].GetOtherFarmField(this, farm.FarmFields);
        }

        public FarmField TopNeighbour(Farm farm)
        {
            return farm.FarmFieldBorders[FarmFieldBorders[BorderDirection.Top]].GetOtherFarmField(this, farm.FarmFields);
        }

        public FarmField BottomNeighbour(Farm farm)
        {
            return farm.FarmFieldBorders[FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(this, farm.FarmFields);
        }

        /// <summary>
        /// Checks left, right, top and bottom in that order and returns true at the first neighbour
        /// that has no building. Missing neighbours at the edge are skipped, so a field with no
        /// neighbours, or with buildings on all of them, gives false.
        /// </summary>
        public bool HasUnusedNeighbour(Farm farm)
        {
            FarmField left = LeftNeighbour(farm);
            if (left != null && left.Building == BuildingType.None)
            {
                return true;
            }

            FarmField right = RightNeighbour(farm);
            if (right != null && right.Building == BuildingType.None)
            {
                return true;
            }

            FarmField top = TopNeighbour(farm);
            if (top != null && top.Building == BuildingType.None)
            {
                return true;
            }

            FarmField bottom = BottomNeighbour(farm);
            if (bottom != null && bottom.Building == BuildingType.None)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// With Sheep 4 in AnimalCapacities and Sheep 1 in CurrentAnimalsPresent this gives 3. With
        /// no entry in CurrentAnimalsPresent it gives 4, and with no capacity entry for the type it
        /// gives 0.
        /// </summary>
        public int UnusedFieldAnimalCapacity(AnimalType type)
        {
            if(AnimalCapacities.ContainsKey(type))
            {
                if (CurrentAnimalsPresent.ContainsKey(type))
                    return AnimalCapacities[type] - CurrentAnimalsPresent[type];
                else
                    return AnimalCapacities[type];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Equality depends only on Id, so two instances with the same Id but different animals or
        /// buildings compare equal.
        /// </summary>
        public bool Equals(FarmField other)
        {
            return Id == other.Id;
        }
    }
}
