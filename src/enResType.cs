/*
 * Categories of resource, with zero as the default, unset type.
 */
using UnityEngine;

public enum enResType
{
	enResType_Default = 0,

	enResType_Texture = 1,

	enResType_Bytes = 2,

	enResType_Prefab = 3,

	enResType_Sound = 4,

	enResType_Scene = 5
};
