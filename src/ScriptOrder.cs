using System;

/// <summary>
/// Execution order of a script, as set in the editor's script order list.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ScriptOrder : Attribute
{
    public int order;

    public ScriptOrder(int order)
    {
        this.order = order;
    }
}
