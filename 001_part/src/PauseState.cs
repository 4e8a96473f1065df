/*
 * Enumerates three pause modes: disabled, museum and pause, numbered 0 to 2.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum PauseState
{
	disabled = 0,
	museum = 1,
	pause = 2
}
