/*
 * Language keys numbered from one, so zero matches no language.
 */
using UnityEngine;

public enum enLocalization
{
	KEY_CN = 1,
	KEY_EN = 2,
	KEY_JP = 3,
	KEY_FR = 4,
	KEY_GE = 5,
	KEY_IT = 6,
	KEY_KR = 7,
	KEY_RU = 8,
	KEY_SP = 9
}
