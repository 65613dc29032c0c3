/*
 * Settings state, named Settings, with OpenMenu and SocialSettings transitions. Each is kept in a
 * backing field and fired by a private helper that passes the property's current value to
 * Transition.
 */
using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'Settings' state
public partial class Settings : State
{
	private StateTransition _OpenMenu;
	
	private StateTransition _SocialSettings;
	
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
	
	public virtual StateTransition SocialSettings
	{
		get
		{
			return this._SocialSettings;
		}
		set
		{
			this._SocialSettings = value;
		}
	}
	
	public override string Name
	{
		get
		{
			return "Settings";
		}
	}
	
	private void OpenMenuTransition()
	{
		this.Transition(this.OpenMenu);
	}
	
	private void SocialSettingsTransition()
	{
		this.Transition(this.SocialSettings);
	}
}
