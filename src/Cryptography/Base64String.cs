using System;

namespace DallaVo.Cryptography
{
	/// <summary>
	/// Bytes held as Base64 text, so that they can travel as text.
	/// </summary>
	public class Base64String
	{
		readonly string text;

		public Base64String(string text)
		{
			this.text = text;
		}

		public static Base64String FromBytes(byte[] bytes)
		{
			return new Base64String(Convert.ToBase64String(bytes));
		}

		public byte[] ToBytes()
		{
			return Convert.FromBase64String(text);
		}

		public override string ToString()
		{
			return text;
		}
	}
}
