/*
 * Shows a short completion popup. OpenWindow restarts the scale tween on FontObj and the position
 * and color tweens on each effect object, and Update closes the window once more than overTime
 * seconds have passed since showTime. ResetShow returns each tween to its start, disables it,
 * restores sprite colors and shrinks FontObj to zero scale, both at Awake and just before closing.
 */
using UnityEngine;
using ObneTra;

public class MobTaskFinUI : UiBase {
	
	public GameObject FontObj;
	public GameObject[] EffectObj;
	
	float showTime = 0;
	/// <summary>
	/// Seconds the popup stays open, counted from showTime.
	/// </summary>
	float overTime = 1.5f;

	// Use this for initialization
	void Awake () 
	{
		ResetShow ();
		showTime = Time.time;
	}
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if((Time.time - showTime) > overTime)
		{
			// Resets before closing so that the next open starts from a hidden, stopped state.
			ResetShow ();
			UIManager.Instance.CloseUi(name);
		}
	}
	
	public override void OpenWindow ()
	{
		base.OpenWindow ();
		
		TweenScale tweenScale = FontObj.GetComponent<TweenScale>();
		if(tweenScale != null)
		{
			tweenScale.Reset();
			tweenScale.Play(true);
		}
		for(int i = 0; i < EffectObj.Length; ++i)
		{
			TweenPosition tweenPos = EffectObj[i].GetComponent<TweenPosition>();
			if(tweenPos != null)
			{
				tweenPos.Reset();
				tweenPos.Play(true);
			}
			
			TweenColor tweenColor = EffectObj[i].GetComponent<TweenColor>();
			if(tweenColor != null)
			{
				tweenColor.Reset();
				tweenColor.Play(true);
			}
		}
		
		showTime = Time.time;
	}
	
	void ResetShow()
	{
		for(int i = 0; i < EffectObj.Length; ++i)
		{
			TweenPosition tweenPos = EffectObj[i].GetComponent<TweenPosition>();
			if(tweenPos != null)
			{
				tweenPos.Reset();
				tweenPos.enabled = false;
			}
			
			TweenColor tweenColor = EffectObj[i].GetComponent<TweenColor>();
			if(tweenColor != null)
			{
				tweenColor.Reset();
				tweenColor.enabled = false;
			}
			
			UISprite sprite = EffectObj[i].GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
		
		TweenScale tweenScale = FontObj.GetComponent<TweenScale>();
		if(tweenScale != null)
		{
			tweenScale.Reset();
			tweenScale.enabled = false;
		}
		// Zero scale hides the text until OpenWindow plays the scale tween again.
		FontObj.transform.localScale = Vector3.zero;
	}
}
