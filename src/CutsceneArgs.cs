/*
 * Carries one flag telling event listeners whether a cutscene is active.
 */
using System;
using UnityEngine;

public class CutsceneArgs : EventArgs
{
	public bool isCutsceneActive;

	public CutsceneArgs(bool value)
	{
		isCutsceneActive = value;
	}
}
