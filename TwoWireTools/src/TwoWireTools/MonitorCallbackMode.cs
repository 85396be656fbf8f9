namespace TwoWireTools
{
    // enumeration of supported monitor callback modes
    public enum MonitorCallbackMode
    {
        TIME_BASED,       // callback function will be called every n milliseconds
        INDEX_BASED,      // callback function will be called at the end of a monitor cycle
    }
}
