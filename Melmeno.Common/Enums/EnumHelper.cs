namespace Melmeno.Common.Enums
{
    /// <summary>
    /// Measurement types indicating parameter types for different measurement units
    /// </summary>
    public enum EMeasurementTypes
    {
        /// <summary>
        /// Kinds of quantity a unit conversion applies to.
        /// </summary>
        Length, Distance, Velocity, Density, Viscosity, Pressure, Temperature, Flow, Volume,
        /// <summary>
        /// Time per distance (s/m, s/ft), the inverse of a velocity.
        /// </summary>
        ReciprocalSpeed
    }

    /// <summary>
    /// Measurement units
    /// <example>
    /// <para>
    /// <c>EMeasurementUnits.Metric</c> indicates metric units (Meters, Celsius, Kelvin etc).
    /// </para>
    /// <para>
    /// <c>EMeasurementUnits.ImperialAbsolute</c> indicates imperial units with absolute values (feet, psia, Fahrenheit etc).
    /// </para>
    /// <para>
    /// <c>EMeasurementUnits.ImperialGauge</c> indicates imperial units with gauge values (feet, psig, Fahrenheit etc).
    /// </para>
    /// 
    /// </example>
    /// </summary>
    /// <value>Metric = 1, ImperialAbsolute = 2, ImperialGauge = 3</value>
    public enum EMeasurementUnits
    {
        /// <summary>
        /// Metric starts at 1, so default(EMeasurementUnits), which is 0, is not a named member.
        /// Settings saves the name, not this number.
        /// </summary>
        Metric = 1, ImperialAbsolute, ImperialGauge
    }

    /// <summary>
    /// Path Types for USM
    /// <example>
    /// <para>
    /// <c>EPathType.Swirl</c> swirl path.
    /// </para>
    /// <para>
    /// <c>EPathType.Axial</c> axial path.
    /// </para>
    /// </example>
    /// </summary>
    public enum EPathType
    {
        /// <summary>
        /// Swirl is 0 and is the default for an unset EPathType.
        /// </summary>
        Swirl, Axial
    }

    /// <summary>
    /// Process results for various calculation processes.
    /// </summary>
    public enum EProcessResult
    {
        /// <summary>
        /// Value 0
        /// </summary>
        Success,
        /// <summary>
        /// Success is 0, so an uninitialised EProcessResult reads as Success.
        /// </summary>
        Failure, InvalidData, IOExeption,
        Exception, UnknownException, EmptyFileName, FileNotFound, RequiredFilesNotFound,
        ThreadAborted, LogFileNotSupplied, LogFileConnectFailed,
        IssEngineConnected, IssEngineDisconnected, IssEngineParametersArrived,
        IssEngineConnectFailed, IssEngineDataError
    }

    /// <summary>
    /// Setting properties
    /// </summary>
    public enum ESettingProperties
    {
        /// <summary>
        /// Settings uses these member names as serialization keys. Renaming or removing one breaks
        /// files already saved with it.
        /// </summary>
        MeasurementUnit, Pressure, AtmospherePressure, TestEngineer, Notes, RequiredRecords,
        SettingsName, IssHostName, CommunicationPort, BaudRate, ParityChar, DataBits,
        StopBits, Protocol, DeviceId, UpdateRate, DeviceIP, PortNumber, PathPerformance, VOSvsAGA10Limit,
        VOSFPRatioLimit, ProfileFactorValue, ProfileFactorLimit, AsymmetryLimit, SwirlAngleLimit, AxialVOGRatioValue,
        AxialVOGRatioLimit, SwirlVOGRatioValue1, SwirlVOGRatioValue2, SwirlVOGRatioLimit
    }

    /// <summary>
    /// All the views used in the application
    /// </summary>
    public enum Views
    {
        Main, Settings, ProcessConditions, About, LogGrid
    }

    /// <summary>
    /// Application status message.
    /// </summary>
    public enum EStatusMessage
    {
        StatusWelcome, StatusCollectingParameters, StatusWaitingLogFile, StatusReadyCollectData, StatusCollectingData,
        StatusCollectingDataReady, StatusUsmDiag, StatusUsmReport
    };

    /// <summary>
    /// Gas file types
    /// </summary>
    public enum EGasFileTypes
    {
        /// <summary>
        /// Invalid is for files that match none of the known layouts.
        /// </summary>
        Standard, Daniel, ABB, Invalid
    }

    /// <summary>
    /// Measurement Symbols
    /// </summary>
    public enum EMeasurementSymbols
    {
        Length, Angle, Density, Viscosity, Velocity, FlowPerHour, PulsesPerHour, Percent, Pressure, Temperature, Weight
    }
}
