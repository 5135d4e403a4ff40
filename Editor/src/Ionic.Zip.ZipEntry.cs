/*
 * Adds to the partial ZipEntry class a raw copy routine, a trace helper, type-wide static setup
 * and a long run of static one-line helpers. CopyEntryThroughUnchanged seeks the archive stream to
 * the entry's recorded start and copies its stored bytes to an output stream in fixed-size blocks,
 * without decoding them. It reports progress after each block and stops early when the shared
 * _IoOperationCanceled flag is set. The static constructor fills the encoding and epoch fields
 * before any member of the type is used. The remaining helpers each forward to a field, a ZipFile
 * member, NativeHelpers or a standard library call.
 */
using System;
using System.IO;
using System.Text;
using Rewired.Editor.Libraries.Ionic.Crc;
using Rewired.Editor.Libraries.Ionic.Zip;
using Rewired.Editor.Libraries.Ionic.Zlib;

internal partial class ZipEntry
{
			/// <summary>
			/// Copies the entry byte for byte. On return, SourceOffset is the position in
			/// outputStream where the copy began, not where it was read from.
			/// </summary>
			private void CopyEntryThroughUnchanged(Stream outputStream)
			{
				// Each loop pass moves at most _BufferSize bytes, so memory use stays fixed
				// whatever the entry size.
				byte[] buffer = new byte[_BufferSize];
				SeekableSegment input = CreateSeekableSegment(GetEntryStream(this));
				// Uses the old SourceOffset, so this seek has to happen before SourceOffset is
				// overwritten below; reversing the two steps would read from the output's position
				// instead.
				SeekStream(input, SourceOffset, SeekOrigin.Begin);
				// A zero size means it has not been worked out yet. It is filled in once as the
				// sum of three lengths. For example, 30 + 12 + 1000 gives 1042 bytes to copy. A
				// stored nonzero value is kept as it is.
				if (_TotalEntrySize == 0L)
				{
					_TotalEntrySize = jbiezuWdTFvZgvlPUoNORIYxdBs + PrefixLength + AznruMNfXuRECSGpWCAEoOzmuaS;
				}
				SeekableSegment outputSegment = outputStream as SeekableSegment;
				// A SeekableSegment output reports where writing will start through its
				// _SegmentLength field rather than Position. Any other stream uses its current
				// Position.
				SourceOffset = outputSegment != null ? GetSegmentLength(outputSegment) : GetStreamPosition(outputStream);
				long remaining = _TotalEntrySize;
				while (remaining > 0L)
				{
					// The cast to int is only reached when remaining is at most buffer.Length, so
					// it cannot overflow. With a 4096-byte buffer and 10000 bytes to copy, the
					// counts are 4096, 4096 and then 1808.
					int count = remaining > buffer.Length ? buffer.Length : (int)remaining;
					// A read may return fewer bytes than asked for. Only the bytes actually read
					// are written and subtracted, and the next pass asks for the rest.
					int read = ReadBytes(input, buffer, 0, count);
					WriteBytes(outputStream, buffer, 0, read);
					remaining -= read;
					// Progress is the input's own byte count set against the whole entry size, not
					// the bytes copied so far in this loop.
					OnWriteBlock(GetBytesRead(input), _TotalEntrySize);
					// Checked after each block is written. Cancelling stops the copy, and the
					// blocks already written stay in outputStream.
					if (_IoOperationCanceled)
					{
						break;
					}
				}
			}

