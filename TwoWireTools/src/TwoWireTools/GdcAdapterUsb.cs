/*
 * Drives a GDC adapter through the native BGDC_ functions. InitAdapter scans for adapters, loads
 * the driver, selects one adapter, then polls until it is ready and logged in. Every later call
 * addresses that adapter through gdcIndex. The native driver reports back through four callbacks,
 * which store results in shared fields (acyclicResponseBuffer, downloadSuccessful, progress,
 * monitoredTelegrams). Meanwhile the awaiting method blocks on the ManualResetEvent it passed to
 * the native call. The callback delegates are kept in fields so the garbage collector cannot
 * collect them while the driver still holds them.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TwoWireTools
{
    public class GdcAdapterUsb : GdcAdapter
    {
        /// <summary>
        /// Set by SetThreadIndex. When it is true, InitAdapter returns at once and skips all native
        /// setup, so the adapter at gdcIndex must already be usable.
        /// </summary>
        bool useExternalGdcIndex = false;
        int gdcIndex = 0;
        /// <summary>
        /// When true, InitAdapter selects the adapter through the HEX interface at hexAddress
        /// instead of the first adapter found in the USB scan.
        /// </summary>
        bool addressByHex = false;
        int hexAddress = 0;

        /// <summary>
        /// Passed by ref to BGDC_StartMonitoring, which can write a pointer into it.
        /// </summary>
        IntPtr ptrGtsFileName = IntPtr.Zero;
        List<GdcTelegram> monitoredTelegrams = new List<GdcTelegram>();

        /// <summary>
        /// Holds the last final response stored by myCallbackAcyclic. It is one field shared by
        /// every request, so Request returns whatever the callback wrote most recently.
        /// </summary>
        AcyclicResponse acyclicResponseBuffer = new AcyclicResponse();
        /// <summary>
        /// progress is the highest download percentage seen so far. progressCounter counts how many
        /// times it rose. Both are reset to 0 when a download finishes or fails.
        /// </summary>
        byte progress = 0;
        byte progressCounter = 0;
        /// <summary>
        /// Written by myCallbackSoftwareDownloadStatus and read by DownloadFirmware once the
        /// completion event fires.
        /// </summary>
        bool downloadSuccessful = false;

        CallbackGdcEvent callbackGdcEvent;
        CallbackSoftwareDownloadStatus callbackSoftwareDownloadStatus;
        CallbackAcyclic callbackAcyclic;
        CallbackMonitor callbackMonitor;

        bool writeMonitoredTelegramsToConsole = false;

        /// <summary>
        /// Builds each callback delegate once and keeps it in a field, so the same delegate
        /// instance stays alive and is passed to every native call.
        /// </summary>
        public GdcAdapterUsb()
        {            
            callbackGdcEvent = new CallbackGdcEvent(myCallbackGdcEvent);
            callbackSoftwareDownloadStatus = new CallbackSoftwareDownloadStatus(myCallbackSoftwareDownloadStatus);
            callbackAcyclic = new CallbackAcyclic(myCallbackAcyclic);
            callbackMonitor = new CallbackMonitor(myCallbackMonitor);            
        }

        /// <summary>
        /// To take effect this must be called before InitAdapter, because InitAdapter checks
        /// useExternalGdcIndex first.
        /// </summary>
        public override void SetThreadIndex(int i32GdcThreadIndex)
        {
            useExternalGdcIndex = true;
            gdcIndex = i32GdcThreadIndex;
        }

        /// <summary>
        /// Only the selection call in InitAdapter uses the address. gdcIndex is still the index
        /// used for every other call.
        /// </summary>
        public override void SetHexAddress(int _i32HexAddress)
        {
            addressByHex = true;
            hexAddress = _i32HexAddress;
        }

        /// <summary>
        /// Each native step throws an exception naming the function and its result code when it
        /// fails, so the steps run strictly in order. An adapter count of zero or less ends in "No
        /// GDC adapter found".
        /// </summary>
        public override async Task<bool> InitAdapter()
        {
            if (useExternalGdcIndex == true)
            {
                return true;
            }

            int i32WaitCounter = 0;

            NativeMethods.BGDC_EnableVerboseMode(true);
            NativeMethods.BGDC_SetOutputPath(".");

            int adapterCount = NativeMethods.BGDC_ScanUSB();
            if (adapterCount > 0)
            {
                // The array is sized to the scanned count so the native scan can fill one entry
                // per adapter.
                AdapterInfo[] adapterInfo = new AdapterInfo[adapterCount];
                GdcEventCode result = NativeMethods.BGDC_ScanAdapter(adapterCount, adapterInfo);
                if (result != GdcEventCode.GDC_OK)
                {
                    throw new Exception("BGDC_ScanAdapter: " + result);
                }
                LogHelper.log.Debug("BGDC_ScanAdapter: " + result);

                // Registers callbackGdcEvent, so driver errors are logged from here on. The
                // firmware path comes from the PathAdapterFirmware configuration key.
                result = NativeMethods.BGDC_DriverLoad(adapterCount, false, Gdc.config["PathAdapterFirmware"], callbackGdcEvent, IntPtr.Zero);
                if (result != GdcEventCode.GDC_OK)
                {
                    throw new Exception("BGDC_DriverLoad: " + result);
                }
                LogHelper.log.Debug("BGDC_DriverLoad: " + result);

                if (addressByHex == true)
                {
                    result = NativeMethods.BGDC_SelectAdapter(gdcIndex, AdapterInterface.HEX, hexAddress, false);
                }
                else
                {
                    // Without a hex address, only the first scanned adapter is used. Any other
                    // adapters found are ignored.
                    result = NativeMethods.BGDC_SelectAdapter(gdcIndex, adapterInfo[0].type, adapterInfo[0].usbNo, false);
                }
                if (result != GdcEventCode.GDC_OK)
                {
                    throw new Exception("BGDC_SelectAdapter: " + result);
                }
                LogHelper.log.Debug("BGDC_SelectAdapter: " + result);

                i32WaitCounter = 0;
                // The poll checks every 100 ms and gives up after 300 tries, about 30 seconds. The
                // login poll below uses the same limit.
                while (NativeMethods.BGDC_IsAdapterReadyForUse(gdcIndex) != 1)
                {
                    await Task.Delay(100);
                    i32WaitCounter++;
                    if (i32WaitCounter >= 300)
                    {
                        throw new Exception("BGDC_IsAdapterReadyForUse failed");
                    }
                }

                result = NativeMethods.BGDC_SetToken(gdcIndex, 0x02, 0x03);
                if (result != GdcEventCode.GDC_OK)
                {
                    throw new Exception("BGDC_SetToken: " + result);
                }
                LogHelper.log.Debug("BGDC_SetToken: " + result);

                i32WaitCounter = 0;
                // This poll starts only after BGDC_SetToken has succeeded.
                while (NativeMethods.BGDC_IsAdapterLoggedIn(gdcIndex) != 1)
                {
                    await Task.Delay(100);
                    i32WaitCounter++;
                    if (i32WaitCounter >= 300)
                    {
                        throw new Exception("BGDC_IsAdapterLoggedIn failed");
                    }
                }

                return true;
            }
            else
            {
                throw new Exception("No GDC adapter found");
            }
        }

        /// <summary>
        /// The database path is ignored, and the call behaves exactly like the parameterless
        /// InitAdapter.
        /// </summary>
        public override async Task<bool> InitAdapter(string pathToDatabase)
        {
            return await this.InitAdapter();
        }

        /// <summary>
        /// Unloads the whole driver without using gdcIndex.
        /// </summary>
        public override void ReleaseAdapter()
        {
            NativeMethods.BGDC_DriverUnload();
        }

        public override bool IsAdapterLoggedIn()
        {
            return (NativeMethods.BGDC_IsAdapterLoggedIn(gdcIndex) == 1);
        }

        /// <summary>
        /// The telegram list is cleared only after the native start succeeds. If starting fails,
        /// the exception leaves the previous telegrams in place.
        /// </summary>
        public override bool StartMonitoring(bool boWriteToConsole, bool boWriteToGtsFile)
        {
            writeMonitoredTelegramsToConsole = boWriteToConsole;
            GdcEventCode result = NativeMethods.BGDC_StartMonitoring(gdcIndex, ref ptrGtsFileName, boWriteToGtsFile, callbackMonitor, IntPtr.Zero);
            if (result != GdcEventCode.GDC_OK)
            {
                throw new Exception("BGDC_StartMonitoring: " + result);
            }
            this.monitoredTelegrams.Clear();
            return true;
        }

        public override bool StopMonitoring()
        {
            GdcEventCode result = NativeMethods.BGDC_StopMonitoring(gdcIndex);
            if (result != GdcEventCode.GDC_OK)
            {
                throw new Exception("boStopMonitoring: " + result);
            }
            return true;
        }

        public override List<GdcTelegram> GetMonitoredTelegrams()
        {
            // Returns a copy, so callers cannot change the list that the monitor callback appends
            // to.
            return this.monitoredTelegrams.ToList();
        }

        /// <summary>
        /// Sends one acyclic request and waits for its response. A broadcast waits briefly and
        /// returns an empty response. A standard request waits up to 5 s for myCallbackAcyclic to
        /// store a response and signal the event.
        /// </summary>
        public override async Task<AcyclicResponse> Request(AcyclicRequestType acyclicRequestType, int objectNo, int subNo, int controlByte, byte[] atByte)
        {
            AcyclicRequest acyclicRequest = new AcyclicRequest();
            acyclicRequest.type = acyclicRequestType;
            acyclicRequest.objectNo = objectNo;
            acyclicRequest.subNo = subNo;
            acyclicRequest.controlByte = controlByte;

            if (atByte != null)
            {
                acyclicRequest.dataCount = atByte.Length;
                // The data array must be exactly MAX_SIZE_OF_ACYCLIC_DATA bytes long to match the
                // struct's fixed-size marshaling. An atByte longer than that throws
                // IndexOutOfRangeException in the copy loop. When atByte is null, data stays null
                // and dataCount stays 0.
                acyclicRequest.data = new byte[(int)Limits.MAX_SIZE_OF_ACYCLIC_DATA];
                for (int i = 0; i < atByte.Length; i++)
                {
                    acyclicRequest.data[i] = atByte[i];
                }
            }

            // This event goes to the native call as the context value. myCallbackAcyclic receives
            // it back and sets it.
            ManualResetEvent commandFinished = new ManualResetEvent(false);
            GdcEventCode result = NativeMethods.BGDC_SendAcyclicRequest(gdcIndex, ref acyclicRequest, callbackAcyclic, commandFinished);
           
            if (result == GdcEventCode.GDC_OK )
            {
                LogHelper.log.Debug("BGDC_SendAcyclicRequest: " + result + " (" + acyclicRequest.objectNo + "." + acyclicRequest.subNo + ")");
                if (acyclicRequestType == AcyclicRequestType.BROADCAST)
                {
                    // The result of the wait is ignored: after at most 100 ms the method returns a
                    // default AcyclicResponse whether or not a reply came.
                    await Task.Run(() => commandFinished.WaitOne(100));
                    return new AcyclicResponse();
                }
                else
                {
                    // The wait runs on the thread pool, so the caller's thread is not blocked for
                    // the up to 5000 ms.
                    if (await Task.Run(() => commandFinished.WaitOne(5000)) == false)
                    {
                        throw new Exception("Timeout (5000 ms) on BGDC_SendAcyclicRequest (" + acyclicRequest.objectNo + "." + acyclicRequest.subNo + ")");
                    }

                    return this.acyclicResponseBuffer;
                }
            }
            else
            {
                throw new Exception("BGDC_SendAcyclicRequest: " + result + " (" + acyclicRequest.objectNo + "." + acyclicRequest.subNo + ")");
            }
        }

        /// <summary>
        /// Sends raw bytes as a custom telegram and does not wait. No completion event is passed,
        /// so nothing is signalled. dataCount is always the full buffer size, whatever the input
        /// length.
        /// </summary>
        public override void RequestCustom(byte[] data)
        {
            CustomAcyclicTelegram customAcyclicTelegram = new CustomAcyclicTelegram();
            customAcyclicTelegram.dataCount = (int)Limits.MAX_SIZE_OF_GDC_TELEGRAM;
            customAcyclicTelegram.data = new byte[(int)Limits.MAX_SIZE_OF_GDC_TELEGRAM];

            for (int i = 0; i < data.Length; i++)
            {
                customAcyclicTelegram.data[i] = data[i];
            }

            // The CRC covers only the data.Length input bytes. The first two bytes of the
            // BitConverter result are stored at offsets 134 and 135, in the machine's byte order,
            // which is low byte first on little-endian machines.
            byte[] aCrc = BitConverter.GetBytes(NativeMethods.VRFY_CRC_CCITT16(data.Length, data, CrcType.CRC_GDC));
            customAcyclicTelegram.data[134] = aCrc[0];
            customAcyclicTelegram.data[135] = aCrc[1];

            NativeMethods.TEST_SendCustomAcyclicTelegram(gdcIndex, ref customAcyclicTelegram, callbackAcyclic, IntPtr.Zero);
        }

        /// <summary>
        /// Clears downloadSuccessful first, so any early return or failed start reports false. If
        /// the start succeeds, it waits up to 900000 ms (15 minutes) for the status callback to
        /// signal the end.
        /// </summary>
        public override async Task<bool> DownloadFirmware(string downloadTarget, string fileName, bool overwrite = false)
        {
            downloadSuccessful = false;

            GdcEventCode result = NativeMethods.BGDC_SetDownloadConfigFile(Gdc.config["PathSoftwareDownload"]);
            LogHelper.log.Debug("BGDC_SetDownloadConfigFile: " + result);

            if (result != GdcEventCode.GDC_OK)
            {
                return false;
            }
            ManualResetEvent commandFinished = new ManualResetEvent(false);
            result = NativeMethods.BGDC_InitialiseDownload(gdcIndex, downloadTarget, fileName, overwrite, callbackSoftwareDownloadStatus, commandFinished);

            LogHelper.log.Debug("BGDC_InitialiseDownload: " + result);
            if (result == GdcEventCode.GDC_OK)
            {
                // A timeout throws. Otherwise the result is whatever the status callback last set
                // in downloadSuccessful.
                if (await Task.Run(() => commandFinished.WaitOne(900000)) == false)
                {
                    throw new Exception("Timeout on BGDC_InitialiseDownload");
                }
            }

            return downloadSuccessful;
        }

        /// <summary>
        /// The USB adapter does not provide this operation and always throws.
        /// </summary>
        public override Task<List<Dictionary<string,string>>> GetKdnIdentList()
        {
            throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name +" not supported");
        }

        public override void SetDeviceId(string deviceId)
        {
            throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported");
        }

        /// <summary>
        /// Logs only events of type GDC_ERROR. The catch keeps exceptions from reaching the native
        /// caller.
        /// </summary>
        void myCallbackGdcEvent(IntPtr pt2Object, ref GdcEvent gdcEvent)
        {
            try
            {
                if (gdcEvent.gdcEventType == GdcEventType.GDC_ERROR)
                {
                    LogHelper.log.Error("GdcEvent: " + gdcEvent.message);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Only a response whose delay is 0 is stored and releases the waiter. A response with a
        /// non-zero delay is dropped, so Request keeps waiting for a later one. The null check
        /// covers RequestCustom, which passes no event.
        /// </summary>
        void myCallbackAcyclic(ManualResetEvent tCommandFinished, int index, ref AcyclicResponse response)
        {
            try
            {
                {
                    if (response.delay == 0)
                    {
                        this.acyclicResponseBuffer = response;

                        if (tCommandFinished != null)
                        {
                            tCommandFinished.Set();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
            }
        }

        void myCallbackSoftwareDownloadStatus(ManualResetEvent tCommandFinished, int index, SoftwareDownloadStatusCode messageCode, string message)
        {
            try
            {
                switch (messageCode)
                {
                    case SoftwareDownloadStatusCode.DOWNLOAD_STEP_FINISHED:
                        LogHelper.log.Info(message);
                        break;

                    case SoftwareDownloadStatusCode.PENDING_TASK:
                        LogHelper.log.Info(message);
                        break;

                    case SoftwareDownloadStatusCode.PROGRESS_OF_PENDING_TASK:
                        // Convert.ToByte throws for text that is not a number or is above 255. The
                        // outer catch logs that and leaves the state unchanged.
                        var p = Convert.ToByte(message);
                        // Only rising values are logged and counted. For example, reports 10, 10,
                        // 20 give progress 20 and add 2 to progressCounter.
                        if (p > this.progress)
                        {
                            this.progress = p;
                            this.progressCounter += 1;
                            LogHelper.log.Info(message);
                        }
                        break;

                    case SoftwareDownloadStatusCode.DOWNLOAD_FINISHED:
                        this.progress = 0;

                        LogHelper.log.Info(message);
                        this.downloadSuccessful = true;
                        this.progressCounter = 0;
                        if (tCommandFinished != null)
                        {
                            tCommandFinished.Set();
                        }
                        break;

                    case SoftwareDownloadStatusCode.DOWNLOAD_FAILED:
                        this.progress = 0;

                        // workaround
                        if (this.progressCounter == 100)
                        {
                            LogHelper.log.Info("07/08 Software downloaded");
                            LogHelper.log.Info("08/08 Download finished");
                            LogHelper.log.Info("Software download was successful (with workaround)");
                            this.downloadSuccessful = true;
                        }
                        else
                        {
                            LogHelper.log.Error(message);
                            this.downloadSuccessful = false;
                        }

                        this.progressCounter = 0;
                        if (tCommandFinished != null)
                        {
                            tCommandFinished.Set();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Keeps only acyclic request, response and bulk-response telegrams and appends them to
        /// monitoredTelegrams. The loop uses the array's own length, not telegramArraySize.
        /// </summary>
        void myCallbackMonitor(IntPtr pt2Object, int index, int telegramArraySize, GdcTelegram[] telegramArray)
        {
            if (telegramArray != null)
            {
                foreach (GdcTelegram gdcTelegram in telegramArray)
                {
                    if ((gdcTelegram.type == GdcTelegramType.TELEGRAM_ACYCLIC_REQUEST) ||
                        (gdcTelegram.type == GdcTelegramType.TELEGRAM_ACYCLIC_RESPONSE) ||
                        (gdcTelegram.type == GdcTelegramType.ACYCLIC_RESPONSE_BULK))
                    {
                        this.monitoredTelegrams.Add(gdcTelegram);
                        if (this.writeMonitoredTelegramsToConsole == true)
                        {
                            LogHelper.log.Debug("GdcMonitor: " + gdcTelegram.type + " " + gdcTelegram.objectNo + "." + gdcTelegram.subNo);
                        }                        
                    }
                }
            }
        }
    }
}
