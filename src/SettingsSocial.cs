using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'SettingsSocial' state
public partial class SettingsSocial : State
{
	public override string Name
	{
		get
		{
			return "SettingsSocial";
		}
	}
}