			/// <summary>
			/// Calls to this method are removed at compile time unless the Trace symbol is defined,
			/// and in that case their arguments are not evaluated either.
			/// </summary>
			[System.Diagnostics.Conditional("Trace")]
			private void TraceWriteLine(string format, params object[] args)
			{
				object lockObject;
				// The monitor on _OutputLock keeps one thread's colour change, prefix and message
				// together. Without it, output from several threads could interleave on the
				// console. The exit sits in the finally block, so the lock is released even if a
				// console write throws.
				EnterMonitor(lockObject = _OutputLock);
				try
				{
					int threadId = GetThreadId(GetCurrentThread());
					// Maps every thread id onto the bright console colours 8 to 15. For example,
					// thread 13 gives 13 % 8 + 8 = 13, which is ConsoleColor.Magenta.
					SetConsoleColor((ConsoleColor)(threadId % 8 + 8));
					// The 000 format pads the thread id to three digits, so thread 7 prints as
					// 007.
					WriteConsole("{0:000} ZipEntry.Write ", (object)threadId);
					WriteConsoleLine(format, args);
					ResetConsoleColor();
				}
				finally
				{
					ExitMonitor(lockObject);
				}
			}

			/// <summary>
			/// Runs once, before the first use of any static or instance member of ZipEntry. If the
			/// IBM437 encoding cannot be obtained, the exception surfaces as a
			/// TypeInitializationException and the type becomes unusable.
			/// </summary>
			static ZipEntry()
			{
				_Ibm437 = GetEncodingByName("IBM437");
				_UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				// Zero ticks in FILETIME terms, the start of the Windows file time scale, in UTC.
				_Win32Epoch = DateTime.FromFileTimeUtc(0L);
				// The same instant as DateTime.MinValue, but explicitly marked with Utc kind.
				_ZeroHour = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			}

			internal static StringBuilder CreateStringBuilder()
			{
				return new StringBuilder();
			}

			internal static string GetNameField(ZipEntry entry)
			{
				return entry.IyNAOIynCbmYiOMWhtEIfojAPah;
			}

			internal static string FormatText(string format, object arg)
			{
				return string.Format(format, arg);
			}

			internal static StringBuilder AppendText(StringBuilder builder, string text)
			{
				return builder.Append(text);
			}

			internal static short GetVersionNeeded(ZipEntry entry)
			{
				return entry._VersionNeeded;
			}

			internal static CompressionMethod GetCompressionMethod(ZipEntry entry)
			{
				return entry._CompressionMethod;
			}

			internal static long GetUncompressedSize(ZipEntry entry)
			{
				return entry._UncompressedSize;
			}

			internal static long GetCompressedSize(ZipEntry entry)
			{
				return entry._CompressedSize;
			}

			/// <summary>
			/// Unpacks a packed date/time integer into a DateTime. ConvertToDosTime performs the
			/// opposite conversion.
			/// </summary>
			internal static DateTime ConvertFromDosTime(int packedTime)
			{
				return NativeHelpers.PackedToDateTime(packedTime);
			}

			internal static bool IsNullOrEmptyText(string text)
			{
				return string.IsNullOrEmpty(text);
			}

			internal static string ObjectToString(object value)
			{
				// Throws NullReferenceException when value is null.
				return value.ToString();
			}

			internal static Stream GetReadStream(ZipFile zipFile)
			{
				return zipFile.ReadStream;
			}

			internal static ZipOption GetAlternateEncodingUsage(ZipFile zipFile)
			{
				return zipFile.AlternateEncodingUsage;
			}

			internal static Encoding GetDefaultEncoding()
			{
				return ZipFile.DefaultEncoding;
			}

			internal static Encoding GetAlternateEncoding(ZipFile zipFile)
			{
				return zipFile.AlternateEncoding;
			}

			internal static int ReadSignature(Stream stream)
			{
				return NativeHelpers.ReadSignature(stream);
			}

			internal static bool IsValidSignature(int signature)
			{
				return ZxVkVHCLuaLzeWfVmWMlQUbjZIg(signature);
			}

			/// <summary>
			/// Returns the new position, measured from the start of the stream. Throws
			/// NotSupportedException on a stream that cannot seek.
			/// </summary>
			internal static long SeekStream(Stream stream, long offset, SeekOrigin origin)
			{
				return stream.Seek(offset, origin);
			}

			internal static long GetStreamPosition(Stream stream)
			{
				return stream.Position;
			}

