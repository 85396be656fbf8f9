/*
 * Drives each GdcAdapter variant end to end against processes started per test: the DeviceStandIn
 * program run under mono on one end of a socat pseudo terminal pair or on MQTT, a mosquitto broker
 * on a free loopback port, and an MQTT client in the test that plays the gateway. Most tests write
 * data to an object and read it back through Request, then release the adapter; others cover
 * telegram monitoring, firmware download, adapter selection, request timeouts and late replies,
 * the native library of the binary adapter, the virtual device calls and an unsupported function.
 * The constructor initialises the shared Gdc.config, and Dispose kills every started process and
 * deletes the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using JALDETO.KDN;
using JALDETO.Protocol;
using JALDETO.Protocol.GdcAdapter;
using uPLibrary.Networking.M2Mqtt;
using Xunit;
using RawInterface = JALDETO.KDN.RawInterface;

namespace TwoWireTools.Tests
{
    // The adapters share the one native driver and Gdc.Instance: tests that use them run one at a time.
    [Collection("Gdc")]
    public class GdcAdapterTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder for configs,
        /// images and pseudo terminal links.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Every process started through start is kept here so Dispose can end it even when a test
        /// fails.
        /// </summary>
        readonly List<Process> standIns = new List<Process>();

        public GdcAdapterTests()
        {
            Directory.CreateDirectory(dir);
            Assert.True(Gdc.config.Init());
        }

        public void Dispose()
        {
            foreach (var process in standIns)
            {
                try { process.Kill(); } catch (InvalidOperationException) { }   // gone already
                process.WaitForExit();
            }
            Directory.Delete(dir, true);
        }

        Process start(string fileName, string arguments)
        {
            // Standard output is redirected so startDeviceStandIn can read the ready line.
            var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            standIns.Add(process);
            return process;
        }

        void startDeviceStandIn(string arguments)
        {
            var process = start("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe") + " " + arguments);
            // Blocks until the program prints its ready line, so no request goes out before it
            // listens; any other first line fails the test.
            Assert.Equal("DeviceStandIn ready", process.StandardOutput.ReadLine());
        }

        // mosquitto on a free loopback port; MqttHost points at it
        void startBroker()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped at once so mosquitto
            // can bind the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(Path.Combine(dir, "mosquitto.conf"), "listener " + port + " 127.0.0.1\nallow_anonymous true\n");
            start("mosquitto", "-c " + Path.Combine(dir, "mosquitto.conf"));
            // The broker counts as up once a TCP connection to its port is accepted.
            waitFor(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } });
            Gdc.config["MqttHost"] = "127.0.0.1:" + port;
        }

        // The gateway's part played by the test on the broker: answer gets each request's number and client id.
        MqttClient gatewayPart(string requestTopic, Action<MqttClient, int, string> answer)
        {
            var client = new MqttClient(Gdc.config["MqttHost"]);
            client.Connect(Guid.NewGuid().ToString(), null, null, false, 0, false, null, null, true, 60);
            // n counts received requests in arrival order, and the id is the last topic segment,
            // which the answer uses to address the response topic; the short sleep lets the
            // subscription reach the broker before requests are sent.
            int n = 0;
            client.MqttMsgPublishReceived += (s, e) => answer(client, n++, e.Topic.Substring(e.Topic.LastIndexOf('/') + 1));
            client.Subscribe(new[] { requestTopic }, new byte[] { 0 });
            Thread.Sleep(100);
            return client;
        }

        // the device's FINAL_DONE answer to a read of objectNo, with one data byte
        static ByteString reply(int objectNo, byte value) => ByteString.CopyFrom(0xa2, 5, 0, (byte)objectNo, 0, 0x41, value, 0, 0);

        static void waitFor(Func<bool> ready)
        {
            // Polls up to 100 times with 50 ms sleeps, about five seconds, then checks once more
            // so a condition that never came true fails the test.
            for (int i = 0; i < 100 && !ready(); i++) Thread.Sleep(50);
            Assert.True(ready());
        }

        static async Task writeAndReadBack(GdcAdapter adapter, int objectNo, params byte[] data)
        {
            // The first request, with control byte 0xC1 and the data, writes; the second, with
            // 0xC0 and no data, reads. The reply must carry control byte 0x41 and the written
            // bytes within dataCount.
            await adapter.Request(AcyclicRequestType.STANDARD_REQUEST, objectNo, 0, 0xC1, data);
            var read = await adapter.Request(AcyclicRequestType.STANDARD_REQUEST, objectNo, 0, 0xC0, null);
            Assert.Equal(0x41, read.controlByte);
            Assert.Equal(data, read.data.Take(read.dataCount));
        }

        [Fact]
        public async Task UsbAdapterIsTheDefaultAndCarriesRequestsToTheDevice()
        {
            // With no other adapter configured, Gdc.Instance is the USB adapter.
            var usb = Gdc.Instance;
            Assert.IsType<GdcAdapterUsb>(usb);
            Assert.True(await usb.InitAdapter());
            Assert.True(usb.IsAdapterLoggedIn());
            usb.StartMonitoring(false, false);

            await writeAndReadBack(usb, 1234, 1, 2, 3);
            // A broadcast returns no answer data, so dataCount is 0.
            Assert.Equal(0, (await usb.Request(AcyclicRequestType.BROADCAST, 1234, 0, 0xC1, new byte[] { 9 })).dataCount);
            // The prebuilt telegram writes 7 to object 1235, which the next read returns.
            usb.RequestCustom(new byte[] { 0xa2, 5, 0, 0xd3, 0x04, 0xC1, 7 });
            var read = await usb.Request(AcyclicRequestType.STANDARD_REQUEST, 1235, 0, 0xC0, null);
            Assert.Equal(new byte[] { 7 }, read.data.Take(read.dataCount));

            usb.StopMonitoring();
            // Four exchanges give eight telegrams, each as a type 5 then a type 6 with the
            // exchange's object number.
            Assert.Equal(new[] { "5:1234", "6:1234", "5:1234", "6:1234", "5:1235", "6:1235", "5:1235", "6:1235" },
                usb.GetMonitoredTelegrams().Select(t => (int)t.type + ":" + t.objectNo));
            usb.ReleaseAdapter();
            Assert.False(usb.IsAdapterLoggedIn());
        }

        [Fact]
        public async Task UsbDownloadFirmwareGivesTheResultOfTheStatusCallback()
        {
            var usb = new GdcAdapterUsb();
            await usb.InitAdapter();
            string image = Path.Combine(dir, "device.hex");
            File.WriteAllBytes(image, new byte[10000]);
            // PathSoftwareDownload naming a missing file makes the download report false.
            Gdc.config["PathSoftwareDownload"] = Path.Combine(dir, "missing.ini");
            Assert.False(await usb.DownloadFirmware("device", image));

            // Pointing it at an existing file makes the same download succeed, while a missing
            // image fails again.
            Gdc.config["PathSoftwareDownload"] = image;
            Assert.True(await usb.DownloadFirmware("device", image));
            Assert.False(await usb.DownloadFirmware("device", Path.Combine(dir, "missing.hex")));
            usb.ReleaseAdapter();
        }

        [Fact]
        public async Task UsbAdapterIsSelectedByHexAddressOrUsesTheThreadIndexSetUpByItsHost()
        {
            var usb = new GdcAdapterUsb();
            // Hex address 1 selects an existing adapter, and thread index 0 selects one through
            // the setup of its host; address 5 is unknown, so InitAdapter throws with the driver's
            // error name.
            usb.SetHexAddress(1);
            Assert.True(await usb.InitAdapter());
            var thread = new GdcAdapterUsb();
            thread.SetThreadIndex(0);
            Assert.True(await thread.InitAdapter());
            await writeAndReadBack(thread, 10, 1);
            usb.SetHexAddress(5);
            var ex = await Assert.ThrowsAsync<Exception>(() => usb.InitAdapter());
            Assert.Equal("BGDC_SelectAdapter: GDC_ERROR_UNKNOWN_HEX_ADDRESS", ex.Message);
            usb.ReleaseAdapter();
        }

        [Fact]
        public async Task HartAdapterTunnelsRequestsThroughCommands136And137()
        {
            string modem = Path.Combine(dir, "modem"), device = Path.Combine(dir, "device");
            // socat links two pseudo terminals: the adapter opens modem, the device program opens
            // device, and waitFor holds until both links exist.
            start("socat", "pty,raw,echo=0,link=" + modem + " pty,raw,echo=0,link=" + device);
            waitFor(() => File.Exists(modem) && File.Exists(device));
            startDeviceStandIn("--hart " + device);

            Gdc.config["HartComPort"] = modem;
            var hart = new GdcAdapterHart();
            Assert.True(await hart.InitAdapter());
            await writeAndReadBack(hart, 300, 4, 5);
            hart.ReleaseAdapter();
            Assert.False(hart.IsAdapterLoggedIn());
            // a frame counts when its last byte is the XOR of the bytes from the delimiter on
            Assert.Equal(HartFrameParser.FrameStatus.OK, new HartFrameParser().PutData(new byte[] { 0xff, 0xff, 0x06, 0x00, 0x00, 0x02, 0x00, 0x00, 0x04 }));
            // Worked through: 0x06 XOR 0x00 XOR 0x00 XOR 0x02 XOR 0x00 XOR 0x00 is 0x04, the last
            // byte of the first frame; the second frame ends in 0x05 and so fails.
            Assert.Equal(HartFrameParser.FrameStatus.CrcError, new HartFrameParser().PutData(new byte[] { 0xff, 0xff, 0x06, 0x00, 0x00, 0x02, 0x00, 0x00, 0x05 }));
        }

        [Fact]
        public async Task MqttAdapterRequestsOverTheRawInterface()
        {
            startBroker();
            // The device program joins the broker that startBroker set as MqttHost, the same host
            // the adapter connects to.
            startDeviceStandIn("--mqtt " + Gdc.config["MqttHost"]);
            var mqtt = new GdcAdapterMqtt();
            Assert.True(await mqtt.InitAdapter());
            Assert.True(mqtt.IsAdapterLoggedIn());
            await writeAndReadBack(mqtt, 1000, 9, 8, 7, 6);
            mqtt.ReleaseAdapter();
            Assert.False(mqtt.IsAdapterLoggedIn());
        }

        [Fact]
        public async Task KdnGdcAdapterListsTheDevicesAndRequestsTheOneSet()
        {
            startBroker();
            // The extra argument is the device id the program announces, which GetKdnIdentList
            // returns as its only entry.
            startDeviceStandIn("--mqtt " + Gdc.config["MqttHost"] + " Device17");
            var kdn = new GdcAdapterKdnGdc();
            Assert.True(await kdn.InitAdapter());
            var ident = Assert.Single(await kdn.GetKdnIdentList());
            Assert.Equal("Device17", ident["DeviceID"]);
            kdn.SetDeviceId(ident["DeviceID"]);
            await writeAndReadBack(kdn, 77, 1);
            // A broadcast through this adapter returns no data array at all, not an empty one.
            Assert.Null((await kdn.Request(AcyclicRequestType.BROADCAST, 77, 0, 0xC1, new byte[] { 2 })).data);

            // A status message during a request, and the late reply of a request that timed out, answer no request.
            var ids = new List<string>();
            // Request 0 (object 78) first sees a status message for another device, then after 300
            // ms the reply 5. Request 1 (79) gets nothing. Request 2 (80) first sees the late
            // reply 6 addressed to request 1, then after 300 ms its own reply 7.
            var gateway = gatewayPart("REQRESP//Late/20/Request/+", (client, n, id) =>
            {
                ids.Add(id);
                if (n == 0) client.Publish("ConnectionStatus/Other", new ConnectionStatus { KdnID = new KdnID { DeviceID = "Other" }, State = ConnectionState.Online }.ToByteArray(), 0, false);
                if (n == 1) return;
                if (n == 2) client.Publish("REQRESP//Late/20/Response/" + ids[1], kdnReply(79, 6), 0, false);
                Thread.Sleep(300);
                client.Publish("REQRESP//Late/20/Response/" + id, kdnReply(n == 0 ? 78 : 80, (byte)(n == 0 ? 5 : 7)), 0, false);
            });
            kdn.SetDeviceId("Late");
            var read = await kdn.Request(AcyclicRequestType.STANDARD_REQUEST, 78, 0, 0xC0, null);
            Assert.Equal(new byte[] { 5 }, read.data.Take(read.dataCount));
            // Object 79 gets no answer, so this request throws once the adapter's timeout runs
            // out.
            await Assert.ThrowsAsync<Exception>(() => kdn.Request(AcyclicRequestType.STANDARD_REQUEST, 79, 0, 0xC0, null));
            read = await kdn.Request(AcyclicRequestType.STANDARD_REQUEST, 80, 0, 0xC0, null);
            Assert.Equal(new byte[] { 7 }, read.data.Take(read.dataCount));
            gateway.Disconnect();
            kdn.ReleaseAdapter();
        }

        static byte[] kdnReply(int objectNo, byte value)
        {
            // Wraps one reply telegram in the nested protobuf messages the adapter reads from the
            // response topic.
            var received = new ReceivedFromGdc { Telegrams = { new Telegram { Buffer = reply(objectNo, value) } } };
            return new ReqRespData { ProtocolID = ProtocolID.GdcAdapter, Buffer = new TransferredReqRespData { ReceivedFromGdc = received }.ToByteString() }.ToByteArray();
        }

        [Fact]
        public async Task ARequestNobodyAnswersEndsInTheTimeout()
        {
            startBroker();
            // no answer to the first request; its late reply comes while the second one waits, then the second's own
            var ids = new List<string>();
            var gateway = gatewayPart("Client/RawInterface/Request/+", (client, n, id) =>
            {
                ids.Add(id);
                // The first request is never answered; the second gets the first's reply for
                // object 5 at once and its own for object 6 after 300 ms.
                if (n == 0) return;
                client.Publish("Server/RawInterface/Response/" + ids[0], new RawInterface.Response { RawTelegrams = { new RawInterface.Telegram { RawData = reply(5, 6) } } }.ToByteArray(), 0, false);
                Thread.Sleep(300);
                client.Publish("Server/RawInterface/Response/" + id, new RawInterface.Response { RawTelegrams = { new RawInterface.Telegram { RawData = reply(6, 7) } } }.ToByteArray(), 0, false);
            });
            var mqtt = new GdcAdapterMqtt();
            await mqtt.InitAdapter();
            var ex = await Assert.ThrowsAsync<Exception>(() => mqtt.Request(AcyclicRequestType.STANDARD_REQUEST, 5, 1, 0xC0, null));
            // The message gives the 5000 ms timeout and the request's object and sub number, 5.1.
            Assert.Equal("Timeout (5000 ms) on BGDC_SendAcyclicRequest (5.1)", ex.Message);
            var read = await mqtt.Request(AcyclicRequestType.STANDARD_REQUEST, 6, 0, 0xC0, null);
            // The late reply 6 for object 5 arrives first and must not be taken as this request's
            // answer; only 7 comes back.
            Assert.Equal(new byte[] { 7 }, read.data.Take(read.dataCount));
            gateway.Disconnect();
            mqtt.ReleaseAdapter();
        }

        [Fact]
        public async Task BinaryAdapterLoadsTheLibraryNamedAfterTheDatabase()
        {
            var binary = new GdcAdapterBinary();
            // The library name comes from the database path with .db replaced by .dll, as the
            // error for Missing.db below shows.
            Assert.True(await binary.InitAdapter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "CG20001200_ER1.0.6_.db")));
            await writeAndReadBack(binary, 42, 6, 7, 8);
            binary.ReleaseAdapter();
            // a missing library: the clear error, and the finalizer of the device without a handle frees nothing
            var ex = await Assert.ThrowsAsync<Exception>(() => binary.InitAdapter(Path.Combine(dir, "Missing.db")));
            Assert.Equal("Cannot access " + Path.Combine(dir, "Missing.dll"), ex.Message);
            // Collecting and waiting for pending finalizers makes the finalizers of objects left
            // by the failed init run before the test ends.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void VirtualDeviceCallsReturnWhatWasSet()
        {
            var device = new VirtualDevice(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "CG20001200_ER1.0.6_.dll"));
            device.Init();
            device.SetRequesterId(7);
            Assert.Equal(7, device.GetRequesterId());
            // Two values set for variable 2 become its range, -1 to 5, whatever their order;
            // variable 3 was never set and reports none.
            device.SetDvEnum(2, 5f);
            device.SetDvEnum(2, -1f);
            Assert.True(device.GetDvMinMax(2, out float min, out float max));
            Assert.Equal(new[] { -1f, 5f }, new[] { min, max });
            Assert.False(device.GetDvMinMax(3, out min, out max));
            // Cyclic selections fill the six HMI slots in call order, 4 then 1, and the unused
            // slots stay -1.
            device.SetDvCyclic(4, 1f);
            device.SetDvCyclic(1, 2f);
            device.GetHmiDvSelection(out int a, out int b, out int c, out int d, out int e, out int f);
            Assert.Equal(new[] { 4, 1, -1, -1, -1, -1 }, new[] { a, b, c, d, e, f });
            device.PressKey(3);
            device.Tick();
            // The 4096-byte buffer is larger than the 1024 bytes the device reports writing; after
            // the key press and one tick, its first byte is the pressed key.
            var frameBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(4096);
            device.GetDisplayFramebuffer(frameBuffer, out int size);
            Assert.Equal(1024, size);
            Assert.Equal(3, System.Runtime.InteropServices.Marshal.ReadByte(frameBuffer));
            Assert.Equal(1, System.Runtime.InteropServices.Marshal.ReadInt32(frameBuffer, 4));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(frameBuffer);
        }

        [Fact]
        public void AnAdapterSaysWhatItDoesNotSupport()
        {
            // GdcAdapterBinary has no monitoring, and the call throws an Exception naming the
            // function.
            var ex = Assert.Throws<Exception>(() => new GdcAdapterBinary().StartMonitoring(true, false));
            Assert.Equal("Function StartMonitoring not supported", ex.Message);
        }
    }
}
