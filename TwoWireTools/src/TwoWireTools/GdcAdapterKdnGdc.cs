/*
 * Sends acyclic object requests to one device through an MQTT broker and waits for the matching
 * reply. Each request is a raw telegram wrapped in nested protobuf messages that carry the device
 * ID. InitAdapter connects and attaches client_MqttMsgPublishReceived, which handles all incoming
 * messages. Request publishes on a response topic made unique by a random client ID, blocks up to
 * 5 s on tCommandFinished, and then reads gdcResponseBuffer, which the handler stores before
 * signalling. GetKdnIdentList subscribes to status and identification topics and lets the same
 * handler fill two shared collections under a lock. SetDeviceId should be called before Request,
 * otherwise the topics name "unknown".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using JALDETO.KDN;
using JALDETO.Protocol;
using JALDETO.Protocol.GdcAdapter;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Google.Protobuf;
using System.Threading;

namespace TwoWireTools
{
    public class GdcAdapterKdnGdc : GdcAdapter
    {
        private MqttClient mqttClient_;
        /// <summary>
        /// Request resets this before publishing, so a signal left over from an earlier call is not
        /// taken as the new reply.
        /// </summary>
        private ManualResetEvent tCommandFinished = new ManualResetEvent(false);
        private string deviceId = "unknown";

        /// <summary>
        /// Also used as the lock for kdnConnStateDict, because the receive handler writes both
        /// collections while GetKdnIdentList clears and copies them.
        /// </summary>
        private List<Dictionary<string, string>> kdnIdentList = new List<Dictionary<string, string>>();
        /// <summary>
        /// Holds the last reported connection state per device ID; identification messages are
        /// accepted only for devices missing here or marked Online.
        /// </summary>
        private Dictionary<string, ConnectionState> kdnConnStateDict = new Dictionary<string, ConnectionState>();

        /// <summary>
        /// The handler writes this and Request reads it after the signal; because it and clientId
        /// are single fields, only one standard request can be outstanding at a time.
        /// </summary>
        private TransferredReqRespData gdcResponseBuffer;
        private int clientId;
        /// <summary>
        /// Never assigned in this class, so it keeps its default 0 (MQTT QoS "at most once") for
        /// the will, subscriptions and publishes.
        /// </summary>
        private byte QOS;

        /// <summary>
        /// Thread index and hex address have no use over the broker, so both setters do nothing.
        /// </summary>
        public override void SetThreadIndex(int i32GdcThreadIndex) { }
        public override void SetHexAddress(int _i32HexAddress) { }

        public override async Task<bool> InitAdapter()
        {
            mqttClient_ = new MqttClient(Gdc.config["MqttHost"]);
            // Arguments in order: random GUID client ID, no user or password, will not retained,
            // will QoS, will flag set with "/will_topic", clean session, 60 s keep-alive; the
            // handler is attached only after Connect returns.
            mqttClient_.Connect(Guid.NewGuid().ToString(), null, null, false, this.QOS, true, "/will_topic", "will_message", true, 60);

            mqttClient_.MqttMsgPublishReceived += client_MqttMsgPublishReceived;

            // The result is always true, whatever return code Connect gave.
            return await Task.Run(() => { return true; });
        }
        public override async Task<bool> InitAdapter(string pathToDatabase)
        {
            return await InitAdapter();
        }

        public override void ReleaseAdapter()
        {
            // The handler is detached only while connected; the identification list is cleared
            // either way, but the connection-state dictionary is not.
            if(mqttClient_ != null && mqttClient_.IsConnected)
            {
                mqttClient_.MqttMsgPublishReceived -= client_MqttMsgPublishReceived;
                mqttClient_.Disconnect();
            }
            kdnIdentList.Clear();
        }
        public override bool IsAdapterLoggedIn()
        {
            return (mqttClient_ != null) && mqttClient_.IsConnected;
        }

        /// <summary>
        /// Monitoring, custom requests and firmware download are not available here and throw with
        /// the calling method's name.
        /// </summary>
        public override bool StartMonitoring(bool boWriteToConsole, bool boWriteToGtsFile) { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }
        public override bool StopMonitoring() { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }
        public override List<GdcTelegram> GetMonitoredTelegrams() { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }

        public override async Task<AcyclicResponse> Request(AcyclicRequestType tAcyclicRequestType, int objectNo, int subNo, int controlByte, Byte[] atByte)
        {

            // A null payload is treated as empty, which gives a length byte of 4.
            if (atByte == null)
                atByte = new Byte[0];

            // Layout is type, length, subNo, objectNo low, objectNo high, controlByte, data, then
            // two zero bytes while ReplaceChecksum is set; for example objectNo 0x1234, subNo 5
            // and two data bytes give A2 06 05 34 12 cc d0 d1 00 00.
            byte[] rawTelegramBytearray = new byte[atByte.Length + 8];
            if (tAcyclicRequestType == AcyclicRequestType.STANDARD_REQUEST)
                rawTelegramBytearray[0] = 0xa2;
            else
                rawTelegramBytearray[0] = 0xe2;
            rawTelegramBytearray[1] = (byte)(4 + atByte.Length);
            rawTelegramBytearray[2] = (byte)subNo;
            rawTelegramBytearray[3] = (byte)(objectNo & 0xFF);          // low Byte 
            rawTelegramBytearray[4] = (byte)((objectNo >> 8) & 0xFF);   // high Byte 
            rawTelegramBytearray[5] = (byte)controlByte;
            Buffer.BlockCopy(atByte, 0, rawTelegramBytearray, 6, atByte.Length);

            Telegram telegram = new Telegram();
            telegram.Buffer = ByteString.CopyFrom(rawTelegramBytearray);
            
            SentToGdc sentToGdc = new SentToGdc();
            sentToGdc.Telegrams.Add(telegram);
            sentToGdc.ReplaceChecksum = true;
            TransferredReqRespData request = new TransferredReqRespData();
            request.SentToGdc = sentToGdc;

            // The telegram goes inside SentToGdc inside TransferredReqRespData, and that is
            // serialized into the buffer of a ReqRespData that names the target device.
            KdnID kdnDevID = new KdnID();
            kdnDevID.DeviceID = deviceId;
            ReqRespData reqRespData = new ReqRespData();
            reqRespData.KdnID = kdnDevID;
            reqRespData.ProtocolID = ProtocolID.GdcAdapter;
            reqRespData.SequenceNumber = 0;
            reqRespData.Buffer = request.ToByteString();

            // A new random ID per call gives a separate response topic, and the handler compares
            // against this field, so a late reply to an earlier call is dropped.
            this.clientId = new Random().Next();
            tCommandFinished.Reset();

            if (tAcyclicRequestType == AcyclicRequestType.STANDARD_REQUEST)
            {
                // The subscription is made before publishing so the reply cannot arrive before it
                // exists.
                mqttClient_.Subscribe(new String[] { "REQRESP//" + deviceId + @"/20/Response/" + this.clientId }, new byte[] { QOS });
                mqttClient_.Publish(@"REQRESP//" + deviceId + @"/20/Request/" + this.clientId, reqRespData.ToByteArray(), QOS, false);
            }
            else
            {
                // Other request types publish without subscribing or waiting and return a default
                // AcyclicResponse at once.
                mqttClient_.Publish(@"REQRESP//" + deviceId + @"/20/Request/" + this.clientId, reqRespData.ToByteArray(), QOS, false);
                LogHelper.log.Debug("KDN Broadcast");

                return new AcyclicResponse();
            }

            // WaitOne runs on the thread pool so the caller is not blocked; after 5000 ms without
            // a signal the response subscription is removed and a timeout is thrown.
            bool signaled = await Task.Run(() => { return tCommandFinished.WaitOne(5000); });
            if (!signaled)
            {
                mqttClient_.Unsubscribe(new String[] { "REQRESP//" + deviceId + @"/20/Response/" + this.clientId });
                throw new Exception("Timeout (5000 ms) on BGDC_SendAcyclicRequest (" + objectNo + "." + subNo + ")");
            }

            // A reply that is not ReceivedFromGdc with exactly one telegram of at least 6 bytes is
            // reported as GDC_ERROR; this includes the empty message the handler stores for
            // unrelated topics.
            if (gdcResponseBuffer.DataTypeCase != TransferredReqRespData.DataTypeOneofCase.ReceivedFromGdc)
                throw new Exception("KDN AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");
            if (gdcResponseBuffer.ReceivedFromGdc.Telegrams.Count != 1)
                throw new Exception("KDN AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");
            Telegram reply = gdcResponseBuffer.ReceivedFromGdc.Telegrams[0];
            if (reply.Buffer.Length < 6)
                throw new Exception("KDN AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");

            AcyclicResponse responseInt = new AcyclicResponse();
            // Example: with length byte 8, dataCount is 2, copied from index 8, and the buffer
            // must hold at least 10 bytes.
            if (reply.Buffer[5] == 0x0a)    // OK_TWO_OCTETS, address is extendet by 2 bytes
            {
                if (reply.Buffer[1] < 6 || reply.Buffer[1] + 2 > reply.Buffer.Length)
                    throw new Exception("KDN AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");
                responseInt.error = GdcEventCode.GDC_OK;
                // BitConverter reads bytes 3 and 4 in the host's byte order, which matches the
                // low/high order used in the request on little-endian machines.
                responseInt.objectNo = BitConverter.ToUInt16(reply.Buffer.ToByteArray(), 3);
                responseInt.subNo = reply.Buffer[2];
                responseInt.controlByte = reply.Buffer[6];
                responseInt.dataCount = reply.Buffer[1] - 6;     // substract 4 bytes (3 bytes address + 1 byte controlbyte) and 2 bytes CS16
                responseInt.data = new Byte[responseInt.dataCount];
                Buffer.BlockCopy(reply.Buffer.ToByteArray(), 8, responseInt.data, 0, responseInt.dataCount);
            }
            else
            {                             // OK
                // Example: with length byte 6, two data bytes are copied from index 6, and the
                // buffer must hold at least 8 bytes.
                if (reply.Buffer[1] < 4 || reply.Buffer[1] + 2 > reply.Buffer.Length)
                    throw new Exception("KDN AcyclicRequest: GDC_ERROR (" + objectNo + "." + subNo + ")");
                responseInt.error = GdcEventCode.GDC_OK;
                responseInt.objectNo = BitConverter.ToUInt16(reply.Buffer.ToByteArray(), 3);
                responseInt.subNo = reply.Buffer[2];
                responseInt.controlByte = reply.Buffer[5];
                responseInt.dataCount = reply.Buffer[1] - 4;
                responseInt.data = new Byte[responseInt.dataCount];
                Buffer.BlockCopy(reply.Buffer.ToByteArray(), 6, responseInt.data, 0, responseInt.dataCount);
            }

            LogHelper.log.Debug("KDN AcyclicRequest: " + responseInt.error + " (" + objectNo + "." + subNo + ")");

            return responseInt;
        }

        public override void RequestCustom(byte[] data) { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }

        public override Task<bool> DownloadFirmware(string sDownloadTarget, string sFileName, bool overwrite = false) { throw new Exception("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " not supported"); }

        /// <summary>
        /// Clears both collections and subscribes to status first, so device states are recorded
        /// before identifications are filtered against them; each topic gets 1 s to collect
        /// messages, and the result is a copy of what arrived in that window.
        /// </summary>
        public override async Task<List<Dictionary<string, string>>> GetKdnIdentList()
        {
            lock (kdnIdentList)
            {
                kdnConnStateDict.Clear();
                kdnIdentList.Clear();
            }

            mqttClient_.Unsubscribe(new String[] { "ConnectionStatus/#" });
            mqttClient_.Subscribe(new String[] { "ConnectionStatus/#" }, new byte[] { QOS });
            await Task.Delay(1000);

            mqttClient_.Unsubscribe(new String[] { "Identification/#" });
            mqttClient_.Subscribe(new String[] { "Identification/#" }, new byte[] { QOS });
            await Task.Delay(1000);

            lock (kdnIdentList)
            {
                return new List<Dictionary<string, string>>(kdnIdentList);
            }
        }

        /// <summary>
        /// Used in every request and response topic and in the KdnID of each request.
        /// </summary>
        public override void SetDeviceId(string deviceId) { this.deviceId = deviceId; }


        /// <summary>
        /// The status and identification branches return without signalling; only a matching reply
        /// or an unrelated topic reaches Set.
        /// </summary>
        private void client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            try
            {
                if (e.Topic.StartsWith("ConnectionStatus"))
                {
                    ConnectionStatus connStatus = JALDETO.KDN.ConnectionStatus.Parser.ParseFrom(e.Message);
                    // A later status for the same device overwrites the earlier one.
                    lock (kdnIdentList) { this.kdnConnStateDict[connStatus.KdnID.DeviceID] = connStatus.State; }
                    return;
                }
                else if (e.Topic.StartsWith("Identification"))
                {
                    Identification identification = JALDETO.KDN.Identification.Parser.ParseFrom(e.Message);
                    Dictionary<string, string> kdnIdentDict = new Dictionary<String, String>();   // internal kdnIdentDict

                    lock (kdnIdentList)
                    {
                        // A device with no recorded state is accepted, and each repeated
                        // identification message adds another entry.
                        if(!this.kdnConnStateDict.ContainsKey(identification.KdnID.DeviceID) || (this.kdnConnStateDict.ContainsKey(identification.KdnID.DeviceID) && this.kdnConnStateDict[identification.KdnID.DeviceID] == ConnectionState.Online))
                        {
                            kdnIdentDict.Add("SourceName", identification.SourceName);
                            kdnIdentDict.Add("SourceSerialNumber", identification.SourceSerialNumber);
                            kdnIdentDict.Add("SourceVersion", identification.SourceVersion);
                            kdnIdentDict.Add("DeviceID", identification.KdnID.DeviceID);
                            kdnIdentList.Add(kdnIdentDict);
                        }
                    }
                    return;
                }
                else if (e.Topic.StartsWith("REQRESP/"))    // + deviceId + "/20/Response/" + clientId
                {
                    // Replies for other devices or client IDs are ignored, and the pending wait
                    // continues.
                    if (e.Topic != "REQRESP//" + deviceId + @"/20/Response/" + this.clientId) { return; }
                    ReqRespData response = JALDETO.KDN.ReqRespData.Parser.ParseFrom(e.Message);
                    // A reply with a positive ExpectedTimeout does not complete the request; the
                    // wait goes on until a final reply or the 5 s limit.
                    if (response.ExpectedTimeout > 0) { return; }

                    mqttClient_.Unsubscribe(new String[] { "REQRESP//" + deviceId + @"/20/Response/" + this.clientId });
                    gdcResponseBuffer = TransferredReqRespData.Parser.ParseFrom(response.Buffer);
                }
                else
                {
                    // Any other topic stores an empty message and signals, so a waiting Request
                    // then throws GDC_ERROR.
                    this.gdcResponseBuffer = new TransferredReqRespData();
                }

                if (tCommandFinished != null) { tCommandFinished.Set(); }
            }
            catch (Exception ex) { LogHelper.log.Error(ex.Message, ex); }
        }
    }
}
