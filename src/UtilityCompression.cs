using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

public static class UtilityCompression
{
    /// <summary>
    /// Compresses the data.
    /// </summary>
    /// <param name="p_data">The data.</param>
    /// <returns></returns>
    public static string Compress(byte[] p_data)
    {
        using (Stream stream = new MemoryStream(p_data))
        {
            return Compress(stream);
        }
    }
 
    /// <summary>
    /// Compresses the stream.
    /// </summary>
    /// <param name="p_stream">The stream.</param>
    /// <returns></returns>
    public static string Compress(Stream p_stream)
    {
        MemoryStream outStream = new MemoryStream();
        ZipOutputStream outZStream = new ZipOutputStream(outStream);

        outZStream.SetLevel(9); // 0-9, 9 being the highest level of compression

        ZipEntry newEntry = new ZipEntry("x");        // entry name not important since only 1 item per zip file
        newEntry.DateTime = DateTime.Now;
        outZStream.PutNextEntry(newEntry);          // new entry for zip stream

        p_stream.Position = 0;
        StreamUtils.Copy(p_stream, outZStream, new byte[4096]);
        
        outZStream.CloseEntry();

        outZStream.IsStreamOwner = false;    // False stops the Close also Closing the underlying stream.
        outZStream.Close();
      
        return Convert.ToBase64String(outStream.ToArray());
    }
 
 
    /// <summary>
    /// Decompresses a string.
    /// </summary>
    /// <param name="p_compressedString">The compressed text.</param>
    /// <returns></returns>
    public static Stream Decompress(string p_compressedString)
    {
        Stream compressedStream = new MemoryStream(Convert.FromBase64String(p_compressedString));
        ZipInputStream zipStream = new ZipInputStream(compressedStream);
        zipStream.GetNextEntry();

        Stream outFileStream = new MemoryStream();
        StreamUtils.Copy(zipStream, outFileStream, new byte[4096]);

        zipStream.Close();
        outFileStream.Position = 0;
        
        return outFileStream;
    }

}
