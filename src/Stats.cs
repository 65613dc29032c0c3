using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'Stats' state
public partial class Stats : State
{
	private StateTransition _OpenMenu;
	
	public virtual StateTransition OpenMenu
	{
		get
		{
			return this._OpenMenu;
		}
		set
		{
			this._OpenMenu = value;
		}
	}
	
	public override string Name
	{
		get
		{
			return "Stats";
		}
	}
	
	private void OpenMenuTransition()
	{
		this.Transition(this.OpenMenu);
	}
}
