/// <summary>
/// Constant 32-bit record signatures from the ZIP format, matched against little-endian reads of
/// archive bytes, plus two size limits and three marker values.
/// </summary>
internal static class ZipSignatures {
    public const uint SpannedArchiveMarkerSignature = 0x30304b50u;
    public const uint Zip64EndOfCentralDirectorySignature = 0x06064b50u;
    public const uint Zip64EndOfCentralDirectoryLocatorSignature = 0x07064b50u;
    public const uint EndOfCentralDirectorySignature = 0x06054b50u;
    public const int LocalFileHeaderSignature = 0x04034b50;
    public const int DataDescriptorSignature = 0x08074b50;
    /// <summary>
    /// Has the same value as DataDescriptorSignature, so either name matches the same record.
    /// </summary>
    public const int DataDescriptorSignatureAlias = 0x08074b50;
    public const int CentralDirectoryHeaderSignature = 0x02014b50;
    public const int Limit192 = 192;
    public const int Limit128 = 128;
    public const ushort ReservedMarkerOne = 26126;
    public const ushort ReservedMarkerTwo = 26127;
    public const ushort ReservedMarkerThree = 26128;
}
