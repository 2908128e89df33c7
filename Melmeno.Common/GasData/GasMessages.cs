/*
 * Collects string keys for gas-composition messages: a heading, save and load outcomes, load
 * failures split by cause (missing file, invalid file, I/O, other) and by file format, and checks
 * for unnormalized gas and out-of-range values. Each value is the same text as its field name.
 */
namespace Melmeno.Common.GasData
{
    public static class GasMessages
    {
        public static readonly string HeadingGasComposition = "HeadingGasComposition";

        public static readonly string ErrSaveGas = "ErrSaveGas";

        public static readonly string ErrLoadGasFileNotFound = "ErrLoadGasFileNotFound";

        public static readonly string ErrLoadGasInvalidGasFile = "ErrLoadGasInvalidGasFile";

        public static readonly string ErrLoadGasIOException = "ErrLoadGasIOException";

        public static readonly string ErrLoadGasException = "ErrLoadGasException";

        public static readonly string ErrLoadDanielGasFile = "ErrLoadDanielGasFile";

        public static readonly string ErrLoadABBGasFile = "ErrLoadABBGasFile";

        public static readonly string ErrLoadStandardGasFile = "ErrLoadStandardGasFile";

        public static readonly string ErrGasNotNormalized = "ErrGasNotNormalized";

        public static readonly string SuccessLoadGas = "SuccessLoadGas";

        public static readonly string SuccessSaveGas = "SuccessSaveGas";

        public static readonly string ErrOutSideValue = "ErrOutSideValue";
    }
}
