/*
 * Lists the application's states, from home through report saving.
 */
namespace Melmeno.ViewModels.Enums
{
    public enum EApplicationStates
    {
        Home,
        WaitingParameterOrFile,
        WaitingObservations,
        ReadyForHealthCheck,
        ReadyShowReport,
        ReadySaveReport
    }
}
