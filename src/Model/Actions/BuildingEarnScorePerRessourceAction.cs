using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Serialization covers every list here, so their items, including those in RessourceTypes,
    /// must be serializable.
    /// </summary>
    [Serializable]
    public class BuildingEarnScorePerRessourceAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "BuildingEarnScorePerRessourceAction".
        /// </summary>
        public BuildingEarnScorePerRessourceAction()
        {
            // RessourceTypes and the other lists start null and ScorePerRessource at 0; being a
            // float, per-resource scores such as 0.5 can be held.
            this.ActionType = ActionType.BuildingEarnScorePerRessource;
        }

        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        public ActionType ActionType { get; set; }

        /// <summary>
        /// Gets or sets the follow up action.
        /// </summary>
        public List<IAction> FollowUpActions { get; set; }

        /// <summary>
        /// Gets or sets the preconditions.
        /// </summary>
        public List<IPrecondition> Preconditions { get; set; }

        /// <summary>
        /// Gets or sets wether an acition it is repeatable.
        /// </summary>
        public bool Repeatable { get; set; }

        /// <summary>
        /// Gets or sets the ressource types to check for.
        /// </summary>
        public List<RessourceType> RessourceTypes { get; set; }

        /// <summary>
        /// Gets or sets the score per ressource.
        /// </summary>
        public float ScorePerRessource { get; set; }

        /// <summary>
        /// Gets or sets the building type to check and give ressources to.
        /// </summary>
        public BuildingType BuildingType { get; set; }
    }
}
