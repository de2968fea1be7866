/*
 * Enumerations for analytics log detail, the outcome of recording an event, and user gender.
 */
namespace Analytics
{
    public enum LogLevel { None, CriticalOnly, Debug, All };
    public enum EventRecordStatus { Failed, Recorded, UniqueCountExceeded, ParamsCountExceeded, LogCountExceeded, LoggingDelayed };

    public enum UserGender : int { None, Male, Female };
}
