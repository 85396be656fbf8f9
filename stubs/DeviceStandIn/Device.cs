// Stands in for the field device behind the HART modem and the gateway behind GdcAdapterMqtt / GdcAdapterKdnGdc:
// the plain device of every stand-in. A write (control byte & 3 == 1) stores the payload under its object and sub
// number, any other request reads what was stored; both are answered FINAL_DONE (0x41).
using System;
using System.Collections.Generic;

namespace DeviceStandIn
{
    static class Device
    {
        const byte FINAL_DONE = 0x41;
        static readonly Dictionary<int, byte[]> objects = new Dictionary<int, byte[]>();   // by object << 8 | sub

        // A GDC telegram: head (0xa2 request, 0xe2 broadcast), length (4 + payload), sub, object low/high,
        // control byte, payload, CRC. Returns the answer telegram, or null where the device gives none.
        public static byte[] Answer(byte[] request, int offset)
        {
            if (request.Length - offset < 6) return null;
            int dataCount = Math.Max(0, Math.Min(request[offset + 1] - 4, request.Length - offset - 6));
            int objectNo = request[offset + 3] | (request[offset + 4] << 8);
            int key = objectNo << 8 | request[offset + 2];
            byte[] answer = new byte[0];
            lock (objects)
            {
                if ((request[offset + 5] & 3) == 1)
                {
                    byte[] data = new byte[dataCount];
                    Array.Copy(request, offset + 6, data, 0, dataCount);
                    objects[key] = data;
                }
                else if (objects.ContainsKey(key))
                {
                    answer = objects[key];
                }
            }
            if (request[offset] == 0xe2) return null;

            byte[] telegram = new byte[8 + answer.Length];
            telegram[0] = 0xa2;
            telegram[1] = (byte)(4 + answer.Length);
            telegram[2] = request[offset + 2];
            telegram[3] = (byte)objectNo;
            telegram[4] = (byte)(objectNo >> 8);
            telegram[5] = FINAL_DONE;
            answer.CopyTo(telegram, 6);
            ushort crc = Crc(telegram, 6 + answer.Length);
            telegram[6 + answer.Length] = (byte)crc;
            telegram[7 + answer.Length] = (byte)(crc >> 8);
            return telegram;
        }

        // CRC-CCITT (polynomial 0x1021, start 0xFFFF)
        static ushort Crc(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++) crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
