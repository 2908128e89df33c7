/*
 * Lists the kinds of analysis or calculation functions offered.
 */
namespace Melmeno.ViewModels.Enums
{
    public enum EFunctionTypes
    {
        EAnalyzeIssData,
        EAGACalculation,
        EAnalyzeOfflineData,
    }
}
