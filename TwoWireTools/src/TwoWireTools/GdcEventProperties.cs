namespace TwoWireTools
{
    /// <summary>
    /// Any static event properties
    /// </summary>
    public enum GdcEventProperties
    {
        TIMESTAMP_STRING_SIZE = 13,
        SENDER_STRING_SIZE = 50,
        DESCRIPTION_STRING_SIZE = 512,
    }
}
