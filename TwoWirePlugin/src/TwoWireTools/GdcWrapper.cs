/*
 * Bridges managed code to a native two-wire driver: Init binds a native function pointer, the
 * request methods build arrays of AcyclicRequest structs and pass them to it, and the native side
 * later delivers each answer through vReceiveResponse into a shared buffer. Each request method
 * clears that buffer, sends its sequence, then polls every 100 ms until the buffer holds one
 * response per request or a timeout expires. All request methods share one buffer, so their calls
 * must not overlap. Separately, vUpdate collects broadcast and acyclic-request telegrams while
 * monitoring is switched on by vStartMonitoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace TwoWireTools {
    public static class GdcWrapper {
        /// <summary>
        /// Signature of the native Cdecl entry point: it takes the element count and the request
        /// array marshalled as an array of structs, and returns an int that the callers cast to
        /// GdcEventCode.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int i32RequestSequenceNetDelegate(int iArraySize, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Struct)]AcyclicRequest[] atRequestSequence);

        private static i32RequestSequenceNetDelegate i32RequestSequenceNet;
        /// <summary>
        /// Written by vReceiveResponse and cleared and read by the request methods; every access
        /// except the polling Count check locks on the list itself.
        /// </summary>
        private static volatile List<AcyclicResponse> tAcyclicResponseBuffer = new List<AcyclicResponse>();
        /// <summary>
        /// Telegrams captured by vUpdate while monitoring is on; guarded by locking on the list.
        /// </summary>
        private static List<GdcTelegram> tMonitoredTelegrams = new List<GdcTelegram>();
        private static bool boIsMonitoring = false;

        /// <summary>
        /// Must run before any request method, because until then the delegate field is null and a
        /// request call throws NullReferenceException.
        /// </summary>
        public static void Init(ref IntPtr pi32RequestSequenceNet) {
            i32RequestSequenceNet = (i32RequestSequenceNetDelegate)Marshal.GetDelegateForFunctionPointer(pi32RequestSequenceNet,
                typeof(i32RequestSequenceNetDelegate));
        }

        /// <summary>
        /// Callback for every telegram seen by the native side. The struct is copied out of the
        /// native pointer only while monitoring is on, and only broadcast and acyclic-request
        /// telegrams are kept. Only ErrorException is caught and logged here; any other exception
        /// leaves the method.
        /// </summary>
        public static void vUpdate(ref IntPtr ptrGdcTelegram) {
            try {
                if (boIsMonitoring) {
                    GdcTelegram tGdcTelegram = (GdcTelegram)Marshal.PtrToStructure(ptrGdcTelegram, typeof(GdcTelegram));
                    switch (tGdcTelegram.type) {
                        case GdcTelegramType.TELEGRAM_BROADCAST:
                        case GdcTelegramType.TELEGRAM_ACYCLIC_REQUEST:
                            lock (tMonitoredTelegrams) { tMonitoredTelegrams.Add(tGdcTelegram); }
                            break;
                        default:
                            break;
                    }
                }
            } catch (ErrorException e) {
                LogHelper.log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Sends one request and returns the first buffered response. atByte is optional; when
        /// given, it is copied into a data buffer of MAX_SIZE_OF_ACYCLIC_DATA bytes, so a longer
        /// array makes the copy loop throw IndexOutOfRangeException.
        /// </summary>
        public static async Task<AcyclicResponse> boGdcRequest(AcyclicRequestType tAcyclicRequestType, Int32 objectNo, Int32 subNo, Int32 controlByte, byte[] atByte = null) {
            // Clearing first makes the buffer count reflect only responses to this call, which is
            // what the wait loop below compares against.
            lock (tAcyclicResponseBuffer) { tAcyclicResponseBuffer.Clear(); }

            AcyclicRequest[] atAcyclicRequest = new AcyclicRequest[1];
            atAcyclicRequest[0].type = tAcyclicRequestType;
            atAcyclicRequest[0].objectNo = objectNo;
            atAcyclicRequest[0].subNo = subNo;
            atAcyclicRequest[0].controlByte = controlByte;

            // Without atByte, data stays null and dataCount keeps the struct default of zero.
            if (atByte != null) {
                atAcyclicRequest[0].dataCount = atByte.Length;
                atAcyclicRequest[0].data = new byte[(int)Limits.MAX_SIZE_OF_ACYCLIC_DATA];
                for (int index = 0; index < atByte.Length; index++) {
                    atAcyclicRequest[0].data[index] = atByte[index];
                }
            }

            // Any code other than GDC_OK throws immediately, without waiting for responses.
            GdcEventCode tGdcEventCode = (GdcEventCode)i32RequestSequenceNet(atAcyclicRequest.Length, atAcyclicRequest);
            switch (tGdcEventCode) {
                case GdcEventCode.GDC_OK:
                    foreach (AcyclicRequest tAcyclicRequest in atAcyclicRequest) {
                        // The "X1" format prints the control byte in hex, e.g. 192 as "C0".
                        LogHelper.log.Debug("GDC request object " + tAcyclicRequest.objectNo + "." + tAcyclicRequest.subNo + ", CTRL: 0x" + tAcyclicRequest.controlByte.ToString("X1"));
                    }
                    // The limit is 50 polls of 100 ms per request: for one request it gives up
                    // after 50 polls and reports "Timeout (5000 ms)"; for three requests after 150
                    // polls and 15000 ms.
                    Int32 i32WaitCounter = 0;
                    while (tAcyclicResponseBuffer.Count != atAcyclicRequest.Length) {
                        await Task.Delay(100);
                        if (++i32WaitCounter >= 50 * atAcyclicRequest.Length) {
                            throw new Exception("Timeout (" + (i32WaitCounter * 100) + " ms) on GDC request");
                        }
                    }
                    // Responses are matched by count only, not by object number, so this is
                    // whichever response arrived first.
                    lock (tAcyclicResponseBuffer) { return tAcyclicResponseBuffer.First(); }
                default:
                    throw new Exception(("GDC request failed: " + tGdcEventCode));
            }
        }

        /// <summary>
        /// Builds one read request per parameter, all with subNo 0 and control byte 192, and
        /// returns the responses in the order they arrived.
        /// </summary>
        public static async Task<List<AcyclicResponse>> boGdcReadRequest(List<JALDETO.Metamodel.Parameter.Parameter> parameters) {
            lock (tAcyclicResponseBuffer) { tAcyclicResponseBuffer.Clear(); }

            AcyclicRequest[] atAcyclicRequest = new AcyclicRequest[parameters.Count];
            for (int index = 0; index < parameters.Count; index++) {
                atAcyclicRequest[index].type = AcyclicRequestType.STANDARD_REQUEST;
                // Only the first GDC object number of each parameter is used; an empty list yields
                // the element type's default value.
                atAcyclicRequest[index].objectNo = (Int32)parameters[index].GdcObjectNumber.FirstOrDefault();
                atAcyclicRequest[index].subNo = 0;
                atAcyclicRequest[index].controlByte = 192;
            }

            GdcEventCode tGdcEventCode = (GdcEventCode)i32RequestSequenceNet(atAcyclicRequest.Length, atAcyclicRequest);
            switch (tGdcEventCode) {
                case GdcEventCode.GDC_OK:
                    foreach (AcyclicRequest tAcyclicRequest in atAcyclicRequest) {
                        LogHelper.log.Debug("GDC request object " + tAcyclicRequest.objectNo + "." + tAcyclicRequest.subNo + ", CTRL: 0x" + tAcyclicRequest.controlByte.ToString("X1"));
                    }
                    Int32 i32WaitCounter = 0;
                    while (tAcyclicResponseBuffer.Count != atAcyclicRequest.Length) {
                        await Task.Delay(100);
                        if (++i32WaitCounter >= 50 * atAcyclicRequest.Length) {
                            throw new Exception("Timeout (" + (i32WaitCounter * 100) + " ms) on GDC request");
                        }
                    }
                    lock (tAcyclicResponseBuffer) { return tAcyclicResponseBuffer.ToList(); }
                default:
                    throw new Exception(("GDC request failed: " + tGdcEventCode));
            }
        }

        /// <summary>
        /// Builds one request per exported parameter with control byte 193, carrying that
        /// parameter's raw bytes as data, and returns the responses in arrival order.
        /// </summary>
        public static async Task<List<AcyclicResponse>> boGdcWriteRequest(List<DmParameterExport> tDmParametersExport) {
            lock (tAcyclicResponseBuffer) { tAcyclicResponseBuffer.Clear(); }

            AcyclicRequest[] atAcyclicRequest = new AcyclicRequest[tDmParametersExport.Count];
            for (int index = 0; index < tDmParametersExport.Count; index++) {
                atAcyclicRequest[index].type = AcyclicRequestType.STANDARD_REQUEST;
                atAcyclicRequest[index].objectNo = tDmParametersExport[index].u16GdcObject;
                atAcyclicRequest[index].subNo = 0;
                // Each request gets a buffer of MAX_SIZE_OF_ACYCLIC_DATA bytes; a bRawValue longer
                // than that makes Array.Copy throw ArgumentException, and dataCount records only
                // the bytes actually copied.
                atAcyclicRequest[index].data = new byte[(int)Limits.MAX_SIZE_OF_ACYCLIC_DATA];
                Array.Copy(tDmParametersExport[index].bRawValue, atAcyclicRequest[index].data, tDmParametersExport[index].bRawValue.Length);
                atAcyclicRequest[index].dataCount = tDmParametersExport[index].bRawValue.Length;
                atAcyclicRequest[index].controlByte = 193;
            }

            GdcEventCode tGdcEventCode = (GdcEventCode)i32RequestSequenceNet(atAcyclicRequest.Length, atAcyclicRequest);
            switch (tGdcEventCode) {
                case GdcEventCode.GDC_OK:
                    foreach (AcyclicRequest tAcyclicRequest in atAcyclicRequest) {
                        LogHelper.log.Debug("GDC request object " + tAcyclicRequest.objectNo + "." + tAcyclicRequest.subNo + ", CTRL: 0x" + tAcyclicRequest.controlByte.ToString("X1"));
                    }
                    Int32 i32WaitCounter = 0;
                    while (tAcyclicResponseBuffer.Count != atAcyclicRequest.Length) {
                        await Task.Delay(100);
                        if (++i32WaitCounter >= 50 * atAcyclicRequest.Length) {
                            throw new Exception("Timeout (" + (i32WaitCounter * 100) + " ms) on GDC request");
                        }
                    }
                    lock (tAcyclicResponseBuffer) { return tAcyclicResponseBuffer.ToList(); }
                default:
                    throw new Exception(("GDC request failed: " + tGdcEventCode));
            }
        }

        /// <summary>
        /// Sends a caller-built request array unchanged; the result holds as many responses as
        /// there were requests, in arrival order.
        /// </summary>
        public static async Task<List<AcyclicResponse>> boGdcReadRequest(AcyclicRequest[] atAcyclicRequest) {
            lock (tAcyclicResponseBuffer) { tAcyclicResponseBuffer.Clear(); }

            GdcEventCode tGdcEventCode = (GdcEventCode)i32RequestSequenceNet(atAcyclicRequest.Length, atAcyclicRequest);
            switch (tGdcEventCode) {
                case GdcEventCode.GDC_OK:
                    foreach (AcyclicRequest tAcyclicRequest in atAcyclicRequest) {
                        LogHelper.log.Debug("GDC request object " + tAcyclicRequest.objectNo + "." + tAcyclicRequest.subNo + ", CTRL: 0x" + tAcyclicRequest.controlByte.ToString("X1"));
                    }
                    Int32 i32WaitCounter = 0;
                    while (tAcyclicResponseBuffer.Count != atAcyclicRequest.Length) {
                        await Task.Delay(100);
                        if (++i32WaitCounter >= 50 * atAcyclicRequest.Length) {
                            throw new Exception("Timeout (" + (i32WaitCounter * 100) + " ms) on GDC request");
                        }
                    }
                    lock (tAcyclicResponseBuffer) { return tAcyclicResponseBuffer.ToList(); }
                default:
                    throw new Exception(("GDC request failed: " + tGdcEventCode));
            }
        }

        /// <summary>
        /// Native callback for one acyclic response. It is ignored while DmLayer.dmMetaModel is not
        /// valid, so a request waiting for it runs into its timeout.
        /// </summary>
        public static void vReceiveResponse(IntPtr ptAcyclicResponse) {
            try {
                if (DmLayer.dmMetaModel.IsValid) {
                    AcyclicResponse tAcyclicResponse = (AcyclicResponse)Marshal.PtrToStructure(ptAcyclicResponse, typeof(AcyclicResponse));
                    // A FINAL_DONE control byte is logged at debug level and anything else as an
                    // error, but both kinds are buffered, so callers must check controlByte
                    // themselves.
                    if (tAcyclicResponse.controlByte == (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE) {
                        LogHelper.log.Debug("GDC response object " + tAcyclicResponse.objectNo + "." + tAcyclicResponse.subNo + ", CTRL: 0x" + tAcyclicResponse.controlByte.ToString("X1"));
                    } else {
                        LogHelper.log.Error("GDC response object " + tAcyclicResponse.objectNo + "." + tAcyclicResponse.subNo + ", CTRL: 0x" + tAcyclicResponse.controlByte.ToString("X1"));
                    }
                    lock (tAcyclicResponseBuffer) { tAcyclicResponseBuffer.Add(tAcyclicResponse); }
                }
            } catch (ErrorException e) {
                LogHelper.log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The flag is set before the list is cleared, so a telegram arriving in between is also
        /// cleared away.
        /// </summary>
        public static void vStartMonitoring() {
            boIsMonitoring = true;
            lock (tMonitoredTelegrams) { tMonitoredTelegrams.Clear(); }
        }

        /// <summary>
        /// Collected telegrams are kept after stopping and can still be fetched.
        /// </summary>
        public static void vStopMonitoring() {
            boIsMonitoring = false;
        }

        /// <summary>
        /// Returns a snapshot copy taken under the lock, so the caller can iterate it while vUpdate
        /// keeps adding.
        /// </summary>
        public static List<GdcTelegram> tGetMonitoredTelegrams() {
            lock (tMonitoredTelegrams) { return tMonitoredTelegrams.ToList(); }
        }
    }
}
