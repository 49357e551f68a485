using System.IO;
using Xunit;

public class CompressionTests
{
	[Fact]
	public void LevelFileTextRoundTripsThroughTheZip()
	{
		byte[] data = new byte[5000];
		for (int i = 0; i < data.Length; i++) { data[i] = (byte)(i * 7 % 251); }

		string text = UtilityCompression.Compress(data);
		MemoryStream result = new MemoryStream();
		UtilityCompression.Decompress(text).CopyTo(result);

		Assert.Equal(data, result.ToArray());
	}
}
