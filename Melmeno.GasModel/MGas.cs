using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Enums;
using Melmeno.Common.GasData;
using Melmeno.ModelInterface;

namespace Melmeno.GasModel
{
    /// <summary>
    /// Reads and writes gas composition files (.csv). Only the Standard layout is known: the header
    /// line "Component,Symbol,MolPct", then one component per line as "name,symbol,mole percent"
    /// with a '.' decimal point. The Daniel and ABB layouts named in EGasFileTypes are described
    /// nowhere in this code, so they are not read: such files load as invalid.
    /// </summary>
    public class MGas : IGasComposition
    {
        private const string StandardHeader = "Component,Symbol,MolPct";

        /// <summary>
        /// Saves the composition in the Standard layout.
        /// </summary>
        /// <param name="gases">The composition.</param>
        /// <param name="fileName">The file path.</param>
        /// <returns>Success, IOExeption or Exception.</returns>
        public EProcessResult Save(GasComposition gases, string fileName)
        {
            try
            {
                List<string> lines = new List<string> { StandardHeader };
                lines.AddRange(gases.Gases.Select(g => string.Join(
                    ",", g.Name, g.Symbol, g.MolPct.ToString("R", CultureInfo.InvariantCulture))));
                File.WriteAllLines(fileName, lines);
                return EProcessResult.Success;
            }
            catch (IOException ex)
            {
                Logger.WriteException(ex);
                return EProcessResult.IOExeption;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                return EProcessResult.Exception;
            }
        }

        /// <summary>
        /// Loads a composition. Its Gases hold only the components in the file; ErrLangMan is
        /// empty on success, otherwise a GasMessages key.
        /// </summary>
        /// <param name="fileName">The file path.</param>
        /// <returns>The composition read, never null.</returns>
        public GasComposition Load(string fileName)
        {
            GasComposition composition = new GasComposition();
            composition.Gases.Clear();
            try
            {
                if (!File.Exists(fileName))
                {
                    composition.ErrLangMan = GasMessages.ErrLoadGasFileNotFound;
                    return composition;
                }

                string[] lines = File.ReadAllLines(fileName).Where(l => l.Trim().Length > 0).ToArray();
                if (GetFileType(lines) != EGasFileTypes.Standard)
                {
                    composition.ErrLangMan = GasMessages.ErrLoadGasInvalidGasFile;
                    return composition;
                }

                foreach (string line in lines.Skip(1))
                {
                    string[] fields = line.Split(',');
                    Gas component = GasComponents.All.FirstOrDefault(
                        g => fields.Length == 3 && g.Name.Equals(fields[0].Trim(), StringComparison.OrdinalIgnoreCase));
                    double molPct;
                    if (component.Name == null
                        || !double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out molPct))
                    {
                        composition.Gases.Clear();
                        composition.ErrLangMan = GasMessages.ErrLoadStandardGasFile;
                        return composition;
                    }

                    component.MolPct = molPct;
                    composition.Gases.Add(component);
                }
            }
            catch (IOException ex)
            {
                Logger.WriteException(ex);
                composition.Gases.Clear();
                composition.ErrLangMan = GasMessages.ErrLoadGasIOException;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                composition.Gases.Clear();
                composition.ErrLangMan = GasMessages.ErrLoadGasException;
            }

            return composition;
        }

        /// <summary>
        /// Tells the layout of a file from its first line.
        /// </summary>
        private static EGasFileTypes GetFileType(string[] lines)
        {
            if (lines.Length > 0 && lines[0].Trim().Equals(StandardHeader, StringComparison.OrdinalIgnoreCase))
            {
                return EGasFileTypes.Standard;
            }

            return EGasFileTypes.Invalid;
        }
    }
}
