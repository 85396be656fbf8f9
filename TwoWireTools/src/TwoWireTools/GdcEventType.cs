namespace TwoWireTools
{
    /// <summary>
    /// Event type for logging
    /// </summary>
    public enum GdcEventType
    {
        GDC_INFO, // No errors
        GDC_WARNING,
        GDC_ERROR,
        GDC_SYSTEM
    }
}
