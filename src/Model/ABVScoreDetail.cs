/*
 * Holds one player's end-of-game score breakdown: per-animal count and bonus points, a score for
 * full farm fields and a fractional building score.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public class ABVScoreDetail
    {
        public Dictionary<AnimalType, int> AnimalCountScores { get; set; }
        public Dictionary<AnimalType, int> AnimalBonusScores { get; set; }

        public int FarmFieldsFullScore { get; set; }
        public float BuildingScore { get; set; }

        public ABVScoreDetail()
        {
            AnimalBonusScores = new Dictionary<AnimalType, int>();
            AnimalCountScores = new Dictionary<AnimalType, int>();
        }

        /// <summary>
        /// After Clear, AnimalCountScores holds zero for cow, horse, pig and sheep, whereas
        /// AnimalBonusScores has no entries, because its zeroed keys are removed again at the end.
        /// </summary>
        public void Clear()
        {
            AnimalCountScores[AnimalType.Cow] = 0;
            AnimalCountScores[AnimalType.Horse] = 0;
            AnimalCountScores[AnimalType.Pig] = 0;
            AnimalCountScores[AnimalType.Sheep] = 0;

            AnimalBonusScores[AnimalType.Cow] = 0;
            AnimalBonusScores[AnimalType.Horse] = 0;
            AnimalBonusScores[AnimalType.Pig] = 0;
            AnimalBonusScores[AnimalType.Sheep] = 0;

            AnimalBonusScores.Clear();

            FarmFieldsFullScore = 0;
            BuildingScore = 0.0f;
        }
    }
}
