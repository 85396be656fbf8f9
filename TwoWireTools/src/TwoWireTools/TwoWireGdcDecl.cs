/*
 * Interop declarations for the native GDC driver. Sequential layout with Pack = 1 lays the fields
 * out in declaration order with no padding between them, so each struct must match the native
 * layout field for field. Fixed-size strings and arrays are marshaled inline with SizeConst, and
 * bool fields are forced to one byte. The delegate types give the signatures the driver calls back
 * through. In array callbacks, SizeParamIndex tells the marshaler which argument holds the element
 * count.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TwoWireTools
{
    /// <summary>
    /// Filled by BGDC_ScanAdapter, one entry per adapter. InitAdapter reads type and usbNo from the
    /// first entry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    internal struct AdapterInfo
    {
        public Int32 usbNo;
        public Int32 hexPort;
        public AdapterInterface type;

        /// <summary>
        /// ByValTStr counts the terminating null in SizeConst, so at most 12 ANSI characters of the
        /// name are kept.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string usbName;
    }

    internal delegate void CallbackGdcEvent(IntPtr pt2Object, ref GdcEvent gdcEvent);

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    internal struct GdcEvent
    {
        public Int32 index;
        public Int32 gdcEventCode;
        public GdcEventType gdcEventType;

        /// <summary>
        /// Each string is inline text of the size given by GdcEventProperties. myCallbackGdcEvent
        /// logs message.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)GdcEventProperties.TIMESTAMP_STRING_SIZE)]
        public string timestamp;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)GdcEventProperties.SENDER_STRING_SIZE)]
        public string sender;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)GdcEventProperties.DESCRIPTION_STRING_SIZE)]
        public string message;
    }

    internal delegate void CallbackAcyclic(ManualResetEvent commandFinished, Int32 index, ref AcyclicResponse response);
    /// <summary>
    /// SizeParamIndex = 2 means the array length is read from sequenceCount.
    /// </summary>
    internal delegate void CallbackAcyclicSequence(IntPtr pt2Object, Int32 index, Int32 sequenceCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2, ArraySubType = UnmanagedType.Struct)] AcyclicResponse[] response);

    /// <summary>
    /// Filled in by the acyclic callback. dataCount tells how many of the fixed
    /// MAX_SIZE_OF_ACYCLIC_DATA bytes in data are valid. myCallbackAcyclic keeps a response only
    /// when delay is 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct AcyclicResponse
    {
        public GdcEventCode error;
        public Int32 objectNo;
        public Int32 subNo;
        public Int32 controlByte;
        public Int32 delay;
        public Int32 dataCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Limits.MAX_SIZE_OF_ACYCLIC_DATA)]
        public byte[] data;
    };

    /// <summary>
    /// Passed by ref to BGDC_SendAcyclicRequest. type selects a standard or broadcast request, and
    /// Request waits differently for each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct AcyclicRequest
    {
        public AcyclicRequestType type;
        public Int32 objectNo;
        public Int32 subNo;
        public Int32 controlByte;
        public Int32 dataCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Limits.MAX_SIZE_OF_ACYCLIC_DATA)]
        public byte[] data;
    };

    /// <summary>
    /// RequestCustom always sets dataCount to the full MAX_SIZE_OF_GDC_TELEGRAM and writes the CRC
    /// into bytes 134 and 135 of data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct CustomAcyclicTelegram
    {
        public Int32 dataCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Limits.MAX_SIZE_OF_GDC_TELEGRAM)]
        public byte[] data;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct CustomCyclicTelegram
    {
        public Int32 channel;
        public Int32 mode;
        public Int32 dataCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Limits.MAX_SIZE_OF_CYCLIC_TELEGRAM)]
        public byte[] data;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct DriverStatus
    {
        public Int32 usbNo;
        public Int32 hexPort;
        public Int32 token;
        public Int32 nextToken;
        public Int32 checksumThreshold;
        public Int32 logoutThreshold;
        /// <summary>
        /// U1 marshals each bool as one byte instead of the default four-byte Win32 BOOL, keeping
        /// the packed layout aligned with the native struct.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool adapterTimestampEnabled;
        [MarshalAs(UnmanagedType.U1)]
        public bool autoChecksumDetectionEnabled;
        public ChecksumAlgorithm adapterChecksumType;
        public AdapterInterface type;
        public ushort registerStateMachineConnect;
        public ushort registerStateMachineTest;
        public ushort registerStateMachineAcyclic;
        public ushort registerStateMachineRecord;
        public ushort registerStateMachineSoftwareDownload;
        /// <summary>
        /// Inline ANSI text: 8 bytes including the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string adapterFirmware;
    };

    internal delegate void CallbackStatus(IntPtr pt2Object, Int32 index, Int32 status);

    /// <summary>
    /// message is marshaled as an ANSI string. For PROGRESS_OF_PENDING_TASK the receiving callback
    /// parses it as a number.
    /// </summary>
    internal delegate void CallbackSoftwareDownloadStatus(ManualResetEvent commandFinished, Int32 index, SoftwareDownloadStatusCode code, [MarshalAs(UnmanagedType.LPStr)] string message);
    /// <summary>
    /// SizeParamIndex = 2 makes the marshaler build the array with telegramArraySize elements.
    /// </summary>
    internal delegate void CallbackMonitor(IntPtr pt2Object, Int32 index, Int32 telegramArraySize, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2, ArraySubType = UnmanagedType.Struct)] GdcTelegram[] telegramArray);
}
