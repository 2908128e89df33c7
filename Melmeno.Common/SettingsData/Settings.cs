/*
 * Holds one set of user settings (units, atmospheric pressure, serial and host communication
 * parameters, and process-condition limits) and saves and restores them through ISerializable. The
 * public constructor fills every field with defaults. The private constructor and GetObjectData
 * are the formatter's read and write paths. Both are keyed by the names of ESettingProperties
 * members, so for each property the two must use the same member.
 */
using System;
using System.Runtime.Serialization;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Enums;

namespace Melmeno.Common.SettingsData
{
    /// <summary>
    /// Both are needed: the attribute lets a formatter accept the type, and the interface makes it
    /// call the private constructor and GetObjectData instead of copying fields itself.
    /// </summary>
    [Serializable()]
    public class Settings : ISerializable
    {
        #region Fields

        #region SettingsEngineer
        private EMeasurementUnits unit;										// Measurement Unit
        private double atmosPressure;										// Pressure
        private String testEngineer;										// Test Engineer
        private String notes;												// Notes

        #endregion
        #region Settings
        private Int32 requiredRecords;										// Required Records to calculate VoG from Daniel logfile
        private String settingsName;										// Final Settings filename
        #endregion
        #region SettingsCommunication
        private String issHost;												// ISSMemberInstance host name
        private String selectedPort;										// Communication port
        private Int32 baudRate;												// Port's Baudrate
        private String parityChar;											// Port's Parity character parameter
        private Int32 dataBits;												// Port's Data bit parameter
        /// <summary>
        /// Held as a double, so a setting such as 1.5 stop bits can be represented; the default is
        /// 1.
        /// </summary>
        private Double selectedStopBits;									// Port's Stop bits 
        private String protocol;											// Communication protocol
        private int deviceId;												// DeviceId
        private int updateRate;												// Update rate

        #endregion

        #region SettingsProcessConditions
        private double pathPerformance;
        private double vosvsAGA10Limit;
        private double vosfpRatioLimit;
        private double profileFactorValue;
        private double profileFactorLimit;
        private double asymmetryLimit;
        private double swirlAngleLimit;
        private double axialVOGRatioValue;
        private double axialVOGRatioLimit;
        private double swirlVOGRatioValue1;
        private double swirlVOGRatioValue2;
        private double swirlVOGRatioLimit;
        #endregion

        #endregion

        #region Accessors
        /// <summary>
        /// The accessors are plain pass-throughs with no validation, so any value, including null
        /// strings or out-of-range numbers, is stored and later written out as is.
        /// </summary>
        public EMeasurementUnits Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        public double AtmosPressure
        {
            get { return atmosPressure; }
            set { atmosPressure = value; }
        }
        public string TestEngineer
        {
            get { return testEngineer; }
            set { testEngineer = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public string SettingsName
        {
            get { return settingsName; }
            set { settingsName = value; }
        }

        public int RequiredRecords
        {
            get { return requiredRecords; }
            set { requiredRecords = value; }
        }

        public string SelectedPort
        {
            get { return selectedPort; }
            set { selectedPort = value; }
        }

        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        public string ParityChar
        {
            get { return parityChar; }
            set { parityChar = value; }
        }

        public int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }

        public double SelectedStopBits
        {
            get { return selectedStopBits; }
            set { selectedStopBits = value; }
        }

        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }
        public int DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }
        public int UpdateRate
        {
            get { return updateRate; }
            set { updateRate = value; }
        }

        public string IssHost
        {
            get { return issHost; }
            set { issHost = value; }
        }

        public double PathPerformance
        {
            get { return pathPerformance; }
            set { pathPerformance = value; }
        }

        public double VOSvsAGA10Limit
        {
            get { return vosvsAGA10Limit; }
            set { vosvsAGA10Limit = value; }
        }

        public double VOSFPRatioLimit
        {
            get { return vosfpRatioLimit; }
            set { vosfpRatioLimit = value; }
        }

        public double ProfileFactorValue
        {
            get { return profileFactorValue; }
            set { profileFactorValue = value; }
        }

        public double ProfileFactorLimit
        {
            get { return profileFactorLimit; }
            set { profileFactorLimit = value; }
        }

        public double AsymmetryLimit
        {
            get { return asymmetryLimit; }
            set { asymmetryLimit = value; }
        }

        public double SwirlAngleLimit
        {
            get { return swirlAngleLimit; }
            set { swirlAngleLimit = value; }
        }

        public double AxialVOGRatioValue
        {
            get { return axialVOGRatioValue; }
            set { axialVOGRatioValue = value; }
        }

        public double AxialVOGRatioLimit
        {
            get { return axialVOGRatioLimit; }
            set { axialVOGRatioLimit = value; }
        }

        public double SwirlVOGRatioValue1
        {
            get { return swirlVOGRatioValue1; }
            set { swirlVOGRatioValue1 = value; }
        }

