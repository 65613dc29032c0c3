using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'GameOverSocial' state
public partial class GameOverSocial : State
{
	public override string Name
	{
		get
		{
			return "GameOverSocial";
		}
	}
}
