/*
 * Groups several UIFont objects so text can span them, with each font covering its own character
 * range. Spacing setters copy one value onto every font, while the getters, size, measuring and
 * wrapping read the first font and hand it this set. getUIFontByChar reports a font's index, which
 * Print uses to pick the font that draws.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFontSet : MonoBehaviour {
	[SerializeField] List<UIFont> mFont = new List<UIFont>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public int FontCount{get{return mFont.Count;}}
	public int horizontalSpacing
	{
		get { return mFont[0].horizontalSpacing; }
		set {foreach(var font in mFont) {font.horizontalSpacing = value;} }
	}
	
	public int verticalSpacing
	{
		get { return mFont[0].verticalSpacing; }
		set {foreach(var font in mFont) {font.verticalSpacing = value;} }
	}
	
	public UIFont uiFont(int index){
		if(index>=mFont.Count) return null;
		return mFont[index];
	}
	
	/// <summary>
	/// An index at or past the end appends instead, so index 5 on a two-font list lands at position
	/// 2.
	/// </summary>
	public void setUiFont(int index,UIFont ft){
		if(index>=mFont.Count){
			mFont.Add(ft);
		}else{
			mFont[index] = ft;
		}
	}
	
	public int size
	{
		get
		{
			return mFont[0].size;
		}
	}
	
	/// <summary>
	/// First match wins; with no match it returns null and curfontset equals the font count.
	/// </summary>
	public UIFont getUIFontByChar(int c,out int curfontset)
	{
		curfontset=0;
		foreach(var font in mFont) {
			if(font.InCharRange(c)) return font;
			++curfontset;
		}
		return null;
	}
	
	public Vector2 CalculatePrintedSize (string text, bool encoding)
	{
		return mFont[0].CalculatePrintedSize(text,encoding, this);
	}
	
	public void Print (string text, Color color, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols, bool encoding,UIFont.Alignment alignment, int lineWidth, int fontsetindex)
	{
		mFont[fontsetindex].Print(text, color, verts, uvs, cols, encoding, alignment, lineWidth, this, fontsetindex);
	}
	
	public string WrapText (string text, float maxWidth, bool multiline, bool encoding)
	{
		return mFont[0].WrapText(text, maxWidth, multiline, encoding, this);
	}

}
