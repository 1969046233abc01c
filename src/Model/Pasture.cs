/*
 * Groups farm field ids into one numbered pasture and records the animal type kept there, the
 * animals per field and the trough count.
 */
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    [System.Serializable]
    public class Pasture
    {
        public int Id { get; set; }
        public AnimalType Animal { get; set; }
        public int AnimalPerField { get; set; }
        public int FutterTrogCount { get; set; }
        public List<int> FarmFields { get; set; }

        public Pasture(int id)
        {
            Id = id;
            FarmFields = new List<int>();
        }

        public Pasture()
        {
        }
    }
}
