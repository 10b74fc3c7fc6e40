/*
 * Lazy singleton holding the chat text being typed and the NGUILayout that displays chat. Init
 * must run before the layout is used, and NGUIChatInput calls it in Start. HitEnter sends the
 * trimmed text on channel 0 and clears it.
 */
using System;
using UnityEngine;
using ObneTra;

namespace ObneTra
{
    public class ChatMessage
    {
        public ChatMessage() { }

        //类实例，单件
        private static ChatMessage m_self = null;
        public static ChatMessage Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new ChatMessage();
                }
                return m_self;
            }
        }

        public NGUILayout chatLayout;

		public void Init(GameObject panel,Rect winRect)
		{
			chatLayout = new NGUILayout(panel, winRect);
		}

        public string m_szInputText = string.Empty;

        // 回车发送消息
        public void HitEnter()
        {
            // 去掉回车
            char[] trimChar = { '\r', '\n' };
            // Only leading and trailing line breaks are removed; spaces stay.
            m_szInputText = m_szInputText.Trim(trimChar);

            int channel = 0;

            GameClient.Instance.chat(channel, m_szInputText);
            m_szInputText = string.Empty;
        }

    }
}
