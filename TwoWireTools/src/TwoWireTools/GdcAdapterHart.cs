/*
 * Talks to a device over a HART serial line at 1200 baud, odd parity, and carries acyclic requests
 * inside HART command 136 frames. InitAdapter opens the port and polls short addresses 0 to 63
 * with command 0. The DataReceived handler takes the long address from a 33-byte command 0 reply,
 * and InitAdapter then sends command 139 to that address. Request builds a frame around the object
 * number, sub number, control byte and data, writes it and blocks on commandFinished. The handler
 * stores the reply in gdcResponseBuffer before signalling, and it resends or follows up busy or
 * flagged replies without signalling. Calls must not overlap, because the outgoing frame, the
 * reply, the long address and the event are shared fields.
 */
using RJCP.IO.Ports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace TwoWireTools
{
    public class GdcAdapterHart : GdcAdapter
    {
        SerialPortStream serialPortStream = new SerialPortStream();
        /// <summary>
        /// Reset before each wait and set by serialPort_DataReceived once a reply ends the current
        /// exchange.
        /// </summary>
        ManualResetEvent commandFinished = new ManualResetEvent(false);
        HartFrameParser hartFrameParser = new HartFrameParser();
        /// <summary>
        /// Applies to command 0 and command 139 in InitAdapter; Request waits 10000 ms instead.
        /// </summary>
        int hartTimeout = 1000; //ms
        /// <summary>
        /// The frame last written by InitAdapter or Request; the receive handler writes it again
        /// when a reply reports a nonzero status.
        /// </summary>
        byte[] hartFrameBuffer;
        /// <summary>
        /// Default long address, overwritten by the first 33-byte command 0 reply and copied into
        /// bytes 6 to 10 of every long-address frame.
        /// </summary>
        byte[] hartLongAddress = new byte[] { 0x45, 0xBA, 0x00, 0x00, 0x00 };
        /// <summary>
        /// Set to null before each Request and filled by the handler with the reply data after its
        /// first byte.
        /// </summary>
        byte[] gdcResponseBuffer;

        const byte cmdWriteAcyclic = 136;
        const byte cmdCheckForBroadcast = 137;
        const byte cmdReadTunnelSettings = 138; 
        const byte cmdWriteTunnelSettings = 139;

        public override void SetThreadIndex(int i32GdcThreadIndex)
        {
        }

        public override void SetHexAddress(int _i32HexAddress)
        {
        }

        /*
         * Open com port and send cmd 0 using all 64 addresses. This will possibly cause a few timeouts, but speeds up the finding of the short address.
         * Read back Long Address from cmd 0.
         * Send cmd 139 (write tunnel settings) => Head BT TC timeout
         * TC 0x46 tunnel GDC 
         */
        public override async Task<Boolean> InitAdapter()
        {
            // Closing first lets InitAdapter run again with fresh settings.
            if (serialPortStream.IsOpen)
            {
                serialPortStream.Close();
            }
            serialPortStream.PortName = Gdc.config["HartComPort"];
            serialPortStream.BaudRate = 1200;
            serialPortStream.Parity = Parity.Odd;
            serialPortStream.DataBits = 8;
            serialPortStream.StopBits = StopBits.One;
            serialPortStream.Handshake = Handshake.None;
            // Removing the handler before adding it keeps it attached once when InitAdapter is
            // called again.
            serialPortStream.DataReceived -= new EventHandler<SerialDataReceivedEventArgs>(serialPort_DataReceived);
            serialPortStream.DataReceived += new EventHandler<SerialDataReceivedEventArgs>(serialPort_DataReceived);
            serialPortStream.Open();

            // Try all 64 addresses until a device answers
            for (int addr = 0; addr <= 63; addr++)
            {
                // Short frame: five 0xff bytes, 0x02, the polled address, command 0, byte count 0,
                // then a checksum placeholder.
                hartFrameBuffer = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0x02, (byte)addr, 0x00, 0x00, 0x00 };
                // The checksum covers bytes 5 to 8; for address 3 it is 0x02 ^ 0x03 ^ 0x00 ^ 0x00
                // = 0x01.
                hartFrameBuffer[9] = calcChecksum(hartFrameBuffer.Take(hartFrameBuffer.Length - 1).Skip(5).ToArray());
                LogHelper.log.Debug("HART Send Cmd 0: " + BitConverter.ToString(hartFrameBuffer));
                hartFrameParser.ResetParser();
                serialPortStream.Write(hartFrameBuffer, 0, hartFrameBuffer.Length);

                commandFinished.Reset();
                // Stops at the first address that answers; if none answers, hartLongAddress keeps
                // its previous value and command 139 still goes out.
                if (await Task.Run(() => { return commandFinished.WaitOne(hartTimeout); }))
                {
                    //We got a reply! Continue without sending more cmd 0's! 
                    break;
                }
                else
                {
                    LogHelper.log.Debug($"HART: Timeout ({hartTimeout} ms), no reponse cmd 0 address "+addr);
                }
            }

            // Send tunnel settings command
            hartFrameBuffer = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0x82, 0x45, 0xba, 0x00, 0x00, 0x00, cmdWriteTunnelSettings, 0x02, /*Head BT*/ 0x46, 0x01, 0xbb };

            // Overwrites the address bytes 6 to 10 written in the literal with the long address
            // learned from command 0.
            Buffer.BlockCopy(hartLongAddress, 0, hartFrameBuffer, 6, hartLongAddress.Length);
            // The trailing byte of the literal is only a placeholder; it is replaced by the XOR of
            // bytes 5 to 14.
            hartFrameBuffer[hartFrameBuffer.Length - 1] = calcChecksum(hartFrameBuffer.Take(hartFrameBuffer.Length - 1).Skip(5).ToArray());
            LogHelper.log.Debug("HART Send Cmd " + cmdWriteTunnelSettings + ": " + BitConverter.ToString(hartFrameBuffer));
            hartFrameParser.ResetParser();
            serialPortStream.Write(hartFrameBuffer, 0, hartFrameBuffer.Length);

            commandFinished.Reset();
            // A missing reply to command 139 makes InitAdapter throw instead of returning false.
            if (! await Task.Run(() => { return commandFinished.WaitOne(hartTimeout); }))
            {
                throw new Exception($"Timeout ({hartTimeout} ms), failed to enable GDC tunnel");
            }

            return await Task.Run(() => { return true; });
        }

        /// <summary>
        /// The database path is ignored; the port comes from configuration.
        /// </summary>
        public override async Task<Boolean> InitAdapter(string pathToDatabase)
        {
            return await InitAdapter();
        }

        public override void ReleaseAdapter()
        {
            serialPortStream.Close();
        }

        /// <summary>
        /// Reports only whether the port is open, not whether a device answered.
        /// </summary>
        public override Boolean IsAdapterLoggedIn()
        {
            return serialPortStream.IsOpen;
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

        public override async Task<AcyclicResponse> Request(AcyclicRequestType tAcyclicRequestType, int objectNo, int subNo, int controlByte, Byte[] atByte)
        {
            // Null is treated as an empty payload, giving a 21-byte frame.
            if (atByte == null)
            {
                atByte = new byte[0];
            }

            // Needs 14 header bytes, 6 fixed request bytes plus the payload, and 1 checksum byte;
            // with 2 data bytes the frame is 23 bytes long.
            hartFrameBuffer = new byte[14 + (6 + atByte.Length) + 1];
            Buffer.BlockCopy(new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0x82 }, 0, hartFrameBuffer, 0, 6);
            Buffer.BlockCopy(hartLongAddress, 0, hartFrameBuffer, 6, hartLongAddress.Length);
            hartFrameBuffer[11] = cmdWriteAcyclic;  //Cmd 136 write acyclic
            // Counts bytes 13 through the end of the payload: status, the 0xa2 byte, the inner
            // length, sub, two object bytes and control make 7, plus the payload.
            hartFrameBuffer[12] = (byte)(7 + atByte.Length); //Length
            hartFrameBuffer[13] = 0x00; //Status
            hartFrameBuffer[14] = 0xa2;
            // Inner length counts sub, both object bytes, control and the payload.
            hartFrameBuffer[15] = (byte)(4 + atByte.Length);
            // Sub number and control byte are truncated to their low 8 bits.
            hartFrameBuffer[16] = (byte)subNo;
            // Object number goes low byte first, so 0x1234 becomes 0x34 then 0x12; bits above 16
            // are dropped.
            hartFrameBuffer[17] = (byte)objectNo;
            hartFrameBuffer[18] = (byte)(objectNo >> 8);
            hartFrameBuffer[19] = (byte)controlByte;
            Buffer.BlockCopy(atByte, 0, hartFrameBuffer, 20, atByte.Length);
            hartFrameBuffer[hartFrameBuffer.Length - 1] = calcChecksum(hartFrameBuffer.Take(hartFrameBuffer.Length - 1).Skip(5).ToArray());

            // A reply that signals without data leaves this null, and the response is then
            // returned with its fields unset.
            gdcResponseBuffer = null;
            LogHelper.log.Debug("HART Send Cmd " + cmdWriteAcyclic + ": " + BitConverter.ToString(hartFrameBuffer));
            hartFrameParser.ResetParser();
            serialPortStream.Write(hartFrameBuffer, 0, hartFrameBuffer.Length);

            commandFinished.Reset();
            // Busy retransmits and command 137 follow-ups happen inside this single 10-second
            // wait.
            if (!await Task.Run(() => { return commandFinished.WaitOne(10000); }))
            {
                throw new Exception($"Timeout (10000 ms) on BGDC_SendAcyclicRequest ({objectNo}.{subNo})");
            }

            AcyclicResponse retResponse = new AcyclicResponse();
            if (gdcResponseBuffer!=null)
            {
                if (gdcResponseBuffer.Length < 6)
                {
                    throw new Exception($"Invalid response length on BGDC_SendAcyclicRequest ({objectNo}.{subNo})");
                }
                // Two layouts are accepted; the byte at index 5 selects where the control byte and
                // the data start.
                if (gdcResponseBuffer[5] == 0x0A)
                {
                    // Byte 1 minus 6 gives the data length, and data starts at index 8; byte 1 =
                    // 10 means 4 bytes, so the buffer needs at least 12.
                    int dataCount = gdcResponseBuffer[1] - 6;
                    if (gdcResponseBuffer.Length < 8 || dataCount < 0 || dataCount > gdcResponseBuffer.Length - 8)
                    {
                        throw new Exception($"Invalid response length on BGDC_SendAcyclicRequest ({objectNo}.{subNo})");
                    }
                    retResponse.error = GdcEventCode.GDC_OK;
                    // BitConverter reads indices 3 and 4 in machine byte order.
                    retResponse.objectNo = BitConverter.ToUInt16(gdcResponseBuffer, 3);
                    retResponse.subNo = gdcResponseBuffer[2];
                    retResponse.controlByte = gdcResponseBuffer[6];
                    retResponse.dataCount = dataCount;
                    retResponse.data = new byte[retResponse.dataCount];
                    Buffer.BlockCopy(gdcResponseBuffer, 8, retResponse.data, 0, retResponse.dataCount);
                }
                else
                {
                    // In this layout byte 1 minus 4 gives the length, and data starts at index 6;
                    // byte 1 = 10 means 6 bytes, so the buffer needs at least 12.
                    int dataCount = gdcResponseBuffer[1] - 4;
                    if (dataCount < 0 || dataCount > gdcResponseBuffer.Length - 6)
                    {
                        throw new Exception($"Invalid response length on BGDC_SendAcyclicRequest ({objectNo}.{subNo})");
                    }
                    retResponse.error = GdcEventCode.GDC_OK;
                    retResponse.objectNo = BitConverter.ToUInt16(gdcResponseBuffer, 3);
                    retResponse.subNo = gdcResponseBuffer[2];
                    retResponse.controlByte = gdcResponseBuffer[5];
                    retResponse.dataCount = dataCount;
                    retResponse.data = new byte[retResponse.dataCount];
                    Buffer.BlockCopy(gdcResponseBuffer, 6, retResponse.data, 0, retResponse.dataCount);
                }
            }
            
            await Task.Delay(1);
            return retResponse;
        }

        public override void RequestCustom(byte[] data)
        {
            throw new Exception($"Function {MethodBase.GetCurrentMethod().Name} not supported");
        }

        /// <summary>
        /// Runs on the port's event thread and shares hartFrameBuffer, hartLongAddress and
        /// gdcResponseBuffer with the awaiting method.
        /// </summary>
        private void serialPort_DataReceived(Object sender, SerialDataReceivedEventArgs args)
        {
            byte[] receivedByteBuffer;
            receivedByteBuffer = new byte[serialPortStream.BytesToRead];
            serialPortStream.Read(receivedByteBuffer, 0, receivedByteBuffer.Length);
            
            // Bytes are fed as they arrive; nothing is dispatched until the parser reports a
            // complete frame.
            if (hartFrameParser.PutData(receivedByteBuffer) == HartFrameParser.FrameStatus.OK)
            {
                LogHelper.log.Debug("HART Recv Cmd " + hartFrameParser.GetCommand() + ": "+BitConverter.ToString(hartFrameParser.GetFrame()));

                // A command 0 reply of any other length falls through to the final branch and
                // signals without updating the address.
                if (hartFrameParser.GetCommand() == 0 && hartFrameParser.GetFrame().Length == 33)
                {
                    byte[] fullFrame = hartFrameParser.GetFrame();
                    // The long address is taken from bytes 11, 12 and 19 to 21 of the 33-byte
                    // reply.
                    hartLongAddress[0] = fullFrame[11];
                    hartLongAddress[1] = fullFrame[12];
                    hartLongAddress[2] = fullFrame[19];
                    hartLongAddress[3] = fullFrame[20];
                    hartLongAddress[4] = fullFrame[21];

                    commandFinished?.Set();
                }

                else if (hartFrameParser.GetCommand() == cmdWriteAcyclic || hartFrameParser.GetCommand() == cmdCheckForBroadcast) //Write acyclic request or check for broadcast (Head BT tunnel request) 
                {
                    // Writes the same request again and returns without signalling, so the caller
                    // keeps waiting.
                    if (hartFrameParser.GetStatus()[0] != 0x00) //Slave busy or conflicting
                    {
                        LogHelper.log.Debug("HART Send Cmd "+ cmdWriteAcyclic + ": " + BitConverter.ToString(hartFrameBuffer) +" (retransmit)");
                        hartFrameParser.ResetParser();
                        serialPortStream.Write(hartFrameBuffer, 0, hartFrameBuffer.Length);
                        return;
                    }

                    // Drops the first data byte; the remaining bytes are what Request parses.
                    var dataBytes = hartFrameParser.GetData().Skip(1).ToArray();
                    // When byte 5 is 0x01, sends command 137 and waits for its reply; that reply
                    // passes through this same branch until one without the flag is stored.
                    if (dataBytes.Length > 5 && dataBytes[5] == 0x01)
                    {
                        byte[] deviceStatusBuffer;
                        // Command 137 frame with byte count 1 and one data byte 0x00; the address
                        // bytes and the checksum are replaced below.
                        deviceStatusBuffer = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0x82, 0x45, 0xba, 0x00, 0x00, 0x00, cmdCheckForBroadcast, 0x01, 0x00, 0xfd };
                        Buffer.BlockCopy(hartLongAddress, 0, deviceStatusBuffer, 6, hartLongAddress.Length);
                        deviceStatusBuffer[deviceStatusBuffer.Length - 1] = calcChecksum(deviceStatusBuffer.Take(deviceStatusBuffer.Length - 1).Skip(5).ToArray());

                        LogHelper.log.Debug("HART Send Cmd "+ cmdCheckForBroadcast + ": " + BitConverter.ToString(deviceStatusBuffer));
                        hartFrameParser.ResetParser();
                        serialPortStream.Write(deviceStatusBuffer, 0, deviceStatusBuffer.Length);
                        return;
                    }

                    gdcResponseBuffer = dataBytes;
                    commandFinished?.Set();
                }
                
                else
                {
                    // Any other complete frame, including the reply to command 139, ends the wait.
                    commandFinished?.Set();
                }
            }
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

        /// <summary>
        /// XOR of every byte passed in, 0 for an empty array; callers skip the five 0xff bytes and
        /// leave out the final checksum slot.
        /// </summary>
        byte calcChecksum(byte[] hartFrameWithoutPreamble) //no start, no crc, addr data
        {
            byte calcChecksum = 0;
            for (int i = 0; i < hartFrameWithoutPreamble.Length; i++)
            {
                calcChecksum ^= hartFrameWithoutPreamble[i];
            }
            return calcChecksum;
        }
    }
}
