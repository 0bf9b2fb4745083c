/*
 * Manages a pooled map tile. SetTile resets the type, state, grid point, scale and position for
 * reuse. SetEffectPoint fills the list of linked grid points from a flat x,y array. Two HOTween
 * animations show or hide a hidden tile and drop a weak tile, and each reports back through its
 * callback when it finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class Tile : BMRecycler {
	public TILE_TYPE type;
	public TILE_STATE state;
	public Point point;
	public List<Point> effectPoint = new List<Point>();
	
	private Action<int> OnGameOver;
	private Action OnCubeAction;
	
	public void SetTile(TILE_TYPE _type, Point _point, bool _isSetAniPos) {
		type = _type;
		
		switch(_type) {
			case TILE_TYPE.HIDDEN :
			case TILE_TYPE.NONE :
				transform.localScale = Vector3.zero;
				state = TILE_STATE.NONE;
				
				// Invisible types ignore the raised start height, so they sit at y 0 with zero
				// scale.
				_isSetAniPos = false;
				break;
				
			case TILE_TYPE.SOFT_SWITCH :
			case TILE_TYPE.HARD_SWITCH :
				transform.localScale = Vector3.one;
				state = TILE_STATE.SWITCH_OFF;
				break;
				
			default :
				transform.localScale = Vector3.one;
				state = TILE_STATE.NORMAL;
				break;
		}
		
		point = _point;
		effectPoint.Clear();
		
		// With _isSetAniPos the tile starts 20 units up instead of at y 0.
		transform.localPosition = Utility.GetWorldPos(new Vector3(_point.x, _isSetAniPos ? 20 : 0, _point.y));
		transform.localEulerAngles = Vector3.zero;
	}
	
	public void SetMaterial(Material _material) {
		GetComponentInChildren<MeshRenderer>().material = _material;
	}
	
	public void SetEffectPoint(int[] _effectPoint) {
		// Pairs are read in order, and the last value of an odd-length array is dropped;
		// {3,4,5,4,9} adds (3,4) and (5,4). Points are appended, so SetTile must run first to
		// clear the old ones.
		for(int i=0; i<_effectPoint.Length/2; i++) {
			effectPoint.Add(new Point(_effectPoint[i * 2], _effectPoint[i * 2 + 1]));
		}
		
		if(type == TILE_TYPE.MOVING_WALKER) {
			SetRotation();
		}
	}
  	
  	public void AppearHiddenTile(bool _isAppear, Action _action) {
  		OnCubeAction = _action;
  		Vector3 scale = Vector3.zero;
  		
  		if(_isAppear) {
			state = TILE_STATE.NORMAL;
			scale = Vector3.one;
  		}
  		else {
  			state = TILE_STATE.NONE;
  			scale = Vector3.zero;
  		}
  		
		SequenceParms parms = new SequenceParms();
		parms.OnComplete(() => {OnCubeAction();});
		
		Sequence seq = new Sequence(parms);
		seq.Insert(0, HOTween.To(transform, 0.2f, new TweenParms()
			.Prop("localScale", scale)
			.Ease(EaseType.EaseInCubic)
		));
		seq.Play();
  	}
  	
	public void WeakTileAction(Action<int> _action) {
		OnGameOver = _action;
		
		SequenceParms parms = new SequenceParms();
		parms.OnStart(() => {BMSoundHelper.Play("Breakweak");});
		// The callback receives 0 after the half-second, 20-unit fall finishes.
		parms.OnComplete(() => {OnGameOver(0);});
		
		Sequence seq = new Sequence(parms);
		seq.Insert(0, HOTween.To(transform, 0.5f, new TweenParms()
			.Prop("localPosition", transform.localPosition - Vector3.up * 20.0f)
			.Ease(EaseType.EaseInCubic)
		));
		seq.Play();
	}
  	
  	private void SetRotation() {
  		// Only the first effect point is used. An offset that is not one step along an axis keeps
  		// the zero rotation that SetTile set.
  		Point dest = new Point(effectPoint[0].x - point.x, effectPoint[0].y - point.y);
  		
  		if(dest.x == 1) transform.localEulerAngles = Vector3.zero;
  		else if(dest.x == -1) transform.localEulerAngles = Vector3.up * 180;
  		else if(dest.y == 1) transform.localEulerAngles = Vector3.up * -90;
  		else if(dest.y == -1) transform.localEulerAngles = Vector3.up * 90;
  	}
}
