/*
 * Declares two price kinds and two item kinds, each valued 0 and 1.
 */
using System;

namespace PriveLio
{
	public enum PriceType
	{
		Cash=0,
		Action=1,
	}

	public enum ItemType
	{
		Cash2Item=0,
		Action2Item=1,
	}
}
