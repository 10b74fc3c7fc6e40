/*
 * Keeps the client's saved settings and remembered logins in one lazily created instance, and
 * moves them to and from a single file. The constructor loads that file if it exists and otherwise
 * fills in defaults. On the Windows web player nothing is loaded. SaveConfig writes the fields
 * with a BinaryWriter in a fixed order, turns the bytes into Base64, passes the text through
 * Utilities.Encode and stores it as ASCII. LoadConfig undoes each of these steps in reverse, so
 * both methods must keep the same field order. LoginList is kept to at most saveNum entries by
 * addLogin.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ConfigManager 
{	
	/// <summary>
	/// Created on the first read of Instance and reused after that.
	/// </summary>
	private static ConfigManager mInstance=null;
	/// <summary>
	/// Upper bound on LoginList entries, enforced only when addLogin appends a name that is not
	/// already stored.
	/// </summary>
	private int saveNum = 10;
	
	private int mVersion;
	private string mUsername;
	private string mPassword;
	private int mServerID;
	private bool mOpenMusic;
	private string mLoginUrl;
	private string mRegisterUrl;

	private bool mCheckUseIBCallDestiny;
	private bool mIsShowPlayer;
	
	/// <summary>
	/// Remembered name/password pairs, oldest first. SaveConfig writes them after the fixed fields,
	/// preceded by their count.
	/// </summary>
	public List<LoginInfo> LoginList = new List<LoginInfo>();
	
	public static ConfigManager Instance
	{
		get
		{
			if(mInstance==null)
			{
				mInstance=new ConfigManager();
			}
			return mInstance;
		}
	}
	
	public string ConfigDataFilename
	{
		get
		{
			string filename;
			// The document path from Utilities.GetDocumentPath is joined to the file name with no
			// separator added.
			if(Application.platform==RuntimePlatform.Android)
			{
				filename=Application.persistentDataPath+"//config.data";
			}
			else
			{
				string path=Utilities.GetDocumentPath();
				filename=path+"config.data";
			}
			return filename;
		}
	}
	
	public int Version
	{
		get
		{
			return mVersion;
		}
		set
		{
			mVersion=value;
		}
	}
	
	public string Username
	{
		get 
		{
			return mUsername;
		}
		set
		{
			mUsername=value;
		}
	}
	
	public string Password
	{
		get
		{
			return mPassword;
		}
		set
		{
			mPassword=value;
		}
	}

	public int ServerID
	{
		get
		{
			return mServerID;
		}
		set
		{
			mServerID=value;
		}
	}
	
	public bool OpenMusic
	{
		get
		{
			return mOpenMusic;
		}
		set
		{
			mOpenMusic=value;
		}
	}
	
	public string LoginUrl
	{
		get
		{
			return mLoginUrl;
		}
		set
		{
			mLoginUrl=value;
		}
	}
	
	public string RegisterUrl
	{
		get
		{
			return mRegisterUrl;
		}
		set
		{
			mRegisterUrl=value;
		}
	}

	public bool CheckUseIBCallDestiny
	{
		get
		{
			return mCheckUseIBCallDestiny;
		}
		set
		{
			mCheckUseIBCallDestiny = value;
		}
	}

	public bool IsShowPlayer
	{
		get
		{
			return mIsShowPlayer;
		}
		set
		{
			mIsShowPlayer = value;
		}
	}
	
	public ConfigManager()
	{
		// On the web player Initialize is skipped, so every field keeps its type default (null
		// strings, 0, false) and LoginList stays empty.
		if(Application.platform!=RuntimePlatform.WindowsWebPlayer)
		{                                   	
			Initialize();
		}
	}	
	
	public void Initialize()
	{
		string filename=ConfigDataFilename;
		// Defaults are only held in memory; nothing is written to disk until SaveConfig is called.
		if(File.Exists(filename))
		{
			LoadConfig();
		}
		else
		{
			Version=2;
			Username=string.Empty;
			Password=string.Empty;
			ServerID=-1;
			OpenMusic=true;
			LoginUrl="http://203.0.113.61/loginex";
			RegisterUrl="http://203.0.113.61/registerex";
			CheckUseIBCallDestiny = true;
			IsShowPlayer = true;
			LoginList.Clear();	
		}
	}
	
	public void LoadConfig()
	{
		string filename=ConfigDataFilename;
		// File bytes are read as ASCII, passed through Utilities.Decode, then Base64-decoded into
		// the binary field stream.
		byte[]buffer=Utilities.ReadFile(filename);
		string str=System.Text.Encoding.ASCII.GetString(buffer);
		str=Utilities.Decode(str);
		byte[]decodebytes=Convert.FromBase64String(str);
		MemoryStream ms=new MemoryStream(decodebytes);
		BinaryReader reader=new BinaryReader(ms);
		
		int version=reader.ReadInt32();
		Username=reader.ReadString();
		Password=reader.ReadString();
		ServerID=reader.ReadInt32();
		// Booleans are stored as Int32, and only the value 1 reads back as true.
		OpenMusic=reader.ReadInt32()==1?true:false;	
		LoginUrl=reader.ReadString();
		RegisterUrl=reader.ReadString();
		CheckUseIBCallDestiny = reader.ReadInt32() == 1?true:false;
		IsShowPlayer = reader.ReadInt32() == 1?true:false;
		// PeekChar returns -1 at the end of the stream. A file that ends after IsShowPlayer
		// therefore leaves LoginList as it was, and any other value means a count and the pairs
		// follow.
		int deviceNum=reader.PeekChar();
		if(deviceNum>-1)
		{		
			deviceNum=reader.ReadInt32();
			LoginList.Clear();
			for(int i=0;i<deviceNum;++i)
			{
				LoginInfo info = new LoginInfo();
				info.name = reader.ReadString();
				info.password = reader.ReadString();
				LoginList.Add(info);
			}	
		}
		
		// Applies the loaded music setting straight away.
		PlayOpenMusic();
	}

	/// <summary>
	/// Finds the object named "MainCamera" and plays or stops its AudioSource to match OpenMusic.
	/// It does nothing if either the object or the source is missing.
	/// </summary>
	private void PlayOpenMusic()
	{
		GameObject tempObj= GameObject.Find("MainCamera");
		if(tempObj!=null)
		{
			AudioSource source=tempObj.GetComponent<AudioSource>();

			if( source == null)
				return;

			if(OpenMusic)
			{
				source.Play();
			}
			else
			{
				source.Stop();
			}
		}
	}
	
	/// <summary>
	/// The write order here must stay identical to the read order in LoadConfig. BinaryWriter
	/// length-prefixes every string and requires it to be non-null.
	/// </summary>
	public void SaveConfig()
	{
		string filename=ConfigDataFilename;
		MemoryStream ms=new MemoryStream();
		BinaryWriter writer=new BinaryWriter(ms);
		writer.Write(Version);
		writer.Write(Username);
		writer.Write(Password);
		writer.Write(ServerID);
		writer.Write(OpenMusic?1:0);	
		writer.Write(LoginUrl);
		writer.Write(RegisterUrl);
		writer.Write(CheckUseIBCallDestiny?1:0);
		writer.Write(IsShowPlayer?1:0);
		
		int deviceNum = LoginList.Count;
		writer.Write( deviceNum);
		foreach(LoginInfo info in LoginList)
		{
			writer.Write(info.name);
			writer.Write(info.password);
		}
		
		writer.Flush();
		
		// GetBuffer returns the whole internal buffer, which can be longer than the data written,
		// so the length is limited to ms.Length.
		string str=Convert.ToBase64String(ms.GetBuffer(),0,(int)ms.Length);
		string encodestr=Utilities.Encode(str);
		Utilities.WriteFile(filename,System.Text.Encoding.ASCII.GetBytes(encodestr));
	}
	
	/// <summary>
	/// A name that is already stored is removed and re-added at the end with the new password, and
	/// the count is unchanged. A new name is appended, and if the count then exceeds saveNum the
	/// oldest entry at index 0 is dropped. For example, 10 stored plus a new one gives 11, which is
	/// over 10, so the first is removed and 10 remain.
	/// </summary>
	public void addLogin(string name, string password)
	{
		LoginInfo info = new LoginInfo();
		info.name = name;
		info.password = password;
		foreach (LoginInfo li in LoginList)
		{
			if (li.name == name)
			{
				// The method returns right after changing the list, so the foreach is never
				// resumed over the modified list.
				LoginList.Remove(li);
				LoginList.Add(info);
				return ; 
			}
		}
		LoginList.Add(info);
		if (LoginList.Count > saveNum)
		{
			LoginList.RemoveAt(0);
		}
	}
}
