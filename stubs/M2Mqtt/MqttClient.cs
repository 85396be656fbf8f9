// Stands in for the M2Mqtt library (uPLibrary.Networking.M2Mqtt): a small MQTT 3.1.1 client over TCP with the
// members the GDC adapters use. Everything is sent with QoS 0. Received messages are raised on an event thread
// of their own, not the socket reader, so a handler may call Subscribe/Unsubscribe/Publish.
// The broker host may carry a port ("localhost:1884"); without one it is 1883.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(string topic, byte[] message)
        {
            Topic = topic;
            Message = message;
        }

        public string Topic { get; private set; }
        public byte[] Message { get; private set; }
    }
}

namespace uPLibrary.Networking.M2Mqtt
{
    public class MqttClient
    {
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);
        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        readonly string host;
        readonly int port = 1883;
        TcpClient tcpClient;
        NetworkStream stream;
        Timer keepAlive;
        int packetId;
        readonly object writeLock = new object();

        public MqttClient(string brokerHostName)
        {
            int colon = brokerHostName.LastIndexOf(':');
            host = colon > 0 ? brokerHostName.Substring(0, colon) : brokerHostName;
            if (colon > 0) port = int.Parse(brokerHostName.Substring(colon + 1));
        }

        public bool IsConnected { get; private set; }

        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel, bool willFlag,
                            string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            tcpClient = new TcpClient(host, port);
            stream = tcpClient.GetStream();
            var packet = new List<byte>();
            addString(packet, "MQTT");
            packet.Add(4);
            // willQosLevel is never written into the connect flags, so a will always goes out at
            // QoS 0, whereas M2Mqtt puts the given level into the flags.
            packet.Add((byte)((username != null ? 0x80 : 0) | (password != null ? 0x40 : 0) | (willFlag && willRetain ? 0x20 : 0) |
                              (willFlag ? 0x04 : 0) | (cleanSession ? 0x02 : 0)));
            packet.Add((byte)(keepAlivePeriod >> 8));
            packet.Add((byte)keepAlivePeriod);
            addString(packet, clientId);
            if (willFlag)
            {
                addString(packet, willTopic);
                addString(packet, willMessage);
            }
            if (username != null) addString(packet, username);
            if (password != null) addString(packet, password);
            send(0x10, packet);

            byte[] connAck = readPacket(out byte type);
            if (type >> 4 != 2 || connAck.Length < 2) throw new IOException("MQTT: no CONNACK from " + host);
            if (connAck[1] != 0) return connAck[1];

            IsConnected = true;
            var received = new BlockingCollection<MqttMsgPublishEventArgs>();
            new Thread(() => receive(received)) { IsBackground = true, Name = "MQTT reader" }.Start();
            new Thread(() => { foreach (var e in received.GetConsumingEnumerable()) MqttMsgPublishReceived?.Invoke(this, e); })
                { IsBackground = true, Name = "MQTT events" }.Start();
            if (keepAlivePeriod > 0) keepAlive = new Timer(_ => { try { send(0xC0, new List<byte>()); } catch (Exception) { } }, null, keepAlivePeriod * 500, keepAlivePeriod * 500);
            return 0;
        }

        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            var packet = new List<byte>();
            ushort id = nextId(packet);
            foreach (string topic in topics)
            {
                addString(packet, topic);
                // Each topic is requested at QoS 0 whatever qosLevels holds, while M2Mqtt requests
                // the levels passed in.
                packet.Add(0);
            }
            send(0x82, packet);
            return id;
        }

        public ushort Unsubscribe(string[] topics)
        {
            var packet = new List<byte>();
            ushort id = nextId(packet);
            foreach (string topic in topics) addString(packet, topic);
            send(0xA2, packet);
            return id;
        }

        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            var packet = new List<byte>();
            addString(packet, topic);
            packet.AddRange(message);
            // qosLevel is ignored: the message always goes out at QoS 0 with no packet id, while
            // M2Mqtt publishes at the level asked for and handles its acknowledgement.
            send((byte)(0x30 | (retain ? 1 : 0)), packet);
            return 0;
        }

        public void Disconnect()
        {
            send(0xE0, new List<byte>());
            close();
        }

        void close()
        {
            IsConnected = false;
            keepAlive?.Dispose();
            tcpClient.Close();
        }

        ushort nextId(List<byte> packet)
        {
            ushort id = (ushort)(Interlocked.Increment(ref packetId) % 65535 + 1);
            packet.Add((byte)(id >> 8));
            packet.Add((byte)id);
            return id;
        }

        static void addString(List<byte> packet, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            packet.Add((byte)(bytes.Length >> 8));
            packet.Add((byte)bytes.Length);
            packet.AddRange(bytes);
        }

        void send(byte header, List<byte> body)
        {
            var packet = new List<byte> { header };
            int length = body.Count;
            do
            {
                packet.Add((byte)((length & 0x7f) | (length > 0x7f ? 0x80 : 0)));
                length >>= 7;
            } while (length > 0);
            packet.AddRange(body);
            lock (writeLock)
            {
                stream.Write(packet.ToArray(), 0, packet.Count);
            }
        }

        byte[] readPacket(out byte type)
        {
            type = readByte();
            int length = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = readByte();
                length |= (b & 0x7f) << shift;
                if ((b & 0x80) == 0) break;
            }
            byte[] body = new byte[length];
            for (int done = 0; done < length;)
            {
                int n = stream.Read(body, done, length - done);
                if (n <= 0) throw new IOException("MQTT: connection closed");
                done += n;
            }
            return body;
        }

        byte readByte()
        {
            int b = stream.ReadByte();
            if (b < 0) throw new IOException("MQTT: connection closed");
            return (byte)b;
        }

        void receive(BlockingCollection<MqttMsgPublishEventArgs> received)
        {
            try
            {
                while (true)
                {
                    byte[] body = readPacket(out byte type);
                    if (type >> 4 != 3) continue;
                    int topicLength = (body[0] << 8) | body[1];
                    int offset = 2 + topicLength + (((type >> 1) & 3) > 0 ? 2 : 0);
                    byte[] message = new byte[body.Length - offset];
                    Array.Copy(body, offset, message, 0, message.Length);
                    received.Add(new MqttMsgPublishEventArgs(Encoding.UTF8.GetString(body, 2, topicLength), message));
                }
            }
            catch (Exception)
            {
                if (IsConnected) close();
            }
            finally
            {
                received.CompleteAdding();
            }
        }
    }
}
