/*
 * Serializable precondition tagged PreconditionType.RowEmptySpace. Its constructor creates the
 * RowTypes list empty, so callers can add several RowType values without a null check; Blocking is
 * its other setting.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Actions;
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class RowEmptySpacePrecondition : IPrecondition
    {
        public RowEmptySpacePrecondition()
        {
            this.PreconditionType = PreconditionType.RowEmptySpace;
            this.RowTypes = new List<RowType>();
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public List<RowType> RowTypes { get; set; }
    }
}