			internal static string FormatTwo(string format, object arg0, object arg1)
			{
				return string.Format(format, arg0, arg1);
			}

			internal static ArchiveEntryPath CreateEntryPath(string path)
			{
				return new ArchiveEntryPath(path);
			}

			/// <summary>
			/// Returns the number of bytes actually read. This can be less than count, and 0 means
			/// the end of the stream.
			/// </summary>
			internal static int ReadBytes(Stream stream, byte[] buffer, int offset, int count)
			{
				return stream.Read(buffer, offset, count);
			}

			internal static ZipEntry CreateArchiveEntry()
			{
				return new ZipEntry();
			}

			/// <summary>
			/// Writes the same field as AssignEncoding. Both helpers have the same effect.
			/// </summary>
			internal static void SetEntryEncoding(ZipEntry entry, Encoding encoding)
			{
				entry._AlternateEncoding = encoding;
			}

			internal static EntryHeaderInfo CreateEntryHeader(object source)
			{
				return new EntryHeaderInfo(source);
			}

			internal static void SetDirectoryFlag(ZipEntry entry, bool value)
			{
				entry.PJcpsyPESlkDYzcjAQGhHkaokMo = value;
			}

			internal static string ConvertBytesToString(byte[] bytes)
			{
				return NativeHelpers.BytesToString(bytes);
			}

			internal static string DecodeBytes(byte[] bytes, Encoding encoding)
			{
				return NativeHelpers.DecodeBytes(bytes, encoding);
			}

			internal static string NormalizePath(string path)
			{
				return ZipEntry.OfTHIaxTRFkfTOZQSrpcopHTPnq.NormalizePath(path);
			}

			internal static bool IsEntryFlagSet(ZipEntry entry)
			{
				return entry.PxAJWyKVePvIlHatpUXCdTHQgDT;
			}

			internal static void ResetState(ZipEntry entry)
			{
				entry.wyfUOSiXQHWGvOznxoZgiBskiBF();
			}

			internal static bool EndsWithText(string text, string suffix)
			{
				// The single-argument string overload compares using the current culture, not
				// ordinally. StartsWithText does the same.
				return text.EndsWith(suffix);
			}

			/// <summary>
			/// Same call as ReadHeaderFromStream. The short value is passed straight through to
			/// ReadHeader.
			/// </summary>
			internal static int ReadLocalHeader(ZipEntry entry, Stream stream, short value)
			{
				return entry.ReadHeader(stream, value);
			}

			internal static Encoding GetUtf8Encoding()
			{
				return Encoding.UTF8;
			}

			internal static void SetAlternateEncodingUsage(ZipEntry entry, ZipOption option)
			{
				entry._AlternateEncodingUsage = option;
			}

			internal static object CreateLockObject()
			{
				return new object();
			}

			internal static Encoding GetEncodingByName(string name)
			{
				return Encoding.GetEncoding(name);
			}

			internal static void AssignEncoding(ZipEntry entry, Encoding encoding)
			{
				entry._AlternateEncoding = encoding;
			}

			internal static void AssignEncodingUsage(ZipEntry entry, ZipOption option)
			{
				entry._AlternateEncodingUsage = option;
			}

			internal static int GetHeaderLength(EntryHeaderInfo header)
			{
				return header._HeaderLength;
			}

			internal static void SetEntryTimes(ZipEntry entry, DateTime created, DateTime accessed, DateTime modified)
			{
				entry.SetTimes(created, accessed, modified);
			}

			internal static ZipFile GetOwnerArchive(EntryHeaderInfo header)
			{
				return header._ZipFile;
			}

			internal static FileNameSpec CreateFileNameSpec(string fileName)
			{
				return new FileNameSpec(fileName);
			}

			internal static string ConcatenatePaths(string first, string second)
			{
				// Forwards to JoinPaths. CombinePath uses Path.Combine instead, and ConcatStrings
				// joins with no separator at all.
				return JoinPaths(first, second);
			}

