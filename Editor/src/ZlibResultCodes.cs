/// <summary>
/// Zlib-style constants: 15 window bits (a 2^15 = 32 KB window), status codes where zero means
/// success and negatives mean errors, and two buffer sizes.
/// </summary>
internal static class ZlibResultCodes {
    public const int MaxWindowBits = 15;
    public const int DefaultWindowBits = 15;
    public const int ResultOk = 0;
    public const int ResultStreamEnd = 1;
    public const int ResultNeedDictionary = 2;
    public const int ResultStreamError = -2;
    public const int ResultDataError = -3;
    public const int ResultBufferError = -5;
    public const int LargeBufferSize = 16384;
    public const int SmallBufferSize = 1024;
}
