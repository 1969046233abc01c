/*
 * Holds one float value tied to one ActionFieldType, with both parts settable.
 */
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.AI
{
    public class AIActionFieldValue
    {
        public float Value { get; set; }
        public ActionFieldType ActionFieldType { get; set; }
    }
}
