/*
 * Pairs a block's condition kind with the parsed expression that ScriptExecutionObject evaluates
 * before the block. For kind None the whole text is parsed. For other kinds only the middle piece
 * of a three-way split on parentheses is parsed. So ConditionFunction stays null when that split
 * fails, and always with the one-argument constructor.
 */
using LorleVel;

namespace ScriptEngine
{
    public class ScriptCondition
    {
        public ScriptCondition(ConditionType condType, string function)
        {
            ConditionType = condType;

            if (condType == ConditionType.None)
            {
                // ReSharper disable once HeapView.ObjectAllocation.Evident
                ConditionFunction = new ScriptFunction(function,0);
            }
            else
            {
                //funktioniert nicht bei geklammerten ausdrücken -> Clamping übernimmt Funktion
                var temp = function.SplitParts('(', ')',"'\"");
                if(temp.Length == 3)
                    // ReSharper disable once HeapView.ObjectAllocation.Evident
                    ConditionFunction = new ScriptFunction(temp[1],0);
            }
        }

        public ScriptCondition(ConditionType condType)
        {
            ConditionType = condType;
        }

        public ConditionType ConditionType { get; }

        public ScriptFunction ConditionFunction { get; }
    }
}
