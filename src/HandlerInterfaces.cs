/*
 * Declares lifecycle contracts for scenes, popups and overlays. Each has a data-exchange step, an
 * enter call that takes an untyped parameter, and a leave call. Also declares coroutine show and
 * hide animation hooks, and page and level callbacks for tk2d scroll pages.
 */
using UnityEngine;
using System.Collections;

//=======================================================
public interface IHandlerBase
{
	void DoDataExchange();
}

//=======================================================
public interface IGameScene : IHandlerBase
{
	void OnEnterScene(object param);
	void OnLeaveScene();
}

//=======================================================
public interface IPopupWnd : IHandlerBase
{
	void OnEnterPopup(object param);
	void OnLeavePopup();
}

//=======================================================
public interface IUIOverlay : IHandlerBase
{
	void OnEnterUIOverlay(object param);
	void OnLeaveUIOverlay();
}

//=======================================================
public interface IAnimationHandler
{
	IEnumerator CoShowAnimation();
	IEnumerator CoHideAnimation();
}

//=======================================================
public interface IScrollPage
{
	void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
	void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
}

//=======================================================
public interface IScrollLevel : IScrollPage
{
	/// <summary>
	/// enable is an out parameter, so every implementation must assign it before returning.
	/// </summary>
	void OnUpdateLevel(tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable);
}
