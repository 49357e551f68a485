// Stand-in for the anti-cheat library's ObscuredInt: an int kept in memory under a fixed-key reversible encoding.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// An int stored encoded with a fixed key. default(ObscuredInt) reads 0.
	/// </summary>
	public struct ObscuredInt
	{
		private const int KEY = 0x5A3C96E1;

		private int m_encrypted;
		private bool m_isSet;

		/// <summary>
		/// The encoded value. Encoding is XOR with a fixed key, so only int.MaxValue ^ KEY encodes to int.MaxValue.
		/// </summary>
		public int GetEncrypted()
		{
			return m_isSet ? m_encrypted : KEY;
		}

		/// <summary>
		/// Sets the value from an encoded one, made by GetEncrypted.
		/// </summary>
		public void SetEncrypted(int p_encrypted)
		{
			m_encrypted = p_encrypted;
			m_isSet = true;
		}

		public static implicit operator ObscuredInt(int p_value)
		{
			ObscuredInt result = new ObscuredInt();
			result.SetEncrypted(p_value ^ KEY);
			return result;
		}

		public static implicit operator int(ObscuredInt p_value)
		{
			return p_value.GetEncrypted() ^ KEY;
		}
	}
}
