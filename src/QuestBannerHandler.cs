/*
 * Shows a banner each time a quest is achieved. The handler subscribes to
 * QuestManager.OnAchievedQuest in Start and unsubscribes in OnDestroy. Each banner is taken from
 * the pool under the root, slides down, holds, fades out, and is then handed back to the pool.
 * currentZ drops by one for each banner shown and rises again when that banner's tween completes,
 * so banners on screen at the same time sit at different depths.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using PriveLio;
using PriveLio.Quest;

//=======================================================
public class QuestBannerHandler : MonoBehaviour
{
	[SerializeField] Transform questBannerRoot;

	/// <summary>
	/// Depth for the next banner; it stays at 0 when no banner is playing.
	/// </summary>
	float currentZ;
	const float BANNER_HEIGHT = 3.5f;

	void Start()
	{
		QuestManager.OnAchievedQuest += OnAchievedQuest;
	}

	void OnDestroy()
	{
		QuestManager.OnAchievedQuest -= OnAchievedQuest;
	}

	//-----------------------------------------------------
	public void DoDataExchange()
	{

	}

	//-----------------------------------------------------
	IEnumerator OnAchievedQuest(Quest _quest)
	{
		var banner = BMPool.GetItem("QuestBanner", questBannerRoot).GetComponent<QuestBanner>();
		banner.transform.localPosition = new Vector3(0, 0, currentZ);
		banner.Init(_quest);
		currentZ--;

		var tw = AnimateBanner(banner);

		// The banner is released only after the whole slide, hold and fade sequence completes.
		yield return StartCoroutine(tw.WaitForCompletion());

		BMPool.Abandon(banner.gameObject);
		currentZ++;
	}

	//-----------------------------------------------------
	Sequence AnimateBanner(QuestBanner _banner)
	{
		Sequence seq = new Sequence();
		TweenParms parm;
		// 3.2 s is the 0.7 s slide plus the 2.5 s hold, so every fade starts as the hold ends and
		// the sequence lasts 3.7 s.
		float colorDelay = 3.2f;

		// Slides 6.3 units down (3.5*2-0.7) and keeps the banner's own z, so the depth from
		// currentZ survives the tween.
		parm = new TweenParms().Prop("localPosition", Vector3.down * (BANNER_HEIGHT*2-0.7f) + Vector3.forward * _banner.transform.localPosition.z);
		seq.Append(HOTween.To(_banner.transform, 0.7f, parm));
		seq.AppendInterval(2.5f);
		
		// Unity's GetComponentsInChildren includes the banner's own transform, so the root is
		// faded too.
		var comps = _banner.transform.GetComponentsInChildren<Transform>();
		foreach( var comp in comps )
		{
			var t = FadeOut(comp.gameObject, 0.5f, 0f);
			// A child with no colorable component adds no tween.
			if( t == null )
				continue;
			seq.Insert(colorDelay, t);
		}

		seq.Play();
		return seq;
	}

	//-----------------------------------------------------
	Tweener FadeOut(GameObject _go, float _duration, float _toAlpha = 0f)
	{
		object tgt = FindColoredObject(_go);
		if( tgt != null )
		{
			// Any running tween on the target is finished first, and alpha is reset to 1, so a
			// pooled banner that faded before starts opaque.
			HOTween.Complete(tgt);
			var color = tgt.GetPropValue<Color>("color");
			color.a = 1f;
			tgt.SetPropValue<Color>("color", color);
			color.a = _toAlpha;
			var parm = new TweenParms().Prop("color", color);
			return HOTween.To(tgt, _duration, parm);
		}
		
		return null;
	}

	//-----------------------------------------------------
	private object FindColoredObject(GameObject _go)
	{
		// Only objects with a renderer and shared material qualify. The check order is tk2d sprite
		// first, then tk2d text mesh, then the material's _Color.
		if( _go.gameObject.GetComponent<Renderer>() == null )
			return null;
		if( _go.gameObject.GetComponent<Renderer>().sharedMaterial == null )
			return null;

		var sprite = _go.GetComponent<tk2dBaseSprite>();
		if( sprite != null )
			return sprite;
		
		var text = _go.GetComponent<tk2dTextMesh>();
		if( text != null )
			return text;

		// Renderer.material gives this renderer its own material instance, so the fade does not
		// change other objects that share the material.
		if( _go.GetComponent<Renderer>().sharedMaterial.HasProperty("_Color") )
			return _go.GetComponent<Renderer>().material;

		return null;
	}
}
