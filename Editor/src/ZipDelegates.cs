/// <summary>
/// Callback signatures for zip entries: writing an entry into a stream, opening and closing an
/// entry's stream, and choosing a compression level per file.
/// </summary>
internal delegate void WriteEntryHandler(string entryName, System.IO.Stream stream);

internal delegate System.IO.Stream OpenEntryStreamHandler(string entryName);

internal delegate void CloseEntryHandler(string entryName, System.IO.Stream stream);

internal delegate Rewired.Editor.Libraries.Ionic.Zlib.CompressionLevel CompressionLevelSelector(string localFileName, string fileNameInArchive);
