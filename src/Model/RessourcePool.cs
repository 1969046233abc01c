/*
 * Holds counts of wood, stone and reed, of the four animal types, and of borders; Farm and
 * ActionField each keep one. The constructor sets every resource and animal key to zero, so
 * callers can index and add to these keys without checking for them first. The two GetNonZero
 * methods copy out only the positive entries.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public class RessourcePool
    {
        public Dictionary<RessourceType, int> Ressources { get; set; }

        public Dictionary<AnimalType, int> Animals { get; set; }

        public int Borders { get; set; }

        public RessourcePool()
        {
            Ressources = new Dictionary<RessourceType, int>();
            Ressources[RessourceType.Wood] = 0;
            Ressources[RessourceType.Stone] = 0;
            Ressources[RessourceType.Reed] = 0;

            Animals = new Dictionary<AnimalType, int>();
            Animals[AnimalType.Sheep] = 0;
            Animals[AnimalType.Cow] = 0;
            Animals[AnimalType.Horse] = 0;
            Animals[AnimalType.Pig] = 0;
        }

        /// <summary>
        /// Returns a new dictionary: Wood 2, Stone 0 and Reed 1 give Wood 2 and Reed 1, and a pool
        /// of zeros gives an empty result.
        /// </summary>
        public Dictionary<RessourceType, int> GetNonZeroRessources()
        {
            Dictionary<RessourceType, int> result = new Dictionary<RessourceType, int>();
            foreach (KeyValuePair<RessourceType, int> ressource in Ressources)
            {
                if (ressource.Value > 0)
                    result[ressource.Key] = ressource.Value;
            }
            return result;
        }

        public Dictionary<AnimalType, int> GetNonZeroAnimals()
        {
            Dictionary<AnimalType, int> result = new Dictionary<AnimalType, int>();
            foreach (KeyValuePair<AnimalType, int> ressource in Animals)
            {
                if (ressource.Value > 0)
                    result[ressource.Key] = ressource.Value;
            }
            return result;
        }
    }
}
