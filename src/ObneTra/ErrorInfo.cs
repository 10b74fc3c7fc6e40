/*
 * Turns an error type and its detail text into the report text and the dialog that ErrorMgr
 * uploads and shows. mSend always carries the type name followed by the detail. Types given an
 * empty title and content produce no dialog, and mbExit is passed on to the dialog.
 */
namespace ObneTra
{
	public class ErrorInfo
	{
		public string mTitle = null ;
		public string mCon = null ;
		public string mSend = null ;
		public bool mbExit ;
		public eErrorType mType;
		
		
		public ErrorInfo (eErrorType type, string exc)
		{
			mType = type;
			mSend = type.ToString() +" "+ exc;
			// For e_save_path, a detail of "2" selects the message about the SD card being
			// unreachable; any other detail selects the message about low space.
			switch(type)
			{
			case eErrorType.e_sd_save:
				mTitle = "错误";
				mCon = "SD卡存储错误，请检查SD容量。";
				mbExit = true;
				break;
			case eErrorType.e_local_save:
				mTitle = "错误";
				mCon = "手机内存存储错误，请检查手机内存容量。";
				mbExit = true;
				break;
			case eErrorType.e_getip:
				mTitle = string.Empty;
				mCon = string.Empty;
				mbExit = false;
				break;
			case eErrorType.e_save_path:
				mTitle = "存储错误";
				mbExit = true;
				if(exc == "2")
				{
					mCon = "由于SD无法获取，请检查SD情况后重新启动游戏。";
				}
				else
				{
					mCon = "由于SD卡空间不足，请清理SD后重新启动游戏。";
				}
				break;
			case eErrorType.e_ip_return:
				mTitle = string.Empty;
				mCon = string.Empty;
				mbExit = false;
				break;
			case eErrorType.e_down_www:
				mTitle = string.Empty;
				mCon = string.Empty;
				mbExit = false;
				break;
			case eErrorType.e_edt_www:
				mTitle = string.Empty;
				mCon = string.Empty;
				mbExit = true;
				break;
				case eErrorType.e_wait:
				mTitle = string.Empty;
				mCon = string.Empty;
				mbExit = false;
				break;
				case eErrorType.e_down_over:
				mTitle = string.Empty;
				mCon = string.Empty;
				mbExit = false;
				break;
				case eErrorType.e_getip_over:
				mTitle = "错误";
				mCon = "对不起，您的网络出现异常，请重新进入游戏。";
				mbExit = true;
				break;
			default:
				return;
			}
		}
	}
}
