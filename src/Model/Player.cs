using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.ABV.Model.Actions;
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    /// <summary>
    /// One participant. Stats, score detail and optional actions belong to this player alone.
    /// </summary>
    [Serializable]
    public class Player : IBasePlayer<Player, Statistics>
    {
        /// <summary>
        /// Player Id(Guid)
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Players farm.
        /// </summary>
        public Farm Farm { get; set; }

        /// <summary>
        /// Any actions left (e.g. for 5 sheeps a player can take up to 5 worker places)
        /// </summary>
        public int ActionsLeft { get; set; }

        /// <summary>
        /// Optional action to complete. 
        /// </summary>
        public List<OptionalAction> AdditionalActions { get; set; }

        /// <summary>
        /// Detailed scoring for end of game overview.
        /// </summary>
        public ABVScoreDetail ABVScoreDetail { get; set; }

        /// <summary>
        /// Farm is not created here and stays null until assigned. The other collections and Stats
        /// start empty.
        /// </summary>
        public Player()
        {
            AdditionalActions = new List<OptionalAction>();
            ABVScoreDetail = new ABVScoreDetail();
            Stats = new Statistics();

            Discounts = new Dictionary<RessourceType, int>();
        }

        /// <summary>
        /// User Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Score of the player.
        /// </summary>
        public float Score { get; set; }

        /// <summary>
        /// Image URL
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Statistics for the player in this game.
        /// </summary>
        public Statistics Stats { get; set; }

        /// <summary>
        /// Is the player an AI or a human?
        /// </summary>
        public bool IsAI { get; set; }

        /// <summary>
        /// Player has dropped out of the game
        /// </summary>
        public bool DroppedOut
        {
            get; set;
        }

        /// <summary>
        /// minimum animal to reproduce
        /// </summary>
        public int MinAnimalToReproduce
        {
            get; set;
        }

        /// <summary>
        /// Starts empty, so a missing resource key means no discount is recorded for it.
        /// </summary>
        public Dictionary<RessourceType, int> Discounts { get; set; }
        public int WorkerPerRound { get; set; }
    }
}
