/*
 * A precondition of type BuildableFarmfield, set by the constructor, that carries an amount plus
 * blocking and connected flags.
 */
using System;

namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [Serializable]

    public class BuildableFarmfieldPrecondition : IPrecondition
    {
        public BuildableFarmfieldPrecondition()
        {
            PreconditionType = PreconditionType.BuildableFarmfield;
        }

        public int Amount { get; set; }

        public PreconditionType PreconditionType { get; set; }

        public bool Blocking { get; set; }

        public bool Connected { get; set; }
    }
}