			internal static bool AreEqualText(string first, string second)
			{
				// The string == operator compares ordinally and treats two nulls as equal.
				return first == second;
			}

			internal static void RemoveArchiveEntry(ZipFile zipFile, ZipEntry entry)
			{
				zipFile.RemoveEntry(entry);
			}

			internal static void AddEntryInternal(ZipFile zipFile, string name, ZipEntry entry)
			{
				zipFile.InternalAddEntry(name, entry);
			}

			internal static void RaiseEntryChanged(ZipFile zipFile)
			{
				zipFile.NotifyEntryChanged();
			}

			internal static InvalidOperationException CreateInvalidOperation(string message)
			{
				return new InvalidOperationException(message);
			}

			internal static CompressionLevel GetCompressionLevel(ZipEntry entry)
			{
				return entry._CompressionLevel;
			}

			internal static EncryptionAlgorithm GetEncryptionAlgorithm(ZipEntry entry)
			{
				return entry._Encryption;
			}

			internal static Encoding GetEntryEncoding(ZipEntry entry)
			{
				return entry._AlternateEncoding;
			}

			internal static ZipOption GetEncodingUsage(ZipEntry entry)
			{
				return entry._AlternateEncodingUsage;
			}

			internal static string GetFileNameOnly(string path)
			{
				return Path.GetFileName(path);
			}

			internal static string CombinePath(string first, string second)
			{
				return Path.Combine(first, second);
			}

			internal static string NormalizeFolderName(string path)
			{
				return NativeHelpers.NormalizeFolderName(path);
			}

			/// <summary>
			/// Returns local time, unlike the Utc setters further down in this class.
			/// </summary>
			internal static DateTime GetFileLastWriteTime(string path)
			{
				return File.GetLastWriteTime(path);
			}

			internal static string ConcatStrings(string first, string second)
			{
				return first + second;
			}

			internal static void ResetArchive(ZipFile zipFile, bool value)
			{
				zipFile.Reset(value);
			}

			internal static Stream OpenDiskStream(ZipFile zipFile, uint diskNumber)
			{
				return zipFile.StreamForDiskNumber(diskNumber);
			}

			internal static EntryStreamHolder GetEntryStreamHolder(EntryHeaderInfo header)
			{
				return header.aynDjgleYJAjzDoORQAxrQWIJre;
			}

			internal static Stream GetHeldStream(EntryStreamHolder holder)
			{
				return holder.jMWEtwUObzmivtwYnhiHOEEAZgY;
			}

			/// <summary>
			/// Reads the same field as GetDataStream. This is the stream that
			/// CopyEntryThroughUnchanged reads raw entry bytes from.
			/// </summary>
			internal static Stream GetEntryStream(ZipEntry entry)
			{
				return entry._ArchiveStream;
			}

			internal static long GetStreamLength(Stream stream)
			{
				return stream.Length;
			}

			internal static string FormatThree(string format, object arg0, object arg1, object arg2)
			{
				return string.Format(format, arg0, arg1, arg2);
			}

			internal static ArchiveException CreateArchiveException(string message, Exception innerException)
			{
				return new ArchiveException(message, innerException);
			}

			internal static int ConvertEncryptionToInt(EncryptionAlgorithm algorithm)
			{
				return zvKNKPHRTGiApfWvzTjaGJWVuIo(algorithm);
			}

			internal static void SetExtractExistingAction(ZipEntry entry, ExtractExistingFileAction action)
			{
				entry._ExtractExistingFile = action;
			}

			internal static string GetEntryName(EntryHeaderInfo header)
			{
				return header._EntryName;
			}

			internal static CountingStream OpenNamedStream(ZipEntry entry, string name)
			{
				return entry.DhJirKbvLNseprdVXTXgtsutHRb(name);
			}

			internal static void FinishWriting(ZipEntry entry)
			{
				entry.ZuLxOevSFGcrgiqWFXtfDoZTyOt();
			}

