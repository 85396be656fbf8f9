/*
 * Numeric codes passed to the native adapter functions. Their values must match what the driver
 * expects, and BROADCAST changes how Request waits.
 */
namespace TwoWireTools
{
    public enum AcyclicRequestType
    {
        STANDARD_REQUEST = 5,
        BROADCAST = 7
    }

    public enum AdapterInterface
    {
        HEX = 0,
        EzUSB = 1,
        CyUSB = 2
    }

    public enum ChecksumAlgorithm
    {
        UNKOWN = 0,
        ADDITIVE = 1,
        ADDITIVE_8 = 2,
        ADDITIVE_16 = 3,
        CRC_16 = 4
    }

    public enum CrcType
    {
        /// <summary>
        /// Selects the CRC variant. RequestCustom uses CRC_GDC.
        /// </summary>
        CRC_GDC = 0,
        CRC_MODBUS = 1,
    }
}
