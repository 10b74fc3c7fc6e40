/*
 * Queues error reports and uploads them to an FTP folder, one per Update call, and then shows each
 * error's dialog. SendError accepts each error type only once per ErrorMgr, except e_ip_return,
 * which is queued every time. The FTP address and login come from UnityNetWork's ErrorFtp string,
 * so that string must be set before an ErrorMgr is built.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
	public class ErrorMgr
	{
		private List<ErrorInfo> mlstError = null;
		private Dictionary<eErrorType, bool> mdictSendType = null;
		
		private string mstrFtpUrl = string.Empty; 
		private string mstrAcc = string.Empty;
		private string mstrPwd = string.Empty;
		
		private string mRandomValue;
		
		public ErrorMgr ()
		{
			// ErrorFtp is read as three '$'-separated parts: the folder URL, the account and the
			// password.
			string[] vv = UnityNetWork.Instance.ErrorFtp.Split('$');
			mstrFtpUrl = vv[0];
			mstrAcc = vv[1];
			mstrPwd = vv[2];
			Debug.Log(mstrFtpUrl);
			
			mlstError = new List<ErrorInfo>();
			mdictSendType = new Dictionary<eErrorType, bool>();
			
			// Chosen once per instance and put into every file name next to the timestamp.
			mRandomValue = UnityEngine.Random.value.ToString();
		}
		
		
		public void UDispose()
		{
			if(mlstError != null) 
			{
				mlstError.Clear();
				mlstError = null;	
			}
			if(mdictSendType != null)
			{
				mdictSendType.Clear();
				mdictSendType = null;	
			}
		}
		
		public void SendError(eErrorType type, string con)
		{
			if(type == eErrorType.e_ip_return || !mdictSendType.ContainsKey(type))
			{
				ErrorInfo info = new ErrorInfo(type,con);
				mlstError.Add(info);
				mdictSendType[info.mType] = true;//上了之后除了e_ip_return都不上
			}
		}
		
		public void Update()
		{
			if(mlstError != null && mlstError.Count > 0)
			{
				Upload(mlstError[0]);
				mlstError.RemoveAt(0);
			}
		}
		
		
		
		private void Upload(ErrorInfo info)
		{
			DateTime curDate = DateTime.Now;
			// The fields are not zero-padded, so the name reads
			// Year_Month_Day_Hour_Minute_Second_random, then a space, the type name and .txt.
			string title = curDate.Year + "_" +curDate.Month +"_"+ curDate.Day + "_"+curDate.Hour+"_"+curDate.Minute+"_"+curDate.Second+"_"+ mRandomValue+" "+info.mType.ToString()+".txt";
            string url = mstrFtpUrl + title;
            
			FtpWebRequest request2 = (FtpWebRequest)FtpWebRequest.Create(new Uri(url));
            request2.Credentials = new NetworkCredential(mstrAcc, mstrPwd); // ftp用户名和密码
            request2.KeepAlive = false;
            request2.Method = WebRequestMethods.Ftp.UploadFile;
            request2.UseBinary = true;
			string txt = SystemInfo.deviceModel+" "+info.mSend;
			
			byte[] bytess = System.Text.Encoding.UTF8.GetBytes(txt);
			int length = bytess.Length;
			request2.ContentLength = length;
			
			// Write failures are only logged, and the dialog below is shown whether or not the
			// upload worked.
			try
			{
				if(length > 0)
				{
					Stream pStream = request2.GetRequestStream();
					pStream.Write(bytess, 0, length);
					pStream.Close();
					Global.DebugLogWarning(info.mType + " "+info.mSend);
				}
			}
			catch(Exception exc)
			{
				Debug.Log(exc.Message);
			}
			
			if(info.mTitle != string.Empty)
			{
				NtModule.dialog(info.mTitle, info.mCon, info.mbExit);
			}
		}
		
	}
}
