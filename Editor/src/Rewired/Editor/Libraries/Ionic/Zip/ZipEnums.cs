/*
 * Option enums for zip handling: compression and encryption methods, conflict handling on
 * extraction, entry sources, timestamp formats, error handling, and when Zip64 extensions apply.
 */
namespace Rewired.Editor.Libraries.Ionic.Zip {

    public enum CompressionMethod : int {
        None = 0,
        /// <summary>
        /// 8 is the ZIP format's method number for Deflate, and 0 means stored without compression.
        /// </summary>
        Deflate = 8,
    }

    public enum EncryptionAlgorithm : int {
        None = 0,
        PkzipWeak = 1,
        Unsupported = 4,
    }

    public enum ExtractExistingFileAction : int {
        Throw = 0,
        OverwriteSilently = 1,
        DoNotOverwrite = 2,
        InvokeExtractProgressEvent = 3,
    }

    public enum SelfExtractorFlavor : int {
        ConsoleApplication = 0,
        WinFormsApplication = 1,
    }

    public enum Zip64Option : int {
        Default = 0,
        /// <summary>
        /// Never shares the value 0 with Default, so the two are the same value and converting 0 to
        /// a name may yield either one.
        /// </summary>
        Never = 0,
        AsNecessary = 1,
        Always = 2,
    }

    public enum ZipEntrySource : int {
        None = 0,
        FileSystem = 1,
        Stream = 2,
        ZipFile = 3,
        WriteDelegate = 4,
        JitStream = 5,
        ZipOutputStream = 6,
    }

    /// <summary>
    /// Values are distinct powers of two so several formats combine in one value; for example DOS |
    /// Unix = 5.
    /// </summary>
    [System.Flags]
    public enum ZipEntryTimestamp : int {
        None = 0,
        DOS = 1,
        Windows = 2,
        Unix = 4,
        InfoZip1 = 8,
    }

    public enum ZipErrorAction : int {
        Throw = 0,
        Skip = 1,
        Retry = 2,
        InvokeErrorEvent = 3,
    }

    public enum ZipOption : int {
        Default = 0,
        /// <summary>
        /// As in Zip64Option, Default and Never are the same value.
        /// </summary>
        Never = 0,
        AsNecessary = 1,
        Always = 2,
    }
}
