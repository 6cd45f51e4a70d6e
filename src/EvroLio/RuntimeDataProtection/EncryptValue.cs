/*
 * Base of the protected value holders: keeps the value's bytes XOR-masked with a random key that
 * changes on every write, so the plain value never sits in memory. A holder never written reads
 * back as eight zero bytes.
 */
using System;

namespace EvroLio.RuntimeDataProtection
{
	public abstract class EncryptValue
	{
		private static readonly Random s_random = new Random();

		private byte[] _data = new byte[8];
		private byte _key;

		protected void SetData(byte[] raw)
		{
			lock (s_random)
			{
				_key = (byte)s_random.Next(1, 256);
			}
			byte[] data = new byte[raw.Length];
			for (int i = 0; i < raw.Length; i++)
			{
				data[i] = (byte)(raw[i] ^ _key);
			}
			_data = data;
		}

		protected byte[] GetData()
		{
			byte[] raw = new byte[_data.Length];
			for (int i = 0; i < raw.Length; i++)
			{
				raw[i] = (byte)(_data[i] ^ _key);
			}
			return raw;
		}
	}
}
