/*
 * Declares callback delegates taking zero to three arguments, and the enums the game shares for
 * cube movement, tiles, daily items, game states, locales, store entries and UI layout.
 */
using UnityEngine;

//=======================================================
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T,U>(T arg1, U arg2);
public delegate void Callback<T,U,V>(T arg1, U arg2, V arg3);

//=======================================================
public enum CUBE_DIRECTION
{
	/// <summary>
	/// NONE is -1 so that UP, RIGHT, DOWN and LEFT keep the values 0 to 3, listed in clockwise
	/// order.
	/// </summary>
	NONE = -1,
	UP = 0,
	RIGHT = 1,
	DOWN = 2,
	LEFT =3,
}

//=======================================================
public enum CUBE_STATE
{
	NONE = 0,
	MOVE = 1,
	DROP = 2,
}

//=======================================================
public enum CUBE_TYPE
{
	SHORT = 1,
	NORMAL = 2,
	LONG = 3,
}

//=======================================================
public enum DAILYITEM_STATE
{
	NONE = 0,
	AVAILABLE = 1,
	GET = 2,
}

//=======================================================
public enum DAILYITEM_TYPE
{
	HINT = 0,
	SKIN = 1,
}

//=======================================================
public enum DIRECTION
{
	/// <summary>
	/// Unlike CUBE_DIRECTION, NONE here is 0 and the sides run up, down, left, right, so numeric
	/// values of the two enums do not correspond.
	/// </summary>
	NONE = 0,
	UP = 1,
	DOWN = 2,
	LEFT = 3,
	RIGHT = 4,
	RANDOM = 5,
}

//=======================================================
public enum GAME_STATE
{
	/// <summary>
	/// NONE sits below LOADING at -1, so LOADING through WAIT keep the values 0 to 5.
	/// </summary>
	NONE = -1,
	LOADING = 0,
	PLAY = 1,
	CLEAR = 2,
	GAMEOVER = 3,
	HINT = 4,
	WAIT = 5,
}

//=======================================================
public enum LocaleType
{
	EN = 0,
    SE = 1,
    DK = 2,
    NO = 3,
    DE = 4,
    /// <summary>
    /// MAX_LOCALE equals the number of locale entries declared before it.
    /// </summary>
    MAX_LOCALE = 5,
}

//=======================================================
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

//=======================================================
public enum PAGE_ICON_ALIGN
{
	DISABLE,
	TOP,
	BOTTOM,
}

//=======================================================
public enum RECYCLE_STATE
{
	ABANDONED,
	PREPARED,
	OCCUPIED,
}

//=======================================================
public enum STORE_TYPE
{
	HINT,
	ADFREE,
	REWARD,
}

//=======================================================
public enum STRETCH_SIDE
{
	VIRTICAL,
	HORIZONTAL,
	BOTH,
}

//=======================================================
public enum TILE_STATE
{
	NONE = 0,
	NORMAL = 1,
	SWITCH_OFF = 2,
	SWITCH_ON = 3,
}

//=======================================================
public enum TILE_TYPE
{
	/// <summary>
	/// Every member has an explicit value, so reordering the members leaves each numeric value
	/// unchanged.
	/// </summary>
	NONE             = 0,
	NORMAL           = 1,
	START            = 2,
	GOAL             = 3,
	SOFT_SWITCH      = 4,
	HARD_SWITCH      = 5,
	HIDDEN           = 6,
	WEAK             = 7,
    TELEPORT         = 8,
    TELEPORT_POINT   = 9,
    MOVING_WALKER    = 10,
    SCALE            = 11,
}
