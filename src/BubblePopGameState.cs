/*
 * Adds no members of its own; the constructor only passes the view model and property name to the
 * base.
 */
using UnityEngine;

public class BubblePopGameState : BubblePopGameStateBase
{
    public BubblePopGameState(ViewModel vm, string propertyName) : base(vm, propertyName)
    {
    }
}
