/*
 * Sends acyclic object requests to a server as raw telegrams over MQTT, using a request and
 * response topic pair keyed by a random client ID for each call. InitAdapter connects and attaches
 * client_MqttMsgPublishReceived. Request builds the telegram, subscribes to its response topic,
 * publishes a protobuf Request and waits up to 5 s on tCommandFinished. The handler stores the
 * parsed Response in gdcResponseBuffer and signals, and Request then unpacks the single returned
 * telegram into an AcyclicResponse. Only one request can be outstanding, since clientId and the
 * buffer are single fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Google.Protobuf;
using JALDETO.KDN.RawInterface;
using System.Threading;

namespace TwoWireTools
{
    public class GdcAdapterMqtt : GdcAdapter
    {
        private MqttClient mqttClient_;
        /// <summary>
        /// Request resets this before publishing, and the handler sets it after storing a response.
        /// </summary>
        private ManualResetEvent tCommandFinished = new ManualResetEvent(false);
        private Response gdcResponseBuffer;
        private int clientId;
        /// <summary>
        /// Never assigned in this class, so it keeps its default 0 (MQTT QoS "at most once").
        /// </summary>
        private byte QOS;


        /// <summary>
        /// Neither setting applies to this transport, so both setters do nothing.
        /// </summary>
        public override void SetThreadIndex(int i32GdcThreadIndex) { }
        public override void SetHexAddress(int _i32HexAddress) { }

        public override async Task<bool> InitAdapter()
        {
            mqttClient_ = new MqttClient(Gdc.config["MqttHost"]);
            // Random GUID client ID, no credentials, will flag set with "/will_topic", clean
            // session and 60 s keep-alive; the result is always true.
            mqttClient_.Connect(Guid.NewGuid().ToString(), null, null, false, this.QOS, true, "/will_topic", "will_message", true, 60);

            mqttClient_.MqttMsgPublishReceived += client_MqttMsgPublishReceived;

            return await Task.Run(() => { return true; });
        }
        public override async Task<bool> InitAdapter(string pathToDatabase)
        {
            return await InitAdapter();
        }

        public override void ReleaseAdapter()
        {
            // InitAdapter must have run first, because the client is used here without a null or
            // connection check.
            mqttClient_.MqttMsgPublishReceived -= client_MqttMsgPublishReceived;
            mqttClient_.Disconnect();
        }
        public override bool IsAdapterLoggedIn()
        {
            return (mqttClient_ != null) && mqttClient_.IsConnected;
        }

        /// <summary>
        /// Operations this transport does not offer throw with the calling method's name.
        /// </summary>
        public override bool StartMonitoring(bool boWriteToConsole, bool boWriteToGtsFile) { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }
        public override bool StopMonitoring() { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }
        public override List<GdcTelegram> GetMonitoredTelegrams() { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }

        public override async Task<AcyclicResponse> Request(AcyclicRequestType tAcyclicRequestType, int objectNo, int subNo, int controlByte, Byte[] atByte)
        {
            if (atByte == null)
                atByte = new Byte[0];

            // The first byte is fixed, so every call is sent and awaited the same way whatever
            // tAcyclicRequestType is; for example objectNo 0x1234, subNo 5 and no data give A2 04
            // 05 34 12 cc 00 00.
            byte[] rawTelegramBytearray = new byte[atByte.Length + 8];
            rawTelegramBytearray[0] = 0xa2;
            rawTelegramBytearray[1] = (byte)(4 + atByte.Length);
            rawTelegramBytearray[2] = (byte)subNo;
            rawTelegramBytearray[3] = (byte)(objectNo & 0xFF);          // low Byte 
            rawTelegramBytearray[4] = (byte)((objectNo >> 8) & 0xFF);   // high Byte 
            rawTelegramBytearray[5] = (byte)controlByte;
            Buffer.BlockCopy(atByte, 0, rawTelegramBytearray, 6, atByte.Length);

            Telegram telegram = new Telegram();
            // The telegram goes directly into Request, with zero timestamp and sequence number,
            // and the two trailing zero bytes are sent while ReplaceCrc is set.
            telegram.Timestamp = 0;
            telegram.RawData = ByteString.CopyFrom(rawTelegramBytearray);
            
            Request request = new Request();
            request.SequenceNumber = 0;
            request.RawTelegrams.Add(telegram);
            request.ReplaceCrc = true;


            // A fresh random ID keeps this call's response topic apart from the topics of earlier
            // calls.
            this.clientId = new Random().Next();
            tCommandFinished.Reset();

            // The subscription is made before publishing so the reply cannot be missed.
            mqttClient_.Subscribe(new String[] { "Server/RawInterface/Response/" + this.clientId }, new byte[] { QOS });
            mqttClient_.Publish("Client/RawInterface/Request/" + this.clientId, request.ToByteArray(), QOS, false);

            // If no signal comes within 5000 ms, the subscription is removed and a timeout is
            // thrown.
            bool signaled = await Task.Run(() => { return tCommandFinished.WaitOne(5000); });
            if (!signaled)
            {
                mqttClient_.Unsubscribe(new String[] { "Server/RawInterface/Response/" + this.clientId });
                throw new Exception("Timeout (5000 ms) on BGDC_SendAcyclicRequest (" + objectNo + "." + subNo + ")");
            }

            // Exactly one telegram of at least 6 bytes is required; an empty Response stored for
            // an unrelated topic fails here.
            if (gdcResponseBuffer.RawTelegrams.Count != 1)
                throw new Exception("MQTT AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");
            Telegram reply = gdcResponseBuffer.RawTelegrams[0];
            if (reply.RawData.Length < 6)
                throw new Exception("MQTT AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");

            AcyclicResponse responseInt = new AcyclicResponse();
            // Example: with length byte 8, control is read at index 6 and two data bytes are
            // copied from index 8; otherwise control is at 5 and data starts at 6.
            if (reply.RawData[5] == 0x0a)    // OK_TWO_OCTETS, address is extendet by 2 bytes
            {
                if (reply.RawData[1] < 6 || reply.RawData[1] + 2 > reply.RawData.Length)
                    throw new Exception("MQTT AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");
                responseInt.error = GdcEventCode.GDC_OK;
                responseInt.objectNo = BitConverter.ToUInt16(reply.RawData.ToByteArray(), 3);
                responseInt.subNo = reply.RawData[2];
                responseInt.controlByte = reply.RawData[6];
                responseInt.dataCount = reply.RawData[1] - 6;     // substract 4 bytes (3 bytes address + 1 byte controlbyte) and 2 bytes CS16
                responseInt.data = new Byte[responseInt.dataCount];
                Buffer.BlockCopy(reply.RawData.ToByteArray(), 8, responseInt.data, 0, responseInt.dataCount);
            }
            else
            {                             // OK
                if (reply.RawData[1] < 4 || reply.RawData[1] + 2 > reply.RawData.Length)
                    throw new Exception("MQTT AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");
                responseInt.error = GdcEventCode.GDC_OK;
                responseInt.objectNo = BitConverter.ToUInt16(reply.RawData.ToByteArray(), 3);
                responseInt.subNo = reply.RawData[2];
                responseInt.controlByte = reply.RawData[5];
                responseInt.dataCount = reply.RawData[1] - 4;
                responseInt.data = new Byte[responseInt.dataCount];
                Buffer.BlockCopy(reply.RawData.ToByteArray(), 6, responseInt.data, 0, responseInt.dataCount);
            }

            LogHelper.log.Debug("MQTT AcyclicRequest: " + responseInt.error + " (" + objectNo + "." + subNo + ")");

            return responseInt;
        }

        public override void RequestCustom(byte[] data) { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }

        private void client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            // Any topic containing "Response" other than this call's own is ignored; there is no
            // try block, so a payload that fails to parse leaves the handler without signalling,
            // and the waiting Request ends by timeout.
            if (e.Topic.Contains("Response"))
            {
                if (e.Topic != "Server/RawInterface/Response/" + this.clientId)
                    return;
                mqttClient_.Unsubscribe(new String[] { "Server/RawInterface/Response/" + this.clientId });
                gdcResponseBuffer = Response.Parser.ParseFrom(e.Message);
            }
            else
            {
                // Any other topic stores an empty Response and signals, so the waiting Request
                // then throws GDC_ERROR.
                this.gdcResponseBuffer = new Response();
            }

            if (tCommandFinished != null) { tCommandFinished.Set(); }
        }

        public override Task<bool> DownloadFirmware(string sDownloadTarget, string sFileName, bool overwrite = false) { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }
        public override Task<List<Dictionary<string, string>>> GetKdnIdentList() { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }

        public override void SetDeviceId(string deviceId) { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }
    }
}