			internal static ArchiveException CreateArchiveExceptionFromMessage(string message)
			{
				return new ArchiveException(message);
			}

			internal static long GetEntryLength(ZipEntry entry)
			{
				return entry.ADiKXCBkgFsmxQYwloZOArRSCKK;
			}

			internal static Stream WrapStreamForRead(ZipEntry entry, Stream stream)
			{
				return entry.YjMpcAbXMVQQBRHoHekFjwlElYw(stream);
			}

			internal static Stream WrapStreamForWrite(ZipEntry entry, Stream stream)
			{
				return entry.dHVgIXhaneBZfJSOYSygWNRKVFh(stream);
			}

			internal static CountingStream CreateCountingStream(Stream stream, long length)
			{
				return new CountingStream(stream, length);
			}

			internal static bool RaiseExtractBlock(ZipFile zipFile, ZipEntry entry, long bytesTransferred, long totalBytes)
			{
				return zipFile.OnExtractBlock(entry, bytesTransferred, totalBytes);
			}

			internal static bool RaiseSingleEntryExtract(ZipFile zipFile, ZipEntry entry, string path, bool before)
			{
				return zipFile.OnSingleEntryExtract(entry, path, before);
			}

			internal static bool RaiseExtractExisting(ZipFile zipFile, ZipEntry entry, string path)
			{
				return zipFile.OnExtractExisting(entry, path);
			}

			internal static FileAttributes GetFileAttributesOf(string path)
			{
				return File.GetAttributes(path);
			}

			internal static void SetFileAttributesOf(string path, FileAttributes attributes)
			{
				File.SetAttributes(path, attributes);
			}

			/// <summary>
			/// File.Delete does not throw when the file is already absent, but it does throw when a
			/// parent directory is missing.
			/// </summary>
			internal static void DeleteFile(string path)
			{
				File.Delete(path);
			}

			internal static bool IsVerbose(ZipFile zipFile)
			{
				return zipFile.Verbose;
			}

			internal static TextWriter GetStatusWriter(ZipFile zipFile)
			{
				return zipFile.StatusMessageTextWriter;
			}

			internal static void WriteStatusLine(TextWriter writer, string format, object[] args)
			{
				writer.WriteLine(format, args);
			}

			/// <summary>
			/// Returns false, rather than throwing, for a null or invalid path or a path that
			/// cannot be accessed.
			/// </summary>
			internal static bool FileExists(string path)
			{
				return File.Exists(path);
			}

			internal static OptionsBuilder CreateOptionsBuilder()
			{
				return new OptionsBuilder();
			}

			internal static string GetDirectoryPath(string path)
			{
				// Returns null for a root path or a null path, and an empty string when the path
				// has no directory part.
				return Path.GetDirectoryName(path);
			}

			internal static bool DirectoryExists(string path)
			{
				return Directory.Exists(path);
			}

			internal static DirectoryInfo CreateDirectoryPath(string path)
			{
				// Creates every missing parent directory and succeeds if the directory already
				// exists.
				return Directory.CreateDirectory(path);
			}

			internal static FileStream OpenFileStream(string path, FileMode mode)
			{
				// This two-argument FileStream opens with read/write access, except under
				// FileMode.Append, which opens write-only.
				return new FileStream(path, mode);
			}

			internal static void SetBufferSize(ZipEntry entry, int size)
			{
				entry.ncXAorkNoMNNJPUdpkOdGrKqnSme(size);
			}

			/// <summary>
			/// Stream.Close disposes the stream, so it has the same effect as DisposeStream.
			/// </summary>
			internal static void CloseStream(Stream stream)
			{
				stream.Close();
			}

			internal static int GetTextLength(string text)
			{
				return text.Length;
			}

			internal static string GetSubstring(string text, int startIndex, int length)
			{
				// Throws ArgumentOutOfRangeException when startIndex + length runs past the end of
				// text.
				return text.Substring(startIndex, length);
			}

