/*
 * Queues raw network messages and hands them to a ProtocolEvent in batches. ReceiveProtocol copies
 * each buffer into a locked inbox. AnalyzeProtocol moves the inbox into a work queue and
 * dispatches up to 20 messages per call. Each dispatch refreshes the timestamp that
 * IsNeedReconnect checks against 60 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LhNetClient;

namespace ObneTra
{
	public class Protocol
	{
		private List<byte[]> m_ProtocolList = new List<byte[]>();
		private List<byte[]> m_PorProtocolList = new List<byte[]>();
		private ProtocolEvent mEvent = null;
		private float mfLastAnalyzeTime = 0f;
		private bool mIsStart = false;
		
		public Protocol()
		{
			
		}
		
		/// <summary>
		/// This must run before AnalyzeProtocol handles any message, because dispatch calls mEvent
		/// directly.
		/// </summary>
		public void InitProtocolEvery()
		{
			mEvent = new ProtocolEvent();
		}
		
		public ProtocolEvent MyEvent
		{
			get { return mEvent; }
		}
		
		public void StartTime()
		{
			mIsStart = true;
			mfLastAnalyzeTime = Time.time;
		}
		
		public void EndTime()
		{
			mIsStart = false;
		}
		
		public float GetLastAnalyzeTime()
		{
			return (Time.time - mfLastAnalyzeTime);
		}
		
		public bool IsNeedReconnect()
		{
			if (mIsStart && (Time.time - mfLastAnalyzeTime) > 60f)
				return true;
			return false;
		}
		
		public void AnalyzeProtocol()
		{
			lock (m_ProtocolList)
			{
				if (m_ProtocolList.Count > 0)
				{	//处理缓冲区新数据	
					foreach (byte[] data in m_ProtocolList)
						m_PorProtocolList.Add(data);
					m_ProtocolList.Clear();
				}
			}
			// Handles at most 20 messages per call; the rest wait, in order, for later calls.
			for (int count = 20; (m_PorProtocolList.Count > 0) && (0 < count); count--)
			{	//处理协议队列
				byte[] data = m_PorProtocolList[0];
				m_PorProtocolList.RemoveAt(0);	//从队列中删除处理过的协议
				mEvent.OnEvent(data);
				mfLastAnalyzeTime = Time.time;
			}
		}
		
		public void ReceiveProtocol(object src, NetEventHandle mea)
		{
			ushort wlen = mea.BufSize;
			if (wlen <= 0 || wlen > KNetDefine.m_NetBufLen)
				return;
			
			byte[] srcBuf = new byte[wlen];
			Array.Copy(mea.Buffer, srcBuf, wlen);
			lock (m_ProtocolList)
			{
				m_ProtocolList.Add(srcBuf);
			}
		}
	}
}
