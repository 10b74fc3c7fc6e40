/*
 * When the message box is confirmed, passes its input text to GameClient.SendActiveCode.
 */
using UnityEngine;

namespace ObneTra
{
	public static class ActiveCode
	{
		public static string actcode = string.Empty;
		
		public static void OnEnterCode(bool isClickOk, bool isSelect)
		{
			if (isClickOk == true)
			{
				GameClient.Instance.SendActiveCode(MessageBoxManager.Instance.mInfo.text);
			}
		}
	}
}
