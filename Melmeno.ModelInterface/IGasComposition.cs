using Melmeno.Common.Enums;
using Melmeno.Common.GasData;

namespace Melmeno.ModelInterface
{
    /// <summary>
    /// Stores and reads gas composition files.
    /// </summary>
    public interface IGasComposition
    {
        /// <summary>
        /// Returns the composition read from the file. It is never null: a failed load leaves a
        /// GasMessages key in ErrLangMan, which is empty on success.
        /// </summary>
        GasComposition Load(string fileName);

        /// <summary>
        /// Writes the composition to the file and returns Success, or the failure.
        /// </summary>
        EProcessResult Save(GasComposition gases, string fileName);
    }
}
