/*
 * Holds an int as its four BitConverter bytes, passed to the base class's SetData and rebuilt from
 * GetData on every read; the implicit conversions let it stand where a plain int is expected, and
 * two holders compare equal when their values are equal.
 */
using System;

namespace EvroLio.RuntimeDataProtection
{
	public class EncryptInt : EncryptValue
	{
		public EncryptInt()
		{
		}

		public EncryptInt(int value)
		{
			this.Set(value);
		}

		public void Set(int value)
		{
			this.SetData(BitConverter.GetBytes(value));
		}

		public int Get()
		{
			return BitConverter.ToInt32(this.GetData(), 0);
		}

		public static implicit operator EncryptInt(int value)
		{
			return new EncryptInt(value);
		}

		public static implicit operator int(EncryptInt encryptedValue)
		{
			return encryptedValue.Get();
		}

		public static bool operator ==(EncryptInt a, EncryptInt b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return ReferenceEquals(a, b);
			}
			return a.Get() == b.Get();
		}

		public static bool operator !=(EncryptInt a, EncryptInt b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return this.Get().ToString();
		}
	}
}
