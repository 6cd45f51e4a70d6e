/*
 * Holds a double as its eight BitConverter bytes, passed to the base class's SetData and rebuilt
 * from GetData on every read; the implicit conversions let it stand where a plain double is
 * expected.
 */
using System;

namespace EvroLio.RuntimeDataProtection
{
	public class EncryptDouble : EncryptValue
	{
		public EncryptDouble()
		{
		}

		public EncryptDouble(double value)
		{
			this.Set(value);
		}

		public void Set(double value)
		{
			this.SetData(BitConverter.GetBytes(value));
		}

		public double Get()
		{
			return BitConverter.ToDouble(this.GetData(), 0);
		}

		public static implicit operator EncryptDouble(double value)
		{
			return new EncryptDouble(value);
		}

		public static implicit operator double(EncryptDouble encryptedValue)
		{
			// A null wrapper makes this conversion throw NullReferenceException rather than yield
			// 0.
			return encryptedValue.Get();
		}

		public override string ToString()
		{
			return this.Get().ToString();
		}
	}
}
