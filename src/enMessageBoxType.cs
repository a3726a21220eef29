using UnityEngine;

/// <summary>
/// Values are implicit, so reordering members renumbers them. OK_CANCEL is 0 and the default.
/// </summary>
public enum enMessageBoxType
{
	OK_CANCEL,
	OK,
	CANCEL
}
