/*
 * Decodes NPC menu packets from a byte buffer and holds the currently open NPC menu in a shared
 * NpcMenuInfo. SMenu and SOpenMenu read from an offset passed by ref and move it past every byte
 * they consume, so the caller can keep parsing after them. Integers are read with BitConverter in
 * machine byte order. Each menu item is a fixed 64-byte UTF-8 slot with its NUL padding removed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ObneTra
{
    public class SMenu
    {
        public int mMenuItemNum;
        public List<string> mMenuItems;

        public SMenu(byte[] data, ref int offset)
        {
            // A 16-bit count widened to int; a negative count reads no items.
            this.mMenuItemNum = BitConverter.ToInt16(data, offset);
            offset += sizeof(short);

            this.mMenuItems = new List<string>();
            // The loop stops early when fewer than 64 bytes remain, and the count is then reset to
            // the number of items actually read. Example: a count of 5 with 130 bytes left reads
            // two items, moves offset 128 bytes and sets the count to 2.
            for (int i = 0; i < this.mMenuItemNum && offset >= 0 && data.Length - offset >= 64; i++)
            {
                string str = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
                offset += 64;
                this.mMenuItems.Add(str);
            }
            this.mMenuItemNum = this.mMenuItems.Count;
        }
    }

    public class SOpenMenu
    {
        public int mNpcID;
        public int mMenuItemNum;
        public int mMessageLength;
        public List<string> mMenuItems;
        public string mMessage;

        public SOpenMenu(byte[] data, ref int offset)
        {
            this.mNpcID = BitConverter.ToInt32(data, offset);
            offset += sizeof(int);

            this.mMenuItemNum = BitConverter.ToInt16(data, offset);
            offset += sizeof(short);

            this.mMessageLength = BitConverter.ToInt16(data, offset);
            offset += sizeof(short);

            this.mMenuItems = new List<string>();
            for (int i = 0; i < this.mMenuItemNum && offset >= 0 && data.Length - offset >= 64; i++)
            {
                string str = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
                offset += 64;
                this.mMenuItems.Add(str);
            }
            this.mMenuItemNum = this.mMenuItems.Count;

            // The declared length is clamped to the bytes left, and to 0 when negative, so
            // GetString stays inside the buffer. Example: length 100 with 40 bytes left reads 40.
            this.mMessageLength = Math.Max(0, Math.Min(this.mMessageLength, data.Length - offset));
            this.mMessage = System.Text.Encoding.UTF8.GetString(data, offset, this.mMessageLength);
            offset += this.mMessageLength;
        }
    }

    public class NpcMenuInfo
    {
        static private NpcMenuInfo m_self = null;
        static public NpcMenuInfo Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new NpcMenuInfo();
                }
                return m_self;
            }
        }

        public int m_nNpcId = -1;
        public string m_szName = string.Empty;
        public string m_szTalk = string.Empty;  // NPC对话框内容
        public List<string> m_MenuList;//菜单
        public delegate void MenuCallback(int index);   // 菜单回调
        /// <summary>
        /// Static, so one callback is shared by the whole program.
        /// </summary>
        public static MenuCallback m_Callback;  // 菜单回调函数
    }
}
