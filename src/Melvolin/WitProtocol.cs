/*
 * Base for messages that marshal and unmarshal themselves, wrapped on the wire in an 8-byte header
 * of type, body size and checksum. Encode marshals the message into a scratch stream, then writes
 * the header and the body. Decode is usually reached through WitProtocolManager.Decode on a clone
 * of a registered prototype. It consumes one whole packet inside a stream transaction, checks type
 * and checksum, and unmarshals the body when AutoDecode is on.
 */
using System;
using UnityEngine;

namespace Melvolin
{
    /// <summary>
    /// network protocol base class
    /// only implement Marshal and Unmarshal
    /// </summary>
    public abstract class WitProtocol : WitMarshal
    {
        private ushort m_iSize;
        private ushort m_iType;
        private uint m_iCrc;
        private uint m_iViewId;
        private byte m_iTargetId;
        /// <summary>
        /// Holds the body of the last decoded packet; DecodeSelf unmarshals from it.
        /// </summary>
        private WitOctetsStream m_sDecode;

        public WitProtocol(ushort iType = 0)
        {
            m_sDecode = new WitOctetsStream();
            m_iType = iType;
        }

        public ushort Type
        {
            get { return m_iType; }
        }
        public uint ViewId
        {
            get { return m_iViewId; }
        }
        public byte TargetId
        {
            get { return m_iTargetId; }
        }

        /// <summary>
        /// A packet whose type or checksum does not match is still removed from rhsOS, because
        /// Commit runs before those checks. Only a short packet or an exception rolls the cursor
        /// back. A zero-size body leaves sData at 0, so its header checksum must also be 0 to pass.
        /// </summary>
        public bool Decode(WitOctetsStream rhsOS)
        {
            if (!WitProtocolManager.Instance.CheckDecodeProtocol(rhsOS))
            {
                return false;
            }

            m_iSize = 0;
            m_iCrc = 0;
            m_sDecode.Clear();
            ushort iType = 0;
            uint sData = 0;
            
            try
            {
                rhsOS.Begin();

                WitProtocolManager.Instance.ReadProtocolHeader(rhsOS, out iType, out m_iSize, out m_iCrc);
                if(rhsOS.AvailableSize >= m_iSize)
                {
                    if (m_iSize > 0)
                    {
                        rhsOS.Pop(m_sDecode, m_iSize);
                        sData = WitOSOperator.HawkCalcCrc(m_sDecode.ToArray());
                    }
                    rhsOS.Commit();
                }
                else
                {
                    // runout
                    rhsOS.Rollback();
                    return false;
                }
            }
            catch (System.Exception e)
            {
                rhsOS.Rollback();
                WitDebug.Log(e);
                return false;
            }
            
            if (m_iType != iType)
            {
                return false;
            }

            if (m_iCrc != sData)
            {
                // 检查crc
                WitDebug.Log("Protocol Crc Inconformity.");
                return false;
            }

            if (WitProtocolManager.Instance.AutoDecode)
            {
                return DecodeSelf();
            }

            return true;
        }

        /// <summary>
        /// Reads ViewId and TargetId from the front of the body only to expose them through the
        /// properties. It then rolls back, so Unmarshal sees the body from its start. A failed peek
        /// is logged and decoding continues.
        /// </summary>
        private bool DecodeSelf()
        {
            try
            {
                m_sDecode.Begin();

                // Peek session info
                m_sDecode.Read(ref m_iViewId);
                m_sDecode.Read(ref m_iTargetId);

                m_sDecode.Rollback();
            }
            catch (System.Exception ex)
            {
                m_sDecode.Rollback();
                WitDebug.Log("Decode Extra Data Error: " + ex);
            }

            try
            {
                m_sDecode.Read((WitMarshal)this);
            }
            catch (System.Exception ex)
            {
                WitDebug.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The size field is a ushort, so a header can describe bodies of at most 65535 bytes.
        /// Always returns true.
        /// </summary>
        public bool Encode(WitOctetsStream rhsOS)
        {
            WitOctetsStream outer = new WitOctetsStream();
            outer.Write(this);

            // 生成crc
            m_iSize = (ushort)outer.AvailableSize;
            m_iCrc = WitOSOperator.HawkCalcCrc(outer.ToArray());
            WitProtocolManager.Instance.WriteProtocolHeader(rhsOS, m_iType, m_iSize, m_iCrc);

            rhsOS.Push(outer.ToArray());

            return true;
        }

        public abstract WitProtocol Clone();
    }
}
