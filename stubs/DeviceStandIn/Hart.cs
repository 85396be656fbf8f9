// Stands in for the field device behind the HART modem, on one end of a pty pair (socat): answers command 0
// (identity, the 33-byte reply), command 139 (GDC tunnel settings), command 136 (a GDC telegram in the tunnel;
// a write is answered "pending" and its answer handed out on the command 137 poll) at polling address 0.
// A reply takes as long as it would on the 1200 baud line (11 bits a byte).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DeviceStandIn
{
    class Hart
    {
        static readonly byte[] longAddress = { 0x12, 0x34, 0x00, 0x00, 0x01 };
        readonly FileStream port;
        byte[] pendingAnswer;

        public Hart(string portName)
        {
            port = new FileStream(portName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        }

        public void Run()
        {
            var frame = new List<byte>();
            byte[] buffer = new byte[256];
            while (true)
            {
                int count = port.Read(buffer, 0, buffer.Length);
                if (count <= 0) return;
                frame.AddRange(buffer.Take(count));
                while (frame.Count > 0 && frame[0] == 0xff) frame.RemoveAt(0);
                if (frame.Count > 0 && frame[0] != 0x02 && frame[0] != 0x82) { frame.Clear(); continue; }
                int addressLength = frame.Count > 0 && frame[0] == 0x82 ? 5 : 1;
                if (frame.Count < addressLength + 3 || frame.Count < addressLength + 4 + frame[addressLength + 2]) continue;
                byte[] request = frame.Take(addressLength + 4 + frame[addressLength + 2]).ToArray();
                frame.Clear();
                if (Checksum(request, request.Length - 1) == request[request.Length - 1]) Answer(request, addressLength);
            }
        }

        void Answer(byte[] request, int addressLength)
        {
            byte command = request[addressLength + 1];
            byte[] data = request.Skip(addressLength + 3).Take(request[addressLength + 2]).ToArray();
            if (addressLength == 1)
            {
                if (command != 0 || (request[1] & 0x3f) != 0) return;
                // command 0: 254, expanded device type, preambles, revisions, flags, device id, ...
                Reply(false, command, new byte[] { 254, longAddress[0], longAddress[1], 5, 7, 1, 1, 0x08, 0, longAddress[2], longAddress[3], longAddress[4],
                                                   5, 0, 0, 0, 0, 0x60, 0x00, 0x60, 0x00, 0 });
                return;
            }
            if ((request[1] & 0x3f) != (longAddress[0] & 0x3f) || !request.Skip(2).Take(4).SequenceEqual(longAddress.Skip(1))) return;
            switch (command)
            {
                case 139:
                    Reply(true, command, data);
                    break;
                case 136:
                    byte[] answer = Device.Answer(data, 1);
                    if (answer != null && (data[6] & 3) == 1)
                    {
                        pendingAnswer = answer;
                        Reply(true, command, new byte[] { 0x00, 0xa2, 4, data[3], data[4], data[5], 0x01 });
                    }
                    else
                    {
                        Reply(true, command, new byte[] { 0x00 }.Concat(answer ?? new byte[0]).ToArray());
                    }
                    break;
                case 137:
                    Reply(true, command, new byte[] { 0x00 }.Concat(pendingAnswer ?? new byte[0]).ToArray());
                    pendingAnswer = null;
                    break;
            }
        }

        // preambles, delimiter (0x06 short / 0x86 long ACK), address, command, byte count, two status bytes, data, checksum
        void Reply(bool longFrame, byte command, byte[] data)
        {
            var frame = new List<byte> { 0xff, 0xff, 0xff, 0xff, (byte)(longFrame ? 0x86 : 0x06) };
            if (longFrame) frame.AddRange(longAddress); else frame.Add(0x00);
            frame.Add(command);
            frame.Add((byte)(data.Length + 2));
            frame.AddRange(new byte[] { 0x00, 0x00 });
            frame.AddRange(data);
            frame.Add(0);
            byte[] reply = frame.ToArray();
            reply[reply.Length - 1] = Checksum(reply.Skip(4).ToArray(), reply.Length - 5);
            Thread.Sleep(reply.Length * 11 * 1000 / 1200);
            port.Write(reply, 0, reply.Length);
            port.Flush();
        }

        static byte Checksum(byte[] frame, int length)
        {
            byte checksum = 0;
            for (int i = 0; i < length; i++) checksum ^= frame[i];
            return checksum;
        }
    }
}
