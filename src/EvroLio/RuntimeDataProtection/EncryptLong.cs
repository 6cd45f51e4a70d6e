/*
 * Holds a long as its eight BitConverter bytes, passed to the base class's SetData and rebuilt
 * from GetData on each read; the implicit conversions let it replace a plain long in arithmetic
 * and assignment.
 */
using System;

namespace EvroLio.RuntimeDataProtection
{
	public class EncryptLong : EncryptValue
	{
		public EncryptLong()
		{
		}

		public EncryptLong(long value)
		{
			this.Set(value);
		}

		public void Set(long value)
		{
			this.SetData(BitConverter.GetBytes(value));
		}

		public long Get()
		{
			// Get needs GetData to return at least eight bytes; a shorter array makes BitConverter
			// throw.
			return BitConverter.ToInt64(this.GetData(), 0);
		}

		public static implicit operator EncryptLong(long value)
		{
			return new EncryptLong(value);
		}

		public static implicit operator long(EncryptLong encryptedValue)
		{
			return encryptedValue.Get();
		}

		public override string ToString()
		{
			return this.Get().ToString();
		}
	}
}
