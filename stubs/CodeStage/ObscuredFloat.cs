// Stand-in for the anti-cheat library's ObscuredFloat: a float kept in memory under a fixed-key reversible encoding.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// A float stored as its bits XOR a fixed key. default(ObscuredFloat) reads 0.
	/// </summary>
	public struct ObscuredFloat
	{
		private const int KEY = 0x2D7B41C5;

		private int m_encrypted;
		private bool m_isSet;

		/// <summary>
		/// The encoded bits of the value.
		/// </summary>
		public int GetEncrypted()
		{
			return m_isSet ? m_encrypted : KEY;
		}

		/// <summary>
		/// Sets the value from encoded bits, made by GetEncrypted.
		/// </summary>
		public void SetEncrypted(int p_encrypted)
		{
			m_encrypted = p_encrypted;
			m_isSet = true;
		}

		public static implicit operator ObscuredFloat(float p_value)
		{
			ObscuredFloat result = new ObscuredFloat();
			result.SetEncrypted(BitConverter.SingleToInt32Bits(p_value) ^ KEY);
			return result;
		}

		public static implicit operator float(ObscuredFloat p_value)
		{
			return BitConverter.Int32BitsToSingle(p_value.GetEncrypted() ^ KEY);
		}
	}
}
