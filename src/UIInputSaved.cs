using UnityEngine;

/// <summary>
/// Input field that automatically saves its value to player prefs.
/// </summary>

[AddComponentMenu("NGUI/UI/Input (Saved)")]
public class UIInputSaved : UIInput
{
	public string playerPrefsField;

	/// <summary>
	/// Load saved data on start.
	/// </summary>

	void Start ()
	{
		// Init runs before the saved value is applied so it cannot overwrite it.
		Init();

		if (!string.IsNullOrEmpty(playerPrefsField) && PlayerPrefs.HasKey(playerPrefsField))
			text = PlayerPrefs.GetString(playerPrefsField);
	}

	/// <summary>
	/// Save the data when the application quits.
	/// </summary>

	void OnApplicationQuit ()
	{
		// Saves only on quit, so edits are lost if the application stops without quitting.
		if (!string.IsNullOrEmpty(playerPrefsField))
			PlayerPrefs.SetString(playerPrefsField, text);
	}
}
