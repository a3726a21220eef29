/*
 * Sound effect keys, numbered from one so zero names no sound.
 */
using UnityEngine;

public enum enSound
{
	KEY_BTN_TAP = 1,

	KEY_CLOCK_TICK = 2,

	KEY_OBJECT_PICK = 3,

	KEY_WRONG = 4,

	KEY_SHOW = 5,

	KEY_NOTICE = 6,

	KEY_INPUT_NUMBER = 7
};
