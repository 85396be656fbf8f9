/*
 * Stands in for a serial adapter by sending acyclic requests to a VirtualDevice loaded from a
 * .dll, so no hardware or port is involved. InitAdapter must run first: it builds the device,
 * calls its Init and sets the flag that IsAdapterLoggedIn reports. Request then copies its
 * arguments into a telegram, hands it to the device synchronously and maps the reply into an
 * AcyclicResponse. ReleaseAdapter drops the device, so Request needs a fresh InitAdapter after a
 * release. Every monitoring, firmware, ident and custom-request member throws, naming itself in
 * the message.
 */
using RJCP.IO.Ports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace TwoWireTools
{
    public class GdcAdapterBinary : GdcAdapter
    {
        /// <summary>
        /// Set only by InitAdapter and cleared by ReleaseAdapter; IsAdapterLoggedIn returns it as
        /// is.
        /// </summary>
        bool isInitialised = false;
        VirtualDevice virtualDevice;

        public override void SetThreadIndex(int i32GdcThreadIndex)
        {
        }

        public override void SetHexAddress(int _i32HexAddress)
        {
        }

        /// <summary>
        /// Uses a fixed path relative to the working directory.
        /// </summary>
        public override async Task<Boolean> InitAdapter()
        {
            return await InitAdapter("database\\CG20001200_ER1.0.6_.dll");
        }

        public override async Task<Boolean> InitAdapter(string pathToDatabase)
        {
            // Keeps the directory and base name and forces a .dll extension, so "database\\X.xml"
            // becomes "database\\X.dll" and a path already ending in .dll is unchanged.
            var dllPath = Path.Combine(Path.GetDirectoryName(pathToDatabase), Path.GetFileNameWithoutExtension(pathToDatabase))+".dll";
            virtualDevice = new VirtualDevice(dllPath);
            virtualDevice.Init();
            isInitialised = true;
            LogHelper.log.Debug("Virtual Device: Loaded "+dllPath);
            // Yields a completed true; a failure in the constructor or Init throws before the flag
            // is set.
            return await Task.Run(() => { return true; });
        }

        public override void ReleaseAdapter()
        {
            virtualDevice = null;
            isInitialised = false;
        }

        public override Boolean IsAdapterLoggedIn()
        {
            return isInitialised;
        }

        public override bool StartMonitoring(Boolean boWriteToConsole, Boolean boWriteToGtsFile)
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

        public override bool StopMonitoring()
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

        public override List<GdcTelegram> GetMonitoredTelegrams()
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

        /// <summary>
        /// tAcyclicRequestType is not used; the reply's error field is always GDC_OK.
        /// </summary>
        public override async Task<AcyclicResponse> Request(AcyclicRequestType tAcyclicRequestType, int objectNo, int subNo, int controlByte, Byte[] atByte)
        {
            // Keeps the method asynchronous even though the device call itself runs synchronously.
            await Task.Delay(1);

            VirtualDevice.BinaryGdcTelegram rxTel = new VirtualDevice.BinaryGdcTelegram();
            VirtualDevice.BinaryGdcTelegram txTel = new VirtualDevice.BinaryGdcTelegram();
            txTel.objId = objectNo;
            txTel.sub = subNo;
            txTel.ctrl = controlByte;
            // A null atByte leaves payload and payloadLength unset on the outgoing telegram.
            if (atByte != null)
            {
                txTel.payloadLength = atByte.Length;
                // The payload buffer is fixed at 128 bytes, so atByte longer than that makes
                // Buffer.BlockCopy throw.
                txTel.payload = new byte[128];
                Buffer.BlockCopy(atByte, 0, txTel.payload, 0, atByte.Length);
            }
            virtualDevice.GdcRequest(txTel, out rxTel);

            AcyclicResponse retResponse = new AcyclicResponse();
            retResponse.error = GdcEventCode.GDC_OK;
            retResponse.objectNo = rxTel.objId;
            retResponse.subNo = rxTel.sub;
            retResponse.controlByte = rxTel.ctrl;
            retResponse.dataCount = rxTel.payloadLength;
            retResponse.data = new byte[retResponse.dataCount];
            // Copies exactly payloadLength bytes from the reply, so the reply's payload must hold
            // at least that many.
            Buffer.BlockCopy(rxTel.payload, 0, retResponse.data, 0, retResponse.dataCount);

            LogHelper.log.Debug("Binary AcyclicRequest: "+ retResponse.error+" ("+objectNo+"."+subNo+")");
            return retResponse;
        }

        public override void RequestCustom(byte[] data)
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

        public override Task<Boolean> DownloadFirmware(string sDownloadTarget, string sFileName, Boolean overwrite = false)
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

        public override Task<List<Dictionary<String, String>>> GetKdnIdentList()
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

        public override void SetDeviceId(String deviceId)
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

    }
}