        public double SwirlVOGRatioValue2
        {
            get { return swirlVOGRatioValue2; }
            set { swirlVOGRatioValue2 = value; }
        }

        public double SwirlVOGRatioLimit
        {
            get { return swirlVOGRatioLimit; }
            set { swirlVOGRatioLimit = value; }
        }

        #endregion

        /// <summary>
        /// Gives the defaults for a fresh object only; a loaded object is built by the private
        /// constructor instead, so these values never fill in keys that are absent from a saved
        /// file.
        /// </summary>
        public Settings()
        {
            Unit = EMeasurementUnits.ImperialAbsolute;
            // 14.7 is the standard atmosphere in psi, in line with the imperial absolute default
            // unit above.
            AtmosPressure = 14.7;
            TestEngineer = "Engineer";
            Notes = "Notes";
            RequiredRecords = 120;

            SettingsName = string.Empty;

            // Communication
            SelectedPort = "COM1";
            BaudRate = 4800;
            ParityChar = "None";
            DataBits = 8;
            SelectedStopBits = 1;
            Protocol = "Uniform";
            DeviceId = 1;
            UpdateRate = 1;

            IssHost = "localhost";

            // Process Conditions
            PathPerformance = 20;
            // ProfileFactorValue and AxialVOGRatioValue share the default 1.0456, and both swirl
            // ratio values share 0.995. Each is still a separate field and can be changed on its
            // own.
            VOSvsAGA10Limit = 0.2;
            VOSFPRatioLimit = 0.2;
            ProfileFactorValue = 1.0456;
            ProfileFactorLimit = 2;
            AsymmetryLimit = 0.02;
            SwirlAngleLimit = 5;
            AxialVOGRatioValue = 1.0456;
            AxialVOGRatioLimit = 3;
            SwirlVOGRatioValue1 = 0.995;
            SwirlVOGRatioValue2 = 0.995;
            SwirlVOGRatioLimit = 3;
        }

        /// <summary>
        /// Called by the formatter when a saved object is read back. Fields are read in order. If
        /// any read throws, the exception is logged and thrown on, so the load fails as a whole
        /// instead of handing back an object whose remaining fields are null or 0.
        /// </summary>
        private Settings(SerializationInfo info, StreamingContext context)
        {
            // Each Get call looks its key up by name and throws SerializationException if the key
            // is absent. A key added to GetObjectData without a matching fallback here therefore
            // makes files written before that change unreadable.
            try
            {
                // The unit was written as its member name, so Enum.Parse turns it back
                // case-sensitively. Renaming a member of EMeasurementUnits makes files saved under
                // the old name throw here.
                Unit = (EMeasurementUnits)Enum.Parse(typeof(EMeasurementUnits), info.GetString(ESettingProperties.MeasurementUnit.ToString()));
                AtmosPressure = info.GetDouble(ESettingProperties.AtmospherePressure.ToString());
                TestEngineer = info.GetString(ESettingProperties.TestEngineer.ToString());
                Notes = info.GetString(ESettingProperties.Notes.ToString());
                // Written as a 32-bit int but read as Int16, so the value passes through the
                // formatter's converter and must lie within -32768 to 32767 or the read throws;
                // DataBits, DeviceId and UpdateRate follow the same pattern.
                RequiredRecords = info.GetInt16(ESettingProperties.RequiredRecords.ToString());

                SettingsName = info.GetString(ESettingProperties.SettingsName.ToString());
                // Here the key differs from the property name: CommunicationPort for SelectedPort,
                // just as IssHostName serves IssHost and StopBits serves SelectedStopBits. The
                // writer and the reader must keep naming the same member.
                SelectedPort = info.GetString(ESettingProperties.CommunicationPort.ToString());
                BaudRate = info.GetInt32(ESettingProperties.BaudRate.ToString());
                ParityChar = info.GetString(ESettingProperties.ParityChar.ToString());
                DataBits = info.GetInt16(ESettingProperties.DataBits.ToString());
                SelectedStopBits = info.GetDouble(ESettingProperties.StopBits.ToString());
                Protocol = info.GetString(ESettingProperties.Protocol.ToString());
                DeviceId = info.GetInt16(ESettingProperties.DeviceId.ToString());
                UpdateRate = info.GetInt16(ESettingProperties.UpdateRate.ToString());

                IssHost = info.GetString(ESettingProperties.IssHostName.ToString());

                //ProcessConditions
                PathPerformance = info.GetDouble(ESettingProperties.PathPerformance.ToString());
                VOSvsAGA10Limit = info.GetDouble(ESettingProperties.VOSvsAGA10Limit.ToString());
                VOSFPRatioLimit = info.GetDouble(ESettingProperties.VOSFPRatioLimit.ToString());
                ProfileFactorValue = info.GetDouble(ESettingProperties.ProfileFactorValue.ToString());
                ProfileFactorLimit = info.GetDouble(ESettingProperties.ProfileFactorLimit.ToString());
                AsymmetryLimit = info.GetDouble(ESettingProperties.AsymmetryLimit.ToString());
                SwirlAngleLimit = info.GetDouble(ESettingProperties.SwirlAngleLimit.ToString());
                AxialVOGRatioValue = info.GetDouble(ESettingProperties.AxialVOGRatioValue.ToString());
                AxialVOGRatioLimit = info.GetDouble(ESettingProperties.AxialVOGRatioLimit.ToString());
                SwirlVOGRatioValue1 = info.GetDouble(ESettingProperties.SwirlVOGRatioValue1.ToString());
                SwirlVOGRatioValue2 = info.GetDouble(ESettingProperties.SwirlVOGRatioValue2.ToString());
                // Once every key is present the object is complete. No ranges are checked here, so
                // a negative or zero limit loads as stored.
                SwirlVOGRatioLimit = info.GetDouble(ESettingProperties.SwirlVOGRatioLimit.ToString());
            }
            catch (Exception ex)
            {
                // The exception is handed to Logger.WriteException with a message. The bare throw
                // then passes it on with its original stack trace intact.
                Logger.WriteException(ex, "Error while loading/serializing xml file.");
                throw;
            }
        }

