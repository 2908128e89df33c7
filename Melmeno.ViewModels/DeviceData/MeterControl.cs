/*
 * Holds a meter's communication and control settings as bindable properties, and each setter
 * raises a change notification through the base class. Setting DeviceComSetting splits the
 * combined string and fills ComPort, BaudRate, Parity, DataBits and StopBits, so those five can
 * also be set through it. Parity turns single-letter codes into words. ProcessControls copies a
 * UsControl's values into an existing instance, starting with the combined setting.
 */
using Midafen.MVVM;
using Melmeno.Common.USMData;

namespace Melmeno.ViewModels.DeviceData
{
    public class MeterControl : ViewModelBase
    {
        /// <summary>
        /// Assigning an empty DeviceComSetting splits into one part, so it changes none of the five
        /// parameters, and the lines after it set each one explicitly. An empty Parity falls
        /// through to the default case and stays empty.
        /// </summary>
        public MeterControl()
        {
            DeviceComSetting = string.Empty;

            ComPort = string.Empty;
            BaudRate = string.Empty;
            Parity = string.Empty;
            DataBits = string.Empty;
            StopBits = string.Empty;
            DeviceProtocol = string.Empty;
            DeviceStatus = string.Empty;
            DeviceOptions = string.Empty;

            EngineRestart = 0;
            EngineExit = 0;
            CommStart = 0;
            CommStop = 0;
        }

        private string mDeviceComSetting;
        public string DeviceComSetting
        {
            get { return mDeviceComSetting; }
            set
            {
                // The raw string is stored before parsing. With a null value, string.Copy throws
                // ArgumentNullException after the field is already set, and no notification is
                // raised.
                mDeviceComSetting = value;
                
                var comSetting = string.Copy(value);
                // Colons are treated like commas, so "COM1:9600,N,8,1" becomes five parts: port
                // COM1, baud 9600, parity None, 8 data bits and 1 stop bit.
                var commaSeparated = comSetting.Replace(":", ",");

                var comParams = commaSeparated.Split(',');

                // Part counts other than four or five leave all five parameters unchanged, though
                // the notification below still fires.
                if ( comParams.Length == 5)
                {
                    ComPort = comParams[0];
                    BaudRate = comParams[1];
                    Parity = comParams[2];
                    DataBits = comParams[3];
                    StopBits = comParams[4];
                }
                // Four parts mean no port was given. For example, "9600,E,8,1" sets ComPort to N/A
                // and Parity to Even.
                if (comParams.Length == 4)
                {
                    ComPort = "N/A";
                    BaudRate = comParams[0];
                    Parity = comParams[1];
                    DataBits = comParams[2];
                    StopBits = comParams[3];
                }
                // The parameter properties have already raised their own notifications, since they
                // are assigned before this one.
                NotifyPropertyChanged("DeviceComSetting");
            }
        }

        private string mComPort;
        public string ComPort
        {
            get { return mComPort; }

            set 
            { 
                mComPort = value;
                NotifyPropertyChanged("ComPort");
            }
        }

        private string mBaudRate;
        public string BaudRate
        {
            get { return mBaudRate; }
            
            set 
            { 
                mBaudRate = value; 
                NotifyPropertyChanged("BaudRate");
            }
        }

        private string mParity;
        public string Parity
        {
            get { return mParity; }
            set
            {
                // Matching is by exact single letters in either case. Any other value, such as
                // "Even" itself or an empty string, is stored as given, so reassigning an already
                // mapped word keeps it.
                switch (value)
                {
                    case "E":
                    case "e": mParity = "Even"; break;
                    case "M":
                    case "m": mParity = "Mark"; break;
                    case "N":
                    case "n": mParity = "None"; break;
                    case "O":
                    case "o": mParity = "Odd"; break;
                    case "S":
                    case "s": mParity = "Space"; break;
                    default: mParity = value; break;
                }
                NotifyPropertyChanged("Parity");
            }
        }

        private string mStopBits;
        public string StopBits
        {
            get { return mStopBits; }

            set 
            { 
                mStopBits = value;
                NotifyPropertyChanged("StopBits");
            }
        }

        private string mDataBits;
        public string DataBits
        {
            get { return mDataBits; }

            set 
            { 
                mDataBits = value;
                NotifyPropertyChanged("DataBits");
            }
        }

        private string mDeviceProtocol;
        public string DeviceProtocol
        {
            get { return mDeviceProtocol; }

            set 
            { 
                mDeviceProtocol = value;
                NotifyPropertyChanged("DeviceProtocol");
            }
        }

        private string mDeviceStatus;
        public string DeviceStatus
        {
            get { return mDeviceStatus; }

            set 
            { 
                mDeviceStatus = value; 
                NotifyPropertyChanged("DeviceStatus");
            }
        }

        private string mDeviceOptions;
        public string DeviceOptions
        {
            get { return mDeviceOptions; }

            set 
            { 
                mDeviceOptions = value;
                NotifyPropertyChanged("DeviceOptions");
            }
        }

        /// <summary>
        /// The four integer settings are stored and announced without interpretation here, and the
        /// constructor starts each at 0.
        /// </summary>
        private int mEngineRestart;
        public int EngineRestart
        {
            get { return mEngineRestart; }
            set 
            { 
                mEngineRestart = value;
                NotifyPropertyChanged("EngineRestart");
            }
        }

        private int mEngineExit;
        public int EngineExit
        {
            get { return mEngineExit; }
            set 
            { 
                mEngineExit = value;
                NotifyPropertyChanged("EngineExit");
            }
        }

        private int mCommStart;
        public int CommStart
        {
            get { return mCommStart; }

            set 
            { 
                mCommStart = value;
                NotifyPropertyChanged("CommStart");
            }
        }

        private int mCommStop;
        public int CommStop
        {
            get { return mCommStop; }

            set 
            { 
                mCommStop = value;
                NotifyPropertyChanged("CommStop");
            }
        }

        /// <summary>
        /// Does nothing if either argument is null. DeviceComSetting is assigned first so its
        /// parsing fills the port and framing properties. If any of the four source strings is
        /// null, string.Copy throws ArgumentNullException, and the earlier assignments stay in
        /// place.
        /// </summary>
        public static void ProcessControls(MeterControl meterControl, UsControl uscontrol)
        {
            if (meterControl != null && uscontrol != null)
            {
                meterControl.DeviceComSetting = string.Copy(uscontrol.DeviceComSetting);
                meterControl.DeviceProtocol = string.Copy(uscontrol.DeviceProtocol);
                meterControl.DeviceStatus   = string.Copy(uscontrol.DeviceStatus);
                meterControl.DeviceOptions  = string.Copy(uscontrol.DeviceOptions);
                meterControl.EngineRestart  = uscontrol.EngineRestart;
                meterControl.EngineExit     = uscontrol.EngineExit;
                meterControl.CommStart      = uscontrol.CommStart;
                meterControl.CommStop       = uscontrol.CommStop;
            }
        }
    }
}
