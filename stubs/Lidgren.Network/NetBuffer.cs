// Replaces the Lidgren networking library (Lidgren.Network), which NuGet doesn't serve here:
// NetBuffer, the message body. Unlike Lidgren's bit packing, every value is byte aligned and
// little-endian (bool is one byte); a string is its UTF-8 length as a 7-bit varint, then the
// UTF-8 bytes. Position and LengthBits still count bits, as in Lidgren.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Lidgren.Network
{
	public class NetBuffer
	{
		protected byte[] m_data;
		protected int m_bitLength;
		protected long m_readPosition;

		public NetBuffer()
		{
			m_data = new byte[16];
		}

		public byte[] Data
		{
			get { return m_data; }
			set { m_data = value; }
		}

		public int LengthBits
		{
			get { return m_bitLength; }
			set { m_bitLength = value; }
		}

		public int LengthBytes
		{
			get { return (m_bitLength + 7) >> 3; }
		}

		/// <summary>Read position in bits.</summary>
		public long Position
		{
			get { return m_readPosition; }
			set { m_readPosition = value; }
		}

		// ---- writing ----

		private int _Reserve(int count)
		{
			// Every write starts at the next whole byte after LengthBits. If LengthBits is set to
			// 13, a Write(byte) lands at byte 2 and LengthBits becomes 24, whereas Lidgren writes
			// from bit 13 on.
			int offset = LengthBytes;
			if (offset + count > m_data.Length)
				Array.Resize(ref m_data, Math.Max(m_data.Length * 2, offset + count));
			m_bitLength = (offset + count) * 8;
			return offset;
		}

		private void _WriteLittleEndian(ulong value, int count)
		{
			int offset = _Reserve(count);
			for (int i = 0; i < count; i++)
				m_data[offset + i] = (byte)(value >> (8 * i));
		}

		public void Write(bool value) { _WriteLittleEndian(value ? 1UL : 0UL, 1); }
		public void Write(byte value) { _WriteLittleEndian(value, 1); }
		public void Write(sbyte value) { _WriteLittleEndian((byte)value, 1); }
		public void Write(short value) { _WriteLittleEndian((ushort)value, 2); }
		public void Write(ushort value) { _WriteLittleEndian(value, 2); }
		public void Write(int value) { _WriteLittleEndian((uint)value, 4); }
		public void Write(uint value) { _WriteLittleEndian(value, 4); }
		public void Write(long value) { _WriteLittleEndian((ulong)value, 8); }
		public void Write(ulong value) { _WriteLittleEndian(value, 8); }
		public void Write(float value) { Write(BitConverter.SingleToInt32Bits(value)); }
		public void Write(double value) { Write(BitConverter.DoubleToInt64Bits(value)); }

		public void Write(byte[] source)
		{
			int offset = _Reserve(source.Length);
			Buffer.BlockCopy(source, 0, m_data, offset, source.Length);
		}

		/// <summary>A null string is written as an empty one.</summary>
		public void Write(string source)
		{
			byte[] bytes = string.IsNullOrEmpty(source) ? new byte[0] : Encoding.UTF8.GetBytes(source);
			uint length = (uint)bytes.Length;
			while (length >= 0x80)
			{
				Write((byte)(length | 0x80));
				length >>= 7;
			}
			Write((byte)length);
			Write(bytes);
		}

		// ---- reading ----

		private ulong _ReadLittleEndian(int count)
		{
			// The bit Position is cut down to whole bytes, so a Position of 13 reads from byte 1
			// as if it were 8, unlike Lidgren, which reads from the exact bit; the position then
			// still grows by 8 bits per byte read.
			int offset = (int)(m_readPosition >> 3);
			if (offset + count > LengthBytes)
				throw new IndexOutOfRangeException("Trying to read past the buffer size");
			ulong value = 0;
			for (int i = 0; i < count; i++)
				value |= (ulong)m_data[offset + i] << (8 * i);
			m_readPosition += count * 8;
			return value;
		}

		public bool ReadBoolean() { return _ReadLittleEndian(1) != 0; }
		public byte ReadByte() { return (byte)_ReadLittleEndian(1); }
		public sbyte ReadSByte() { return (sbyte)(byte)_ReadLittleEndian(1); }
		public short ReadInt16() { return (short)(ushort)_ReadLittleEndian(2); }
		public ushort ReadUInt16() { return (ushort)_ReadLittleEndian(2); }
		public int ReadInt32() { return (int)(uint)_ReadLittleEndian(4); }
		public uint ReadUInt32() { return (uint)_ReadLittleEndian(4); }
		public long ReadInt64() { return (long)_ReadLittleEndian(8); }
		public ulong ReadUInt64() { return _ReadLittleEndian(8); }
		public float ReadSingle() { return BitConverter.Int32BitsToSingle(ReadInt32()); }
		public float ReadFloat() { return ReadSingle(); }
		public double ReadDouble() { return BitConverter.Int64BitsToDouble(ReadInt64()); }

		public byte[] ReadBytes(int numberOfBytes)
		{
			int offset = (int)(m_readPosition >> 3);
			if (offset + numberOfBytes > LengthBytes)
				throw new IndexOutOfRangeException("Trying to read past the buffer size");
			byte[] result = new byte[numberOfBytes];
			Buffer.BlockCopy(m_data, offset, result, 0, numberOfBytes);
			m_readPosition += numberOfBytes * 8;
			return result;
		}

		public string ReadString()
		{
			int length = 0;
			int shift = 0;
			byte b;
			do
			{
				b = ReadByte();
				length |= (b & 0x7f) << shift;
				shift += 7;
			} while ((b & 0x80) != 0);
			return Encoding.UTF8.GetString(ReadBytes(length));
		}

		// ---- all properties ----

		/// <summary>
		/// The public instance properties with a public getter and setter whose type is a
		/// primitive that Write/Read handle or string, ordered by name (ordinal). Others (DateTime,
		/// enums, classes) are skipped, as Lidgren does.
		/// </summary>
		private static List<PropertyInfo> _GetAllProperties(Type type)
		{
			List<PropertyInfo> result = new List<PropertyInfo>();
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				// Lidgren writes every property that has a public getter, but here a property
				// without a public setter is skipped, so a get-only property is neither written
				// nor read.
				if (property.GetGetMethod() == null || property.GetSetMethod() == null || property.GetIndexParameters().Length != 0)
					continue;
				if (property.PropertyType.IsEnum)
					continue;
				switch (Type.GetTypeCode(property.PropertyType))
				{
					case TypeCode.Boolean:
					case TypeCode.Byte:
					case TypeCode.SByte:
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
					case TypeCode.Single:
					case TypeCode.Double:
					case TypeCode.String:
						result.Add(property);
						break;
				}
			}
			result.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			return result;
		}

		public void WriteAllProperties(object ob)
		{
			foreach (PropertyInfo property in _GetAllProperties(ob.GetType()))
			{
				object value = property.GetValue(ob, null);
				switch (Type.GetTypeCode(property.PropertyType))
				{
					case TypeCode.Boolean: Write((bool)value); break;
					case TypeCode.Byte: Write((byte)value); break;
					case TypeCode.SByte: Write((sbyte)value); break;
					case TypeCode.Int16: Write((short)value); break;
					case TypeCode.UInt16: Write((ushort)value); break;
					case TypeCode.Int32: Write((int)value); break;
					case TypeCode.UInt32: Write((uint)value); break;
					case TypeCode.Int64: Write((long)value); break;
					case TypeCode.UInt64: Write((ulong)value); break;
					case TypeCode.Single: Write((float)value); break;
					case TypeCode.Double: Write((double)value); break;
					case TypeCode.String: Write((string)value); break;
				}
			}
		}

		public void ReadAllProperties(object target)
		{
			foreach (PropertyInfo property in _GetAllProperties(target.GetType()))
			{
				object value = null;
				switch (Type.GetTypeCode(property.PropertyType))
				{
					case TypeCode.Boolean: value = ReadBoolean(); break;
					case TypeCode.Byte: value = ReadByte(); break;
					case TypeCode.SByte: value = ReadSByte(); break;
					case TypeCode.Int16: value = ReadInt16(); break;
					case TypeCode.UInt16: value = ReadUInt16(); break;
					case TypeCode.Int32: value = ReadInt32(); break;
					case TypeCode.UInt32: value = ReadUInt32(); break;
					case TypeCode.Int64: value = ReadInt64(); break;
					case TypeCode.UInt64: value = ReadUInt64(); break;
					case TypeCode.Single: value = ReadSingle(); break;
					case TypeCode.Double: value = ReadDouble(); break;
					case TypeCode.String: value = ReadString(); break;
				}
				property.SetValue(target, value, null);
			}
		}
	}
}