        /// <summary>
        /// As an explicit interface implementation it is reachable only through an ISerializable
        /// reference, which is how formatters call it. Every property is added under its
        /// ESettingProperties name.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // Unit goes out as text so the reader can parse it by name; all other values keep
                // their own types.
                info.AddValue(ESettingProperties.MeasurementUnit.ToString(), Unit.ToString());
                info.AddValue(ESettingProperties.AtmospherePressure.ToString(), AtmosPressure);
                info.AddValue(ESettingProperties.TestEngineer.ToString(), TestEngineer);
                info.AddValue(ESettingProperties.Notes.ToString(), Notes);
                // Integer properties such as this one are stored as Int32 and narrowed by the
                // reader's Int16 calls.
                info.AddValue(ESettingProperties.RequiredRecords.ToString(), RequiredRecords);

                info.AddValue(ESettingProperties.SettingsName.ToString(), SettingsName);
                // IssHost is added before the communication values, while the reader takes it
                // after them. Lookup is by key, so the order of these calls does not have to
                // match.
                info.AddValue(ESettingProperties.IssHostName.ToString(), IssHost);

                info.AddValue(ESettingProperties.CommunicationPort.ToString(), SelectedPort);

                info.AddValue(ESettingProperties.BaudRate.ToString(), BaudRate);
                info.AddValue(ESettingProperties.ParityChar.ToString(), ParityChar);
                info.AddValue(ESettingProperties.DataBits.ToString(), DataBits);
                info.AddValue(ESettingProperties.StopBits.ToString(), SelectedStopBits);

                info.AddValue(ESettingProperties.Protocol.ToString(), Protocol);
                info.AddValue(ESettingProperties.DeviceId.ToString(), DeviceId);
                info.AddValue(ESettingProperties.UpdateRate.ToString(), UpdateRate);

                //ProcessConditions
                info.AddValue(ESettingProperties.PathPerformance.ToString(), PathPerformance);
                info.AddValue(ESettingProperties.VOSvsAGA10Limit.ToString(), VOSvsAGA10Limit);
                info.AddValue(ESettingProperties.VOSFPRatioLimit.ToString(), VOSFPRatioLimit);
                info.AddValue(ESettingProperties.ProfileFactorValue.ToString(), ProfileFactorValue);
                info.AddValue(ESettingProperties.ProfileFactorLimit.ToString(), ProfileFactorLimit);
                info.AddValue(ESettingProperties.AsymmetryLimit.ToString(), AsymmetryLimit);
                info.AddValue(ESettingProperties.SwirlAngleLimit.ToString(), SwirlAngleLimit);
                info.AddValue(ESettingProperties.AxialVOGRatioValue.ToString(), AxialVOGRatioValue);
                info.AddValue(ESettingProperties.AxialVOGRatioLimit.ToString(), AxialVOGRatioLimit);
                info.AddValue(ESettingProperties.SwirlVOGRatioValue1.ToString(), SwirlVOGRatioValue1);
                info.AddValue(ESettingProperties.SwirlVOGRatioValue2.ToString(), SwirlVOGRatioValue2);
                // The last of the 27 keys written here; the reading constructor fetches the same
                // 27.
                info.AddValue(ESettingProperties.SwirlVOGRatioLimit.ToString(), SwirlVOGRatioLimit);
            }
            catch (Exception ex)
            {
                // Unlike the reading constructor, this logs the exception and does not rethrow it.
                // Serialization then goes on with only the keys added before the failure, and
                // loading such a file throws at the first missing key.
                Logger.WriteException(ex, "Error while saving/deserializing xml file.");
            }
        }

    }
}
