/*
 * Declares int-backed enums for compression level, direction, strategy and flush type, with
 * explicit numbers fixing each member's value.
 */
namespace Rewired.Editor.Libraries.Ionic.Zlib {

    /// <summary>
    /// Named levels span 0 to 9, with Default at 6.
    /// </summary>
    public enum CompressionLevel : int {
        None = 0,
        BestSpeed = 1,
        Default = 6,
        BestCompression = 9,
    }

    /// <summary>
    /// Compress is 0, so a default-initialized mode compresses.
    /// </summary>
    public enum CompressionMode : int {
        Compress = 0,
        Decompress = 1,
    }

    public enum CompressionStrategy : int {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }

    public enum FlushType : int {
        None = 0,
        Partial = 1,
        Sync = 2,
        Full = 3,
        Finish = 4,
    }
}
