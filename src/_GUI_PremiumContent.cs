/*
 * Defines public store-item states and assembly-internal store states, both numbered from zero.
 */
using UnityEngine;

public enum StoreItemState
{
	active,
	dying,
	fadeout
}

internal enum StoreState
{
	inactive,
	enter,
	active,
	exit
}
