namespace ICSharpCode.SharpZipLib.Zip
{
  /// <summary>
  /// Determines how entries are tested to see if they should use Zip64 extensions or not.
  /// </summary>
  public enum UseZip64
  {
    /// <summary>
    /// Zip64 will not be forced on entries during processing.
    /// </summary>
    /// <remarks>An entry can have this overridden if required <see cref="ZipEntry.ForceZip64"></see></remarks>
    Off,
    /// <summary>
    /// Zip64 should always be used.
    /// </summary>
    On,
    /// <summary>
    /// #ZipLib will determine use based on entry values when added to archive.
    /// </summary>
    Dynamic
  }

  /// <summary>
  /// The kind of compression used for an entry in an archive
  /// </summary>
  public enum CompressionMethod
  {
    /// <summary>
    /// A direct copy of the file contents is held in the archive
    /// </summary>
    Stored = 0,

    /// <summary>
    /// Common Zip compression method using a sliding dictionary
    /// of up to 32KB and secondary compression from Huffman/Shannon-Fano trees
    /// </summary>
    Deflated = 8,

    /// <summary>
    /// An extension to deflate with a 64KB window. Not supported by #Zip currently
    /// </summary>
    Deflate64 = 9,

    /// <summary>
    /// BZip2 is an alternative compression method which give more compression but is slower.
    /// Not supported by #Zip currently
    /// </summary>
    BZip2 = 11,

    /// <summary>
    /// WinZip special for AES encryption, Now supported by #Zip.
    /// </summary>
    WinZipAES = 99,
  }

  /// <summary>
  /// Defines factory methods for creating new <see cref="ITaggedData">tagged data</see> instances.
  /// </summary>
  interface ITaggedDataFactory
  {
    /// <summary>
    /// Create a new <see cref="ITaggedData">tagged data</see> instance.
    /// </summary>
    /// <param name="tag">The tag ID to use.</param>
    /// <param name="data">The data to base the item on.</param>
    /// <param name="offset">The offset of the first byte pertinent to the data.</param>
    /// <param name="count">The number of bytes containing data.</param>
    /// <returns>Returns a new <see cref="ITaggedData"/>; returns null if the tag id is not supported.</returns>
    ITaggedData Create(short tag, byte[] data, int offset, int count);
  }
}
