/*
 * Holds a float as its four BitConverter bytes, passed to the base class's SetData and rebuilt
 * from GetData on every read; the implicit conversions let it stand where a plain float is
 * expected.
 */
using System;

namespace EvroLio.RuntimeDataProtection
{
	public class EncryptFloat : EncryptValue
	{
		public EncryptFloat()
		{
		}

		public EncryptFloat(float value)
		{
			this.Set(value);
		}

		public void Set(float value)
		{
			this.SetData(BitConverter.GetBytes(value));
		}

		public float Get()
		{
			return BitConverter.ToSingle(this.GetData(), 0);
		}

		public static implicit operator EncryptFloat(float value)
		{
			return new EncryptFloat(value);
		}

		public static implicit operator float(EncryptFloat encryptedValue)
		{
			return encryptedValue.Get();
		}

		public override string ToString()
		{
			return this.Get().ToString();
		}
	}
}