			internal static void MoveFile(string sourcePath, string destinationPath)
			{
				// File.Move throws if destinationPath already exists, so callers must delete or
				// rename the target first.
				File.Move(sourcePath, destinationPath);
			}

			internal static void SetNameWithFlag(ZipEntry entry, string name, bool flag)
			{
				entry.yyVHWqbxoRISCJcrgSDBhOapuej(name, flag);
			}

			internal static int IndexOfChar(string text, char value)
			{
				// Returns -1 when the character does not occur in text. IndexOfCharFrom starts its
				// search at startIndex instead of 0.
				return text.IndexOf(value);
			}

			internal static ZipEntry GetEntryByName(ZipFile zipFile, string name)
			{
				return zipFile[name];
			}

			internal static EntryNameFilter CreateEntryNameFilter(string pattern)
			{
				return new EntryNameFilter(pattern);
			}

			internal static ExtractExistingFileAction GetExtractExistingAction(ZipEntry entry)
			{
				return entry._ExtractExistingFile;
			}

			internal static CountingStream CreateCountingStreamDefault(Stream stream)
			{
				return new CountingStream(stream);
			}

			internal static void WriteBytes(Stream stream, byte[] buffer, int offset, int count)
			{
				stream.Write(buffer, offset, count);
			}

			internal static int GetBytesCounted(CountingStream stream)
			{
				// Reads the counted total straight from the field, so it reflects whatever has
				// passed through the CountingStream so far.
				return stream._BytesCounted;
			}

			internal static void DisposeObject(IDisposable disposable)
			{
				disposable.Dispose();
			}

			internal static void DisposeStream(Stream stream)
			{
				stream.Dispose();
			}

			internal static CompressionStreamWrapper CreateCompressionStream(Stream stream, CompressionMode mode, bool leaveOpen)
			{
				return new CompressionStreamWrapper(stream, mode, leaveOpen);
			}

			internal static EncryptingStream CreateEncryptingStream(Stream stream, PasswordKeyDerivation key, ToggleState state)
			{
				return new EncryptingStream(stream, key, state);
			}

			internal static void SetFileCreationTimeUtc(string path, DateTime time)
			{
				File.SetCreationTimeUtc(path, time);
			}

			internal static void SetFileAccessTimeUtc(string path, DateTime time)
			{
				File.SetLastAccessTimeUtc(path, time);
			}

			internal static void SetFileWriteTimeUtc(string path, DateTime time)
			{
				File.SetLastWriteTimeUtc(path, time);
			}

			internal static void SetDirectoryCreationTimeUtc(string path, DateTime time)
			{
				Directory.SetCreationTimeUtc(path, time);
			}

			internal static void SetDirectoryAccessTimeUtc(string path, DateTime time)
			{
				Directory.SetLastAccessTimeUtc(path, time);
			}

			internal static void SetDirectoryWriteTimeUtc(string path, DateTime time)
			{
				Directory.SetLastWriteTimeUtc(path, time);
			}

			internal static DateTime GetModifiedTime(ZipEntry entry)
			{
				return entry._ModifiedTime;
			}

			internal static DateTime NormalizeDateTime(DateTime time)
			{
				return NativeHelpers.NormalizeDateTime(time);
			}

			/// <summary>
			/// Takes a local time. The SetFileWriteTimeUtc variant takes UTC, so passing a time to
			/// the wrong one shifts it by the local offset.
			/// </summary>
			internal static void SetFileWriteTime(string path, DateTime time)
			{
				File.SetLastWriteTime(path, time);
			}

			internal static void SetDirectoryWriteTime(string path, DateTime time)
			{
				Directory.SetLastWriteTime(path, time);
			}

			internal static string GetExceptionMessage(Exception exception)
			{
				return exception.Message;
			}

			internal static PasswordKeyDerivation CreatePasswordKey(string password, ZipEntry entry)
			{
				return PasswordKeyDerivation.Create(password, entry);
			}

