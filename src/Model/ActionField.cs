using garvoVo.Logic.ABV.Model.Actions;
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    /// <summary>
    /// One action space on the board, with its own pool and the action lists it triggers.
    /// </summary>
    [Serializable]
    public class ActionField
    {
        /// <summary>
        /// ActionFieldType.
        /// </summary>
        public ActionFieldType ActionFieldType { get; set; }

        /// <summary>
        /// Player GUID.
        /// </summary>
        public Guid OccupiedBy { get; set; }

        /// <summary>
        /// Current resource pool on the action field (rare cases: stone market for example)
        /// </summary>
        public RessourcePool RessourcePool { get; set; }

        /// <summary>
        /// Any last player triggers these actions.
        /// </summary>
        public List<IAction> OnUseAction { get; set; }

        /// <summary>
        /// At the end turn these actions will be triggered.
        /// </summary>
        public List<IAction> OnTurnAction { get; set; }

        /// <summary>
        /// Every list and pool starts empty, so actions can be appended without null checks.
        /// </summary>
        public ActionField()
        {
            // The pool starts with every resource and animal key at zero (see RessourcePool).
            RessourcePool = new RessourcePool();
            OnUseAction = new List<IAction>();
            OnTurnAction = new List<IAction>();
        }
    }
}
