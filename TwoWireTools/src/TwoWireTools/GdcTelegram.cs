using System.Runtime.InteropServices;

namespace TwoWireTools
{
    /// <summary>
    /// Telegram abstraction layer
    /// </summary>
    public struct GdcTelegram
    {
        [MarshalAs(UnmanagedType.U1)]
        public bool isChecksumValid;

        [MarshalAs(UnmanagedType.U1)]
        public bool isSafeChecksumValid;
        public double doubleValue;

        [MarshalAs(UnmanagedType.U1)]
        public bool isDelayedResponse;

        [MarshalAs(UnmanagedType.U1)]
        public bool isSafeTelegram;

        [MarshalAs(UnmanagedType.U1)]
        public bool isSafeTypeValid;

        // System frequency time (µs)
        public long telegramTimestamp;

        [MarshalAs(UnmanagedType.U1)]
        public bool isTelegramTimestampEnabled;

        // Description of telegram as absolute timestamp e.g. hh:mm:ss:uuu
        [MarshalAs(UnmanagedType.LPStr)]
        public string description;

        // Descritption of safe telegram as absolue timestamp e.g. hh:mm:ss:uuu
        [MarshalAs(UnmanagedType.LPStr)]
        public string safeDescription;
        [MarshalAs(UnmanagedType.LPStr)]
        public string broadcastText;

        // telegram data
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Limits.MAX_SIZE_OF_GDC_TELEGRAM, ArraySubType = UnmanagedType.U1)]
        public byte[] rawData;
        public float floatValue;

        // Logical network number between 1 and 32
        public int node;

        // Telegram control info
        public int controlByte;

        // Offset for data read out of telegram
        public int dataOffset;

        // Type of received telegram
        public GdcTelegramType type;

        // Type of received safe telegram
        public GdcTelegramType safeType;

        // Number of bytes in raw telegram including differenting info and timestamp
        public int rawCount;

        // Number of data bytes
        public int dataCount;

        // Request for: Specifies the parameter number
        // Response for: Indicates if a request was acknowledged or an error occurred
        public int objectNo;

        // Request for: Specifies the parameter ID or index in parameter list
        // Response for: not defined
        public int subNo;

        public int maxWaitingTimeForDelayedResponse;

        // Status of the received telegram. In case of an acyclic response: status must be 0, 
        // otherwise an error occurred.
        // Not supported by this implementaion
        public uint status;  // also used for returning the number of last transferred bytes

        // Timestamp given by adapter
        // Timebase is 2 MHz. This limits reconstructed system time to 35,815 seconds (595 min)
        // Not supported by this implementaion
        public uint timestamp;

        public uint safeChecksum;

        public ChecksumAlgorithm checksumType;

        public ushort checksum;
    }
}
