using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TwoWireTools;

// For the KdnGdc adapter: lists the devices the gateway knows, addresses the first one, writes a value
// to its object 4660 and reads it back.
public class Script
{
    //<OptionalCode>

    public async Task<bool> Start(CancellationToken token)
    {
        if (!await Gdc.InitAdapter())
        {
            return false;
        }

        List<Dictionary<string, string>> devices = await Gdc.GetKdnIdentList();
        foreach (var device in devices)
        {
            LogHelper.log.Info("Device " + string.Join(", ", device.Select(x => x.Key + "=" + x.Value)));
        }
        Gdc.SetDeviceId(devices.First()["DeviceID"]);

        byte[] value = { 0x12, 0x34, 0x56 };
        await Gdc.Request(AcyclicRequestType.STANDARD_REQUEST, 4660, 0, 0xC1, value);
        AcyclicResponse response = await Gdc.Request(AcyclicRequestType.STANDARD_REQUEST, 4660, 0, 0xC0, null);
        byte[] read = response.data.Take(response.dataCount).ToArray();
        LogHelper.log.Info("Object 4660 reads " + BitConverter.ToString(read) + " (control byte 0x" + response.controlByte.ToString("X2") + ")");

        return response.controlByte == 0x41 && read.SequenceEqual(value);
    }
}
