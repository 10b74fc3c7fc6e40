/// <summary>
/// Plain data holder whose constructor fills six public fields, which callers can still overwrite
/// afterwards.
/// </summary>
class ElementCfg
{
	public int icontype;
	public string atlasPath;
	public string spriteName;
	public string OpenUIName;
	public string btnLabel;
	public string desc;
	/// <summary>
	/// Arguments map to fields in declared order, and nulls are stored unchecked.
	/// </summary>
	public ElementCfg(int ictp,string atlaspath,string sprite,string uiname,string lbl,string ds)
	{
		icontype = ictp;
		atlasPath = atlaspath;
		spriteName = sprite;
		OpenUIName = uiname;
		btnLabel = lbl;
		desc = ds;
	}
	
}
