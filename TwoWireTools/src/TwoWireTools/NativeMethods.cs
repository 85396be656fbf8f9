/*
 * Wraps the native driver's entry points for use from managed code. Each call that completes
 * asynchronously first stores its event and managed callback under a new integer context in a
 * shared, locked dictionary. It then gives the driver one of three static native delegates. When
 * the driver calls back, that delegate looks up the pair by context, forwards the data, and drops
 * the entry on the call it treats as final. The monitor path instead keeps one managed callback in
 * a static field, which BGDC_StartMonitoring sets before starting the driver.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace TwoWireTools
{
    /// <summary>
    /// P/Invoke of the GDC USB driver. Mono cannot marshal a ManualResetEvent, so the calls that take one
    /// hand the driver a plain context value instead and map it back to the event and callback when the driver calls.
    /// Nor can it marshal the monitor's telegram array to managed code: that is read here, one telegram at a time.
    /// </summary>
    internal static class NativeMethods
    {
        const string driver = "GdcDriver";

        delegate void NativeCallbackAcyclic(IntPtr context, Int32 index, ref AcyclicResponse response);
        delegate void NativeCallbackSoftwareDownloadStatus(IntPtr context, Int32 index, SoftwareDownloadStatusCode code, [MarshalAs(UnmanagedType.LPStr)] string message);
        delegate void NativeCallbackMonitor(IntPtr pt2Object, Int32 index, Int32 telegramArraySize, IntPtr telegramArray);

        /// <summary>
        /// The native delegates live in static readonly fields so they are never garbage-collected.
        /// The function pointers the driver holds stay valid for the whole process, which a
        /// delegate created per call would not guarantee.
        /// </summary>
        static readonly NativeCallbackAcyclic nativeCallbackAcyclic = onAcyclic;
        static readonly NativeCallbackSoftwareDownloadStatus nativeCallbackSoftwareDownloadStatus = onSoftwareDownloadStatus;
        static readonly NativeCallbackMonitor nativeCallbackMonitor = onMonitor;
        /// <summary>
        /// Only one monitor callback exists at a time. A later BGDC_StartMonitoring replaces it for
        /// every adapter index.
        /// </summary>
        static CallbackMonitor callbackMonitor;
        /// <summary>
        /// Maps a context value to its event and managed callback. Every read and write goes
        /// through lock(contexts).
        /// </summary>
        static readonly Dictionary<IntPtr, Tuple<ManualResetEvent, Delegate>> contexts = new Dictionary<IntPtr, Tuple<ManualResetEvent, Delegate>>();
        /// <summary>
        /// Incremented before use, so the first context is 1 and the second 2. Values are not
        /// handed out again while the counter keeps rising.
        /// </summary>
        static int lastContext = 0;

        static IntPtr addContext(ManualResetEvent commandFinished, Delegate callback)
        {
            lock (contexts)
            {
                IntPtr context = (IntPtr)(++lastContext);
                contexts[context] = Tuple.Create(commandFinished, callback);
                return context;
            }
        }

        /// <summary>
        /// Returns null if the context is not in the dictionary, for example after its final
        /// callback. With last set, the entry is removed, so later callbacks for the same context
        /// find nothing and are dropped.
        /// </summary>
        static Tuple<ManualResetEvent, Delegate> getContext(IntPtr context, bool last)
        {
            lock (contexts)
            {
                Tuple<ManualResetEvent, Delegate> entry;
                contexts.TryGetValue(context, out entry);
                if (last)
                {
                    contexts.Remove(context);
                }
                return entry;
            }
        }

        static void onAcyclic(IntPtr context, Int32 index, ref AcyclicResponse response)
        {
            // A response with delay 0 is taken as the last one for this request and frees the
            // context. Any nonzero delay keeps the entry for further responses.
            var entry = getContext(context, response.delay == 0);
            // Callbacks for unknown or already freed contexts are ignored.
            if (entry != null)
            {
                ((CallbackAcyclic)entry.Item2)(entry.Item1, index, ref response);
            }
        }

        static void onSoftwareDownloadStatus(IntPtr context, Int32 index, SoftwareDownloadStatusCode code, string message)
        {
            // Only DOWNLOAD_FINISHED and DOWNLOAD_FAILED end the context. Every other status code
            // keeps it for the status messages that follow.
            var entry = getContext(context, code == SoftwareDownloadStatusCode.DOWNLOAD_FINISHED || code == SoftwareDownloadStatusCode.DOWNLOAD_FAILED);
            if (entry != null)
            {
                ((CallbackSoftwareDownloadStatus)entry.Item2)(entry.Item1, index, code, message);
            }
        }

        static void onMonitor(IntPtr pt2Object, Int32 index, Int32 telegramArraySize, IntPtr telegramArray)
        {
            // A size of zero yields an empty array, and the callback still runs.
            GdcTelegram[] telegrams = new GdcTelegram[telegramArraySize];
            for (int i = 0; i < telegramArraySize; i++)
            {
                // Element i starts i struct sizes past the array start. With a struct size of s,
                // telegram 2 is read at telegramArray + 2s.
                telegrams[i] = (GdcTelegram)Marshal.PtrToStructure(telegramArray + i * Marshal.SizeOf(typeof(GdcTelegram)), typeof(GdcTelegram));
            }
            // Without a stored callback, the telegrams are read but not passed on.
            callbackMonitor?.Invoke(pt2Object, index, telegramArraySize, telegrams);
        }

        [DllImport(driver)]
        internal static extern void BGDC_EnableVerboseMode([MarshalAs(UnmanagedType.U1)] bool enable);

        [DllImport(driver)]
        internal static extern void BGDC_SetOutputPath(string path);

        [DllImport(driver)]
        internal static extern Int32 BGDC_ScanUSB();

        [DllImport(driver)]
        internal static extern GdcEventCode BGDC_ScanAdapter(Int32 adapterCount, [In, Out] AdapterInfo[] adapterInfo);

        [DllImport(driver)]
        internal static extern GdcEventCode BGDC_DriverLoad(Int32 adapterCount, [MarshalAs(UnmanagedType.U1)] bool lockAdapters, string pathAdapterFirmware, CallbackGdcEvent callback, IntPtr pt2Object);

        [DllImport(driver)]
        internal static extern void BGDC_DriverUnload();

        [DllImport(driver)]
        internal static extern GdcEventCode BGDC_SelectAdapter(Int32 index, AdapterInterface type, Int32 address, [MarshalAs(UnmanagedType.U1)] bool exclusive);

        [DllImport(driver)]
        internal static extern Int32 BGDC_IsAdapterReadyForUse(Int32 index);

        [DllImport(driver)]
        internal static extern GdcEventCode BGDC_SetToken(Int32 index, Int32 token, Int32 nextToken);

        [DllImport(driver)]
        internal static extern Int32 BGDC_IsAdapterLoggedIn(Int32 index);

        [DllImport(driver, EntryPoint = "BGDC_StartMonitoring")]
        static extern GdcEventCode startMonitoring(Int32 index, ref IntPtr gtsFileName, [MarshalAs(UnmanagedType.U1)] bool writeToGtsFile, NativeCallbackMonitor callback, IntPtr pt2Object);

        internal static GdcEventCode BGDC_StartMonitoring(Int32 index, ref IntPtr gtsFileName, bool writeToGtsFile, CallbackMonitor callback, IntPtr pt2Object)
        {
            // Stored before the native call, so a monitor callback that arrives at once already
            // finds it.
            callbackMonitor = callback;
            return startMonitoring(index, ref gtsFileName, writeToGtsFile, nativeCallbackMonitor, pt2Object);
        }

        [DllImport(driver)]
        internal static extern GdcEventCode BGDC_StopMonitoring(Int32 index);

        [DllImport(driver, EntryPoint = "BGDC_SendAcyclicRequest")]
        static extern GdcEventCode sendAcyclicRequest(Int32 index, ref AcyclicRequest request, NativeCallbackAcyclic callback, IntPtr context);

        internal static GdcEventCode BGDC_SendAcyclicRequest(Int32 index, ref AcyclicRequest request, CallbackAcyclic callback, ManualResetEvent commandFinished)
        {
            // The context is registered before the request is sent, so a response arriving
            // immediately can be matched.
            return sendAcyclicRequest(index, ref request, nativeCallbackAcyclic, addContext(commandFinished, callback));
        }

        [DllImport(driver)]
        internal static extern UInt16 VRFY_CRC_CCITT16(Int32 length, byte[] data, CrcType crcType);

        [DllImport(driver, EntryPoint = "TEST_SendCustomAcyclicTelegram")]
        static extern GdcEventCode sendCustomAcyclicTelegram(Int32 index, ref CustomAcyclicTelegram telegram, NativeCallbackAcyclic callback, IntPtr context);

        internal static GdcEventCode TEST_SendCustomAcyclicTelegram(Int32 index, ref CustomAcyclicTelegram telegram, CallbackAcyclic callback, IntPtr pt2Object)
        {
            // pt2Object is not passed on. The context holds no event, so the callback receives
            // null in its place.
            return sendCustomAcyclicTelegram(index, ref telegram, nativeCallbackAcyclic, addContext(null, callback));
        }

        [DllImport(driver)]
        internal static extern GdcEventCode BGDC_SetDownloadConfigFile(string path);

        [DllImport(driver, EntryPoint = "BGDC_InitialiseDownload")]
        static extern GdcEventCode initialiseDownload(Int32 index, string downloadTarget, string fileName, [MarshalAs(UnmanagedType.U1)] bool overwrite, NativeCallbackSoftwareDownloadStatus callback, IntPtr context);

        internal static GdcEventCode BGDC_InitialiseDownload(Int32 index, string downloadTarget, string fileName, bool overwrite, CallbackSoftwareDownloadStatus callback, ManualResetEvent commandFinished)
        {
            // Same pattern as the acyclic request: the status callback and event are bound to a
            // fresh context for the whole download.
            return initialiseDownload(index, downloadTarget, fileName, overwrite, nativeCallbackSoftwareDownloadStatus, addContext(commandFinished, callback));
        }
    }
}