			internal static string ReplaceText(string text, string oldValue, string newValue)
			{
				return text.Replace(oldValue, newValue);
			}

			internal static string SubstringFrom(string text, int startIndex)
			{
				return text.Substring(startIndex);
			}

			internal static bool StartsWithText(string text, string prefix)
			{
				return text.StartsWith(prefix);
			}

			internal static bool ShouldFlattenFolders(ZipFile zipFile)
			{
				return zipFile.FlattenFoldersOnExtract;
			}

			internal static int ReadHeaderFromStream(ZipEntry entry, Stream stream, short value)
			{
				// Identical to ReadLocalHeader. Both forward to ReadHeader with the same
				// arguments.
				return entry.ReadHeader(stream, value);
			}

			internal static Stream GetDataStream(ZipEntry entry)
			{
				return entry._ArchiveStream;
			}

			internal static int ReadStreamCount(Stream stream)
			{
				return NativeHelpers.ojUjKRQWWWPolPATjLVtLinzAJeA(stream);
			}

			internal static Encoding GetNameEncoding(ZipEntry entry)
			{
				return entry._AlternateEncoding;
			}

			internal static string DecodeWithEncoding(Encoding encoding, byte[] bytes, int index, int count)
			{
				return encoding.GetString(bytes, index, count);
			}

			internal static void NotifyReadBytes(ZipFile zipFile, ZipEntry entry)
			{
				zipFile.OnReadBytes(entry);
			}

			internal static long ReadLongFromStream(Stream stream, int value)
			{
				return NativeHelpers.mhWpCoJLssEYXEZzARjQLDkjlhC(stream, value);
			}

			internal static long BytesToLong(byte[] bytes, int startIndex)
			{
				// Reads 8 bytes starting at startIndex in the machine's byte order. Throws
				// ArgumentException when fewer than 8 bytes remain.
				return BitConverter.ToInt64(bytes, startIndex);
			}

			internal static int ReadFullBuffer(Stream stream, byte[] buffer)
			{
				return mLFjyumyYEcjczIABhMtybVRskT(stream, buffer);
			}

			internal static Stream GetHeaderStream(EntryHeaderInfo header)
			{
				return header.HlOmnzHgTNKujteFSLUFbAUKeGY;
			}

			internal static Encoding GetHeaderEncoding(EntryHeaderInfo header)
			{
				return header._AlternateEncoding;
			}

			internal static void NotifyReadEntry(ZipFile zipFile, bool before, ZipEntry entry)
			{
				zipFile.OnReadEntry(before, entry);
			}

			internal static void ReleaseStream(Stream stream)
			{
				RWgcYiaBpauVTgmTeSrUcoODQUe(stream);
			}

			internal static int ReadStreamValue(Stream stream)
			{
				return NativeHelpers.tWFsAbxzhzPEoeymmJKKvXmAtYg(stream);
			}

			private static EntryReadState CreateReadState()
			{
				return new EntryReadState();
			}

			internal static int BytesToInt(byte[] bytes, int startIndex)
			{
				// Reads 4 bytes starting at startIndex in the machine's byte order, with the same
				// bounds rule as BytesToLong.
				return BitConverter.ToInt32(bytes, startIndex);
			}

			private static EntryWriteState CreateWriteState()
			{
				return new EntryWriteState();
			}

			internal static Zip64Option GetZip64Option(EntryHeaderInfo header)
			{
				return header._Zip64;
			}

			internal static int GetMaxSegmentSize(ZipFile zipFile)
			{
				return zipFile.MaxOutputSegmentSize;
			}

