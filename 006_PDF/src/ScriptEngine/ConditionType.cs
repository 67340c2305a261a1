/*
 * Script condition kinds: None, If, Else and While.
 */
namespace ScriptEngine
{

    public enum ConditionType
    {
        None, If, Else, While
    }

}
