/*
 * Declares no members of its own; the constructor only hands both arguments to the base
 * constructor.
 */
using UnityEngine;

public class BubblePopGameStateMachine : BubblePopGameStateBase

{
    public BubblePopGameStateMachine(ViewModel vm, string propertyName) : base(vm, propertyName)
    {
    }
}
