/*
 * Keeps bytes in a growable list that can be appended to from an array slice, read one byte at a
 * time, or copied out as a new array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvolin
{
    // bytes array container
    public class WitOctets
    {
        protected List<byte> m_vData;
        protected int m_iPos;
        protected int m_iTransactionPos;

        public WitOctets()
        {
            m_vData = new List<byte>();
        }

        public WitOctets(byte[] data)
        {
            m_vData = new List<byte>(data);
        }

        public byte this[int index]
        {
            get
            {
                // An index at or past the end yields 0 rather than an error, so a 0 result may be
                // real data or out of range.
                if (m_vData.Count > index)
                {
                    return m_vData[index];
                }
                return 0;
            }
        }

        public UInt32 Size
        {
            get
            {
                return (UInt32)m_vData.Count;
            }
        }

        public byte[] ToArray()
        {
            return m_vData.ToArray();
        }

        public virtual void Clear()
        {
            m_vData.Clear();
            m_iPos = 0;
        }

        public void Insert(byte[] pData, int iSize, int iOffset = 0)
        {
            // Appends pData[iOffset] through pData[iOffset + iSize - 1] to the end. For example,
            // iSize 3 and iOffset 2 append elements 2, 3 and 4.
            for (int i = iOffset; i < (iSize + iOffset); i++)
            {
                m_vData.Add(pData[i]);
            }
        }
    }
}