			internal static void CopyBufferBlock(Array source, int sourceOffset, Array destination, int destinationOffset, int count)
			{
				// Buffer.BlockCopy counts offsets and count in bytes, whereas CopyArray counts in
				// elements. The two only agree for byte arrays.
				Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, count);
			}

			internal static byte[] LongToBytes(long value)
			{
				// Returns a new 8-byte array in machine byte order. IntToBytes returns 4 bytes the
				// same way.
				return BitConverter.GetBytes(value);
			}

			internal static void CopyArray(Array source, int sourceIndex, Array destination, int destinationIndex, int length)
			{
				Array.Copy(source, sourceIndex, destination, destinationIndex, length);
			}

			internal static byte[] IntToBytes(int value)
			{
				return BitConverter.GetBytes(value);
			}

			internal static char GetCharAt(string text, int index)
			{
				// Throws IndexOutOfRangeException when index is outside 0 to text.Length - 1.
				return text[index];
			}

			internal static int IndexOfCharFrom(string text, char value, int startIndex)
			{
				return text.IndexOf(value, startIndex);
			}

			internal static ArgumentException CreateArgumentException(string message)
			{
				return new ArgumentException(message);
			}

			internal static byte[] EncodeString(Encoding encoding, string text)
			{
				return encoding.GetBytes(text);
			}

			internal static bool AreDifferentText(string first, string second)
			{
				return first != second;
			}

			internal static string GetEntryPath(ZipEntry entry)
			{
				return entry._EntryPath;
			}

			internal static bool CanSeekStream(Stream stream)
			{
				return stream.CanSeek;
			}

			internal static bool GetIsDirectoryFlag(ZipEntry entry)
			{
				return entry.TVpaQratVVmdPZBLajemxUgIWTs;
			}

			internal static string GetExtractPath(ZipEntry entry)
			{
				return entry._ExtractPath;
			}

			internal static long ParseSizeText(string text)
			{
				return NativeHelpers.ParseSize(text);
			}

			internal static CompressionLevelSelector GetEntryMetadata(ZipEntry entry)
			{
				return entry.VGmtDtfKEVvZTeHdmpmXWmrYZFn;
			}

			internal static void SetCompressionLevel(ZipEntry entry, CompressionLevel level)
			{
				entry._CompressionLevel = level;
			}

			/// <summary>
			/// For a SeekableSegment, this length is used as the write position in
			/// CopyEntryThroughUnchanged, in place of Position.
			/// </summary>
			internal static long GetSegmentLength(SeekableSegment segment)
			{
				return segment._SegmentLength;
			}

			internal static int GetCodePage(Encoding encoding)
			{
				return encoding.CodePage;
			}

			internal static void SetEncryptionAlgorithm(ZipEntry entry, EncryptionAlgorithm algorithm)
			{
				entry._Encryption = algorithm;
			}

			internal static void SetEntryName(ZipEntry entry, string name)
			{
				entry._EntryName = name;
			}

			/// <summary>
			/// The reverse of ConvertFromDosTime. It packs a DateTime into the integer form that
			/// ConvertFromDosTime reads back.
			/// </summary>
			internal static int ConvertToDosTime(DateTime time)
			{
				return NativeHelpers.DateTimeToPacked(time);
			}

			internal static void SetCrcFlag(CrcState state, bool value)
			{
				state.UyhfzlDlwDopYdNALVqsFTctlfEj = value;
			}

			internal static uint ComputeCrc(CrcState state, int value)
			{
				return state.jFlouWQlObtpvwPiboEoeEpUIAC(value);
			}

			internal static uint GetCrcValue(CrcState state)
			{
				return state._CrcValue;
			}

			internal static FileStream OpenFileWithShare(string path, FileMode mode, FileAccess access, FileShare share)
			{
				// Unlike OpenFileStream, the caller chooses the access and sharing modes
				// explicitly.
				return File.Open(path, mode, access, share);
			}

			internal static CrcCalculator CreateCrcCalculator()
			{
				return new CrcCalculator();
			}

			internal static int ComputeCrcFromStream(CrcCalculator calculator, Stream stream)
			{
				return calculator.GetCrc32(stream);
			}

			internal static void SetStreamPosition(Stream stream, long position)
			{
				// Throws NotSupportedException when the stream cannot seek. CanSeekStream lets
				// callers check this first.
				stream.Position = position;
			}
}
