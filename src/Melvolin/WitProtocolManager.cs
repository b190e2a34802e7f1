/*
 * Keeps one prototype per protocol type and turns the front of a stream into protocol objects.
 * Decode checks that a full packet has arrived, peeks its type, clones the registered prototype
 * and lets the clone consume and parse the packet. Packets of unregistered types are skipped so
 * parsing continues with the next one. Header reading and writing live here, so WitProtocol and
 * this class agree on the order: type, size, then checksum.
 */
using System;
using System.Collections.Generic;

namespace Melvolin
{
    public class WitProtocolManager
    {
        private static WitProtocolManager m_pInstance;

        /// <summary>
        /// protocol header size = 8
        /// </summary>
        private int m_iProtoSize;
        /// <summary>
        /// Prototypes by type. Registering a type again replaces the earlier prototype.
        /// </summary>
        private Dictionary<ushort, WitProtocol> m_mRegister;
        private bool m_bAutoDecode;

        private WitProtocolManager()
        {
            m_iProtoSize = 2 + 2 + 4;
            m_mRegister = new Dictionary<ushort, WitProtocol>();
            m_bAutoDecode = true;
        }

        public bool AutoDecode
        {
            get
            {
                return m_bAutoDecode;
            }

            set
            {
                m_bAutoDecode = value;
            }
        }

        public static WitProtocolManager Instance
        {
            get
            {
                if (m_pInstance == null)
                {
                    m_pInstance = new WitProtocolManager();
                }

                return m_pInstance;
            }
        }

        public void Register(WitProtocol pProto)
        {
            m_mRegister[pProto.Type] = pProto;
        }

        /// <summary>
        /// Returns null when no complete packet is buffered or when the clone's Decode fails;
        /// either case ends the caller's loop. An unregistered packet is dropped and Decode calls
        /// itself again, once for each consecutive unknown packet.
        /// </summary>
        public WitProtocol Decode(WitOctetsStream rhsOS)
        {
            if (!CheckDecodeProtocol(rhsOS))
            {
                return null;
            }

            ushort iType = 0;
            WitProtocol pProto = null;

            // 提前扫描出协议号
            byte[] sType = new byte[2];
            sType[0] = rhsOS[0];
            sType[1] = rhsOS[1];
            iType = BitConverter.ToUInt16(sType, 0);

            // 查找协议并返回
            pProto = CreateProtocol(iType);

            // 未注册的协议：丢掉这一包，接着解析后面的
            if (pProto == null)
            {
                ushort iSize;
                uint iCrc;
                // CheckDecodeProtocol above guarantees that header and body are both present, so
                // Pop(iSize) cannot run short here.
                rhsOS.Begin();
                ReadProtocolHeader(rhsOS, out iType, out iSize, out iCrc);
                rhsOS.Pop(iSize);
                rhsOS.Commit();
                return Decode(rhsOS);
            }

            // 如果协议无法解析，出错中断
            if (pProto != null && !pProto.Decode(rhsOS))
            {
                pProto = null;
            }

            return pProto;
        }

        /// <summary>
        /// True when the 8 header bytes plus the body size read from bytes 2 and 3 are available. A
        /// 20-byte body, for example, needs 28 bytes.
        /// </summary>
        public bool CheckDecodeProtocol(WitOctetsStream xOS)
        {
            if (xOS.AvailableSize >= m_iProtoSize)
            {
                byte[] sSize = new byte[2];
                sSize[0] = xOS[2];
                sSize[1] = xOS[3];
                ushort iSize = BitConverter.ToUInt16(sSize, 0);

                if (xOS.AvailableSize >= m_iProtoSize + iSize)
                {
                    return true;
                }
            }

            return false;
        }

        public void ReadProtocolHeader(WitOctetsStream xOS, out ushort iType, out ushort iSize, out uint iCrc)
        {
            xOS.Pop(out iType);
            xOS.Pop(out iSize);
            xOS.Pop(out iCrc);
        }

        public void WriteProtocolHeader(WitOctetsStream xOS, ushort iType, ushort iSize, uint iCrc)
        {
            xOS.Push(iType);
            xOS.Push(iSize);
            xOS.Push(iCrc);
        }

        private WitProtocol CreateProtocol(ushort iType)
        {
            if (!m_mRegister.ContainsKey(iType))
            {
                WitDebug.Log("Unregister Protocol.");
                return null;
            }

            WitProtocol pProto = m_mRegister[iType].Clone();
            return pProto;
        }
    }
}
