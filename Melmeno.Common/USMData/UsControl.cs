namespace Melmeno.Common.USMData
{
    /// <summary>
    /// Port, protocol and status of the connection to a meter, for the status panel.
    /// </summary>
    public class UsControl
    {
        public string DeviceComSetting { get; set; }
        public string DeviceProtocol { get; set; }
        public string DeviceStatus { get; set; }
        public string DeviceOptions { get; set; }
        public int EngineRestart { get; set; }
        public int EngineExit { get; set; }
        public int CommStart { get; set; }
        public int CommStop { get; set; }

        public UsControl()
        {
            this.DeviceComSetting = string.Empty;
            this.DeviceProtocol = string.Empty;
            this.DeviceStatus = string.Empty;
            this.DeviceOptions = string.Empty;
        }
    }
}
