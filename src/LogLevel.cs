/// <summary>
/// Implicit values DEBUG 0 through ERROR 3, in declared order.
/// </summary>
public enum LogLevel
{
    DEBUG,
    INFO,
    WARN,
    ERROR,
}
