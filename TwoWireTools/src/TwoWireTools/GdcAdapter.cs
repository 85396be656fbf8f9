/*
 * Abstract contract for the object that Gdc.Instance creates. It covers adapter setup and release,
 * login state, telegram monitoring, acyclic and raw requests, firmware download and device
 * identity. Gdc builds the chosen subclass with Activator, so that subclass needs a public
 * parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TwoWireTools
{
    public abstract class GdcAdapter
    {
        public abstract void SetThreadIndex(int i32GdcThreadIndex);
        public abstract void SetHexAddress(int _i32HexAddress);
        public abstract Task<bool> InitAdapter();
        public abstract Task<bool> InitAdapter(string pathToDatabase);
        public abstract void ReleaseAdapter();
        public abstract bool IsAdapterLoggedIn();
        public abstract bool StartMonitoring(bool boWriteToConsole, bool boWriteToGtsFile);
        public abstract bool StopMonitoring();
        public abstract List<GdcTelegram> GetMonitoredTelegrams();
        public abstract Task<AcyclicResponse> Request(AcyclicRequestType acyclicRequestType, int objectNo, int subNo, int controlByte, byte[] atByte);
        public abstract void RequestCustom(byte[] data);
        public abstract Task<bool> DownloadFirmware(string downloadTarget, string fileName, bool overwrite = false);
        public abstract Task<List<Dictionary<string, string>>> GetKdnIdentList();
        public abstract void SetDeviceId(string deviceId);
    }
}
