// Stands in for the MQTT gateway behind GdcAdapterMqtt and GdcAdapterKdnGdc, with the plain device of Device.cs
// behind it: answers Client/RawInterface/Request/<id> on Server/RawInterface/Response/<id> and
// REQRESP//<device>/20/Request/<id> on REQRESP//<device>/20/Response/<id>, and publishes the retained
// ConnectionStatus/<device> (Online) and Identification/<device> messages of its device.
using System;
using Google.Protobuf;
using JALDETO.KDN;
using JALDETO.Protocol;
using JALDETO.Protocol.GdcAdapter;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using RawInterface = JALDETO.KDN.RawInterface;

namespace DeviceStandIn
{
    class Gateway
    {
        readonly MqttClient client;
        readonly string deviceId;

        public Gateway(string host, string deviceId)
        {
            this.deviceId = deviceId;
            client = new MqttClient(host);
            client.MqttMsgPublishReceived += received;
            if (client.Connect("DeviceStandIn-" + deviceId, null, null, false, 0, false, null, null, true, 60) != 0)
            {
                throw new Exception("MQTT broker " + host + " refused the connection");
            }
            client.Subscribe(new[] { "Client/RawInterface/Request/+", "REQRESP//" + deviceId + "/20/Request/+" }, new byte[] { 0, 0 });
            var kdnId = new KdnID { DeviceID = deviceId };
            client.Publish("ConnectionStatus/" + deviceId, new ConnectionStatus { KdnID = kdnId, State = ConnectionState.Online }.ToByteArray(), 0, true);
            client.Publish("Identification/" + deviceId, new Identification { KdnID = kdnId, SourceName = "DeviceStandIn", SourceSerialNumber = deviceId, SourceVersion = "1.0" }.ToByteArray(), 0, true);
        }

        void received(object sender, MqttMsgPublishEventArgs e)
        {
            string clientId = e.Topic.Substring(e.Topic.LastIndexOf('/') + 1);
            if (e.Topic.StartsWith("Client/RawInterface/Request/"))
            {
                var request = RawInterface.Request.Parser.ParseFrom(e.Message);
                var response = new RawInterface.Response { SequenceNumber = request.SequenceNumber };
                foreach (var telegram in request.RawTelegrams)
                {
                    byte[] answer = Device.Answer(telegram.RawData.ToByteArray(), 0);
                    if (answer != null) response.RawTelegrams.Add(new RawInterface.Telegram { RawData = ByteString.CopyFrom(answer) });
                }
                client.Publish("Server/RawInterface/Response/" + clientId, response.ToByteArray(), 0, false);
            }
            else
            {
                var request = ReqRespData.Parser.ParseFrom(e.Message);
                var transferred = TransferredReqRespData.Parser.ParseFrom(request.Buffer);
                if (request.ProtocolID != ProtocolID.GdcAdapter || transferred.DataTypeCase != TransferredReqRespData.DataTypeOneofCase.SentToGdc) return;
                var receivedFromGdc = new ReceivedFromGdc();
                foreach (var telegram in transferred.SentToGdc.Telegrams)
                {
                    byte[] answer = Device.Answer(telegram.Buffer.ToByteArray(), 0);
                    if (answer != null) receivedFromGdc.Telegrams.Add(new Telegram { Buffer = ByteString.CopyFrom(answer) });
                }
                if (receivedFromGdc.Telegrams.Count == 0) return;   // a broadcast gets no answer
                var response = new ReqRespData
                {
                    KdnID = request.KdnID,
                    ProtocolID = ProtocolID.GdcAdapter,
                    SequenceNumber = request.SequenceNumber,
                    Buffer = new TransferredReqRespData { ReceivedFromGdc = receivedFromGdc }.ToByteString()
                };
                client.Publish("REQRESP//" + deviceId + "/20/Response/" + clientId, response.ToByteArray(), 0, false);
            }
        }
    }
}
