/*
 * Serializes values into the inherited byte buffer m_vData and parses them back out, with m_iPos
 * as the read cursor. Write and Push append to the buffer. Ints and uints use a variable-length
 * prefix encoding, strings and octet blocks get a length prefix, and the other numeric types are
 * copied raw with BitConverter in machine byte order. Read and Pop consume bytes from m_iPos and
 * advance it. Begin, Rollback and Commit form a transaction, so a caller can try to parse a packet
 * that may be incomplete, rewind if it fails, or drop the consumed bytes if it succeeds.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Melvolin
{
    public class WitOctetsStream : WitOctets
    {
        public WitOctetsStream()
        {

        }

        /// <summary>
        /// Bytes left to read after the cursor, clamped to 0 if the cursor ever sits past the end.
        /// </summary>
        public int AvailableSize
        {
            get
            {
                if (m_vData.Count > m_iPos)
                {
                    return m_vData.Count - m_iPos;
                }

                return 0;
            }
        }

        /// <summary>
        /// True only when the buffer is non-empty and at least one unread byte remains. The compact
        /// decoders check this before they peek at the prefix byte.
        /// </summary>
        public bool IsValid()
        {
            return m_vData.Count > 0 && (m_vData.Count - m_iPos > 0);
        }

        /// <summary>
        /// Records the cursor so Rollback or Commit can refer back to it. There is a single saved
        /// position, so transactions do not nest.
        /// </summary>
        public void Begin()
        {
            m_iTransactionPos = m_iPos;
        }

        /// <summary>
        /// Rewinds the cursor to the Begin point. The bytes stay in the buffer, so a later read
        /// sees the same data again.
        /// </summary>
        public void Rollback()
        {
            m_iPos = m_iTransactionPos;
        }

        /// <summary>
        /// Deletes the bytes read since Begin and puts the cursor back where Begin found it, so the
        /// next unread byte now sits at that position. For example, with Begin at 0 and 8 header
        /// bytes plus 20 body bytes read, the first 28 bytes are removed and the cursor returns to
        /// 0. The saved position is then reset to 0.
        /// </summary>
        public void Commit()
        {
            m_vData.RemoveRange(m_iTransactionPos, m_iPos - m_iTransactionPos);
            m_iPos = m_iTransactionPos;
            m_iTransactionPos = 0;
        }

        public WitOctetsStream Write(bool value)
        {
            return Push(value);
        }

        public WitOctetsStream Write(sbyte value)
        {
            return Push(value);
        }

        public WitOctetsStream Write(byte value)
        {
            return Push(value);
        }

        public WitOctetsStream Write(short value)
        {
            return Push(value);
        }

        public WitOctetsStream Write(ushort value)
        {
            return Push(value);
        }

        /// <summary>
        /// int and uint go through the compact encodings below, so they take 1 to 5 bytes on the
        /// wire instead of a fixed 4.
        /// </summary>
        public WitOctetsStream Write(int value)
        {
            return CompactSint32(value);
        }

        public WitOctetsStream Write(uint value)
        {
            return CompactUint32(value);
        }

        public WitOctetsStream Write(long value)
        {
            return Push(value);
        }

        public WitOctetsStream Write(ulong value)
        {
            return Push(value);
        }

        public WitOctetsStream Write(float value)
        {
            return Push(value);
        }

        public WitOctetsStream Write(double value)
        {
            return Push(value);
        }

        /// <summary>
        /// The length is the UTF-8 byte count, not the character count. It is written through
        /// Write(int) and read back as a uint by Read(ref string). For any non-negative count both
        /// compact forms share the same prefix layout, so the value comes back unchanged.
        /// </summary>
        public WitOctetsStream Write(string value)
        {            
            Write(Encoding.UTF8.GetByteCount(value));
            Push(Encoding.UTF8.GetBytes(value));

            return this;
        }

        /// <summary>
        /// Writes the block's size in compact form, then its raw bytes, which is the layout
        /// Read(WitOctets) expects.
        /// </summary>
        public WitOctetsStream Write(WitOctets value)
        {
            Write(value.Size);
            return Push(value.ToArray());
        }

        /// <summary>
        /// Delegates to the object's own Marshal, which writes its fields into this stream. No
        /// length prefix is added.
        /// </summary>
        public WitOctetsStream Write(WitMarshal value)
        {
            value.Marshal(this);
            return this;
        }

        /// <summary>
        /// Writes a single byte, 1 for true and 0 for false, as BitConverter encodes a bool.
        /// </summary>
        public WitOctetsStream Push(bool value)
        {
            byte[] data = { (byte)(value ? 1 : 0) };
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(sbyte value)
        {
            byte[] data = { (byte)value };
            Push(data);
            return this;
        }

        public WitOctetsStream Push(byte value)
        {
            byte[] data = { value };
            Push(data);
            return this;
        }

        /// <summary>
        /// Fixed-width pushes copy BitConverter's bytes, which follow the machine's byte order
        /// rather than a fixed network order.
        /// </summary>
        public WitOctetsStream Push(short value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(ushort value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(int value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(uint value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(long value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(ulong value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(float value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        public WitOctetsStream Push(double value)
        {
            Push(BitConverter.GetBytes(value));
            return this;
        }

        /// <summary>
        /// Appends raw bytes at the end of the buffer, whatever the position of the read cursor.
        /// </summary>
        public WitOctetsStream Push(byte[] sData)
        {
            m_vData.AddRange(sData);
            return this;
        }

        public WitOctetsStream Read(ref bool value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref sbyte value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref byte value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref short value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref ushort value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref int value)
        {
            return UncompactSint32(out value);
        }

        public WitOctetsStream Read(ref uint value)
        {
            return UncompactUint32(out value);
        }

        public WitOctetsStream Read(ref long value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref ulong value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref float value)
        {
            return Pop(out value);
        }

        public WitOctetsStream Read(ref double value)
        {
            return Pop(out value);
        }

        /// <summary>
        /// Reads a compact uint length, then decodes that many bytes as UTF-8. Pop(int) throws if
        /// fewer bytes remain. A length above int.MaxValue turns negative in the cast and is
        /// rejected there as well.
        /// </summary>
        public WitOctetsStream Read(ref string value)
        {          
            uint size = 0;
            Read(ref size);
            value = Encoding.UTF8.GetString(Pop((int)size), 0, (int)size);            
            return this;
        }

        /// <summary>
        /// Uses the same layout as Read(ref string) but decodes the bytes as ASCII.
        /// ReadUnicodeString below decodes them as UTF-16 little-endian through Encoding.Unicode.
        /// </summary>
        public WitOctetsStream ReadAsciiString(ref string value)
        {
            uint size = 0;
            Read(ref size);
            value = Encoding.ASCII.GetString(Pop((int)size), 0, (int)size);
            return this;
        }

        public WitOctetsStream ReadUnicodeString(ref string value)
        {
            uint size = 0;
            Read(ref size);
            value = Encoding.Unicode.GetString(Pop((int)size), 0, (int)size);
            return this;
        }

        /// <summary>
        /// Calls Clear on the target before its Unmarshal reads from the current cursor.
        /// </summary>
        public WitOctetsStream Read(WitMarshal xMarshal)
        {
            xMarshal.Clear();
            return xMarshal.Unmarshal(this);
        }

        /// <summary>
        /// Reads the compact size, clears the target and fills it with that many bytes, mirroring
        /// Write(WitOctets).
        /// </summary>
        public WitOctetsStream Read(WitOctets value)
        {
            uint size = 0;
            Read(ref size);
            value.Clear();
            value.Insert(Pop((int)size), (int)size, 0);
            return this;
        }

        /// <summary>
        /// Single-byte pops index the buffer directly and advance the cursor by one. Any non-zero
        /// byte reads as true.
        /// </summary>
        public WitOctetsStream Pop(out bool value)
        {
            value = (m_vData[m_iPos++] == 0) ? false : true;
            return this;
        }

        public WitOctetsStream Pop(out sbyte value)
        {
            value = (sbyte)m_vData[m_iPos++];
            return this;
        }

        public WitOctetsStream Pop(out byte value)
        {
            value = m_vData[m_iPos++];
            return this;
        }

        /// <summary>
        /// Multi-byte pops fetch their bytes through Pop(int), so running out of data throws before
        /// the cursor moves. The bytes are then converted with BitConverter in machine byte order.
        /// </summary>
        public WitOctetsStream Pop(out short value)
        {
            value = BitConverter.ToInt16(Pop(2), 0);
            return this;
        }

        public WitOctetsStream Pop(out ushort value)
        {
            value = BitConverter.ToUInt16(Pop(2), 0);
            return this;
        }

        public WitOctetsStream Pop(out int value)
        {
            value = BitConverter.ToInt32(Pop(4), 0);
            return this;
        }

        public WitOctetsStream Pop(out uint value)
        {
            value = BitConverter.ToUInt32(Pop(4), 0);
            return this;
        }

        public WitOctetsStream Pop(out long value)
        {
            value = BitConverter.ToInt64(Pop(8), 0);
            return this;
        }

        public WitOctetsStream Pop(out ulong value)
        {
            value = BitConverter.ToUInt64(Pop(8), 0);
            return this;
        }

        public WitOctetsStream Pop(out float value)
        {
            value = BitConverter.ToSingle(Pop(4), 0);
            return this;
        }

        public WitOctetsStream Pop(out double value)
        {
            value = BitConverter.ToDouble(Pop(8), 0);
            return this;
        }

        /// <summary>
        /// Copies iSize bytes starting at the cursor and advances the cursor by iSize. If iSize is
        /// negative or larger than AvailableSize it throws and leaves the cursor unchanged. An
        /// iSize of 0 returns an empty array.
        /// </summary>
        public byte[] Pop(int iSize)
        {
            if (iSize < 0 || iSize > AvailableSize)
            {
                throw new Exception("OctetsStream Invalid.");
            }

            byte[] data = new byte[iSize];
            for (int i = 0; i < iSize; i++)
            {
                data[i] = m_vData[m_iPos++];
            }
            return data;
        }

        /// <summary>
        /// Moves iSize bytes from this stream onto the end of pStream's buffer; only this stream's
        /// cursor advances.
        /// </summary>
        public void Pop(WitOctetsStream pStream, int iSize)
        {
            pStream.m_vData.AddRange(Pop(iSize));
        }

        #region Private Function

        /// <summary>
        /// Signed compact form, where the top bits of the first byte give the length and sign.
        /// Non-negative values: 0..0x3F take one byte 00xxxxxx, up to 0x1FFF take two bytes with
        /// prefix 100, up to 0x0FFFFFFF take four bytes with prefix 1100, and larger values take a
        /// 0xE0 marker byte plus four bytes. Negative values store their magnitude with prefixes
        /// 01, 101, 1101 and marker 0xF0. For example, 100 becomes 0x8064 and -5 becomes the single
        /// byte 0x45. The multi-byte forms pass through WitByteOrder, and the decoder looks for the
        /// prefix bits in the first byte.
        /// </summary>
        private WitOctetsStream CompactSint32(int value)
        {
            if (value >= 0)
            {
                if (value < 0x40) // 2 ^ 6 = 64
                {
                    return Push((byte)value);
                }
                else if (value < 0x2000) // 2 ^ 13 = 8192
                {
                    return Push(WitByteOrder.ByteOrder16((ushort)(value | 0x8000)));
                }
                else if (value < 0x10000000) // 2 ^ 28 = 268435456
                {
                    return Push(WitByteOrder.ByteOrder32((uint)(value| 0xC0000000)));
                }
                else
                {
                    Push((byte)0xE0);
                    return Push(WitByteOrder.ByteOrder32((uint)value));
                }
            }
            else if (-value > 0)
            {
                // From here value holds the magnitude. int.MinValue never reaches this line:
                // negating it overflows back to itself and fails the test above. It takes the
                // final branch instead, whose 0xF0 marker plus 0x80000000 decodes back to
                // int.MinValue.
                value = -value;
                if (value < 0x40)
                {
                    return Push((byte)(value | 0x40));
                }
                else if (value < 0x2000)
                {
                    return Push(WitByteOrder.ByteOrder16((ushort)(value | 0xA000)));
                }
                else if (value < 0x10000000)
                {
                    return Push(WitByteOrder.ByteOrder32((uint)(value | 0xD0000000)));
                }
                else
                {
                    Push((byte)0xF0);
                    return Push(WitByteOrder.ByteOrder32((uint)value));
                }
            }
            else
            {
                Push((byte)0xF0);
                return Push(WitByteOrder.ByteOrder32((uint)value));
            }
        }

        /// <summary>
        /// Peeks the high nibble of the first byte to pick the form, pops the whole form and strips
        /// the prefix bits. Decoding 0x45: the nibble is 0x40, so one byte is popped and 0x45 &amp;
        /// 0xBF = 5 is negated to -5. Decoding a two-byte form whose converted value is 0x8064: the
        /// nibble is 0x80, and 0x8064 &amp; 0x7FFF = 100.
        /// </summary>
        private WitOctetsStream UncompactSint32(out int value)
        {
            if (!IsValid())
            {
                throw new Exception("OctetsStream Invalid.");
            }

            byte param = (byte)(m_vData[m_iPos] & 0xF0);

            byte v8 = 0; 
            ushort v16 = 0; 
            uint v32 = 0;
            
            switch (param)
            {
                // The marker byte is popped and discarded; the magnitude follows as four bytes.
                case 0xF0:
                    Pop(out v8);
                    Pop(out v32);
                    v32 = WitByteOrder.ByteOrder32(v32);
                    value = -(int)v32;
                    break;
                case 0xE0:
                    Pop(out v8);
                    Pop(out v32);
                    v32 = WitByteOrder.ByteOrder32(v32);
                    value = (int)v32;
                    break;
                case 0xD0:
                    Pop(out v32);
                    v32 = WitByteOrder.ByteOrder32(v32);
                    // The mask clears the prefix bits 31, 30 and 28 and keeps the 28-bit
                    // magnitude.
                    value = -(int)(v32 & 0x2FFFFFFF);
                    break;
                case 0xC0:
                    Pop(out v32);
                    v32 = WitByteOrder.ByteOrder32(v32);
                    value = (int)(v32 & 0x3FFFFFFF);
                    break;
                case 0xA0:
                case 0xB0:
                    Pop(out v16);
                    v16 = WitByteOrder.ByteOrder16(v16);
                    value = -(v16 & 0x5FFF);
                    break;
                case 0x80:
                case 0x90:
                    Pop(out v16);
                    v16 = WitByteOrder.ByteOrder16(v16);
                    value = (v16 & 0x7FFF);
                    break;
                case 0x40:
                case 0x50:
                case 0x60:
                case 0x70:
                    Pop(out v8);
                    value = -(v8 & 0xBF);
                    break;
                case 0x00:
                case 0x10:
                case 0x20:
                case 0x30:
                    Pop(out v8);
                    value = v8;
                    break;
                default:
                    Pop(out v8);
                    value = v8;
                    break;
            }

            return this;
        }

        /// <summary>
        /// Unsigned compact form, which has one more value bit per form because there is no sign.
        /// Below 0x80 it takes one byte 0xxxxxxx, below 0x4000 two bytes with prefix 10, below
        /// 0x20000000 four bytes with prefix 110, and otherwise marker 0xE0 plus four bytes. For
        /// example, 300 becomes 0x812C in two bytes.
        /// </summary>
        private WitOctetsStream CompactUint32(uint value)
        {
            if (value < 0x80) // 2 ^ 7 = 128
            {
                return Push((byte)value);
            }
            else if (value < 0x4000) // 2 ^ 14 = 16384
            {
                return Push(WitByteOrder.ByteOrder16((ushort)(value | 0x8000)));
            }
            else if (value < 0x20000000) // 2 ^ 29 = 536870912
            {
                return Push(WitByteOrder.ByteOrder32((uint)(value | 0xC0000000)));
            }
            else
            {
                Push((byte)0xE0);
                return Push(WitByteOrder.ByteOrder32((uint)value));
            }
        }

        /// <summary>
        /// Masks the first byte with 0xE0 so its top three bits choose the form. 0xE0 is the marker
        /// form, 0xC0 the four-byte form (first byte 0xC0 to 0xDF), 0x80 or 0xA0 two bytes, and
        /// anything else a single byte.
        /// </summary>
        private WitOctetsStream UncompactUint32(out uint value)
        {
            if (!IsValid())
            {
                throw new Exception("OctetsStream Invalid.");
            }

            byte param = (byte)(m_vData[m_iPos] & 0xE0);

            byte v8 = 0; 
            ushort v16 = 0; 
            uint v32 = 0;

            switch (param)
            {
                case 0xE0:
                    Pop(out v8);
                    Pop(out value);
                    value = WitByteOrder.ByteOrder32(value);
                    break;
                case 0xC0:
                    Pop(out v32);
                    v32 = WitByteOrder.ByteOrder32(v32);
                    value = (v32 & 0x3FFFFFFF);
                    break;
                case 0x80:
                case 0xA0:
                    Pop(out v16);
                    v16 = WitByteOrder.ByteOrder16(v16);
                    value = (v16 & 0xFFFF7FFF);
                    break;
                default:
                    Pop(out v8);
                    value = v8;
                    break;
            }

            return this;
        }

        #endregion
    }
}
