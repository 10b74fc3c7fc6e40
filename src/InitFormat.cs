/*
 * Shows one formation as a clickable UI cell. Awake gathers the nine position sprites, and
 * ShowFormat then hides the slots that mFormatInfo marks as locked and sets the name label and
 * picture from the formation ID. Releasing a press sends OnSelectFormation, with this cell, to
 * mSendMsgObj. Hovering clears UIManager's m_bSceneWhirl flag and switches the cursor.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitFormat : MonoBehaviour
{
	public UISprite p0;
	public UISprite p1;
	public UISprite p2;
	public UISprite p3;
	public UISprite p4;
	public UISprite p5;
	public UISprite p6;
	public UISprite p7;
	public UISprite p8;

	public UISprite mFormatImg;
	public UISprite mSelect;
	public UILabel mLabel;
	
	public GameObject mSendMsgObj;

	public int mFormatId;
	public FormationInfo mFormatInfo;
	List<UISprite> mPs = new List<UISprite>();

	void Awake ()
	{
		// Add order matters, because ShowFormat pairs mPs[i] with mFormatInfo.mLocked[i].
		mPs.Add(p0);
		mPs.Add(p1);
		mPs.Add(p2);
		mPs.Add(p3);
		mPs.Add(p4);
		mPs.Add(p5);
		mPs.Add(p6);
		mPs.Add(p7);
		mPs.Add(p8);
	}
	
	void Start () {
	}

	void OnHover(bool isHover)
	{
		if (isHover)
		{
			UIManager.Instance.m_bSceneWhirl = false;

			UICursor.Instance.ShowCursor("Menu");
		}
		else
		{
			UIManager.Instance.m_bSceneWhirl = true;

			UICursor.Instance.ShowCursor("Normal");
		}
	}

	void OnPress(bool isDown)
	{
		if (!isDown)
		{
			// Only the release fires this, so a single click sends one message.
			if (mSendMsgObj != null)
				mSendMsgObj.SendMessage("OnSelectFormation", this);
		}
	}

	public void ShowFormat(bool isSelect)
	{
		if (mFormatInfo == null)
			return;

		if (isSelect)
		{
			mSelect.enabled = true;
		}
		else
		{
			mSelect.enabled = false;
		}

		// mLocked needs at least nine entries.
		for (int i=0; i<9; ++i)
		{
			if (mFormatInfo.mLocked[i])
			{
				mPs[i].enabled = false;
			}
			else
			{
				mPs[i].enabled = true;
			}
		}

		TFormation tf = FormationTable.Instance.mFormations[mFormatInfo.mFormationID];

		// NGUI colour tags make the name black.
		mLabel.text = "[000000]"+ tf.mName + "[-]";
		mLabel.enabled = true;

		// Integer division, so ID 3012 picks the sprite named "3".
		mFormatImg.spriteName = (mFormatInfo.mFormationID/1000).ToString();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
