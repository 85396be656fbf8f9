/*
 * Rebuilds one HART frame from a byte stream with a state machine. The frame consists of 0xFF
 * preamble bytes, a delimiter whose top bit selects a five-byte or a one-byte address, then a
 * command, a length, two status bytes, the remaining data bytes and a closing checksum. Bytes are
 * copied into a fixed buffer while the positions of command, status and data are recorded, so the
 * getters slice the frame once Parse or PutData reports OK. The parser keeps its state after a
 * result, so ResetParser must run before the next frame is fed.
 */
using System.Linq;

namespace TwoWireTools
{
    public class HartFrameParser
    {
        public enum ParseState
        {
            Preamble,
            Delimiter,
            Short_Address,
            Long_Address,
            Command,
            Length,
            Status,
            CustomData,
            Crc
        }

        public enum FrameStatus
        {
            Working,
            OK,
            Error,
            CrcError
        }

        private ParseState parseState;
        private bool newFrameStarts;

        /// <summary>
        /// Fixed capacity: once frameSize reaches it, every further byte returns Error.
        /// </summary>
        byte[] frame = new byte[287];
        int frameSize;

        /// <summary>
        /// The preamble count is also the delimiter's index in frame, which is where the checksum
        /// starts.
        /// </summary>
        byte numberOfPreambles;
        byte longAddressCounter;
        int commandPos;

        byte statusByteCounter;
        int statusPos;

        byte dataByteCounter;
        int dataPos;
        /// <summary>
        /// Counts down the bytes announced by the length byte; the two status bytes are included in
        /// that count.
        /// </summary>
        int dataLength;

        byte crc;

        public HartFrameParser()
        {
            ResetParser();
        }

        public void ResetParser()
        {
            parseState = ParseState.Preamble;
            newFrameStarts = true;
            frameSize = 0;
            numberOfPreambles = 0;
            longAddressCounter = 0;
            commandPos = 0;
            statusByteCounter = 0;
            statusPos = 0;
            dataByteCounter = 0;
            dataPos = 0;
            dataLength = 0;
            crc = 0;
        }

        /// <summary>
        /// Stops at the first OK or CrcError and ignores the bytes after it. An Error does not stop
        /// the loop, so later bytes are still parsed and the status of the last byte is returned.
        /// </summary>
        public FrameStatus PutData(byte[] dataArray)
        {
            FrameStatus frameStatus = FrameStatus.Working;
            foreach (var data in dataArray)
            {
                frameStatus = Parse(data);
                if (frameStatus == FrameStatus.OK || frameStatus == FrameStatus.CrcError)
                {
                    break;
                }
            }
            return frameStatus;
        }

        public FrameStatus Parse(byte data)
        {
            FrameStatus frameStatus = FrameStatus.Working;
            if (frameSize >= frame.Length)
            {
                return FrameStatus.Error;
            }
            switch (parseState)
            {
                case ParseState.Preamble:
                    if (newFrameStarts)
                    {
                        newFrameStarts = false;
                    }
                    // At least two 0xFF bytes must come before the delimiter. An earlier different
                    // byte returns Error but leaves the state unchanged, so later 0xFF bytes keep
                    // adding to the count.
                    if (data == 0xFF)
                    {
                        numberOfPreambles++;
                    }
                    else if (numberOfPreambles < 2)
                    {
                        frameStatus = FrameStatus.Error;
                    }
                    else
                    {
                        // The preambles are stored only now, once a delimiter shows they belong to
                        // a frame.
                        for (int i = 0; i < numberOfPreambles; i++)
                        {
                            frame[frameSize] = 0xFF;
                            frameSize++;
                        }
                        frame[frameSize] = data;
                        frameSize++;
                        if ((data & 0b10000000) > 0)
                        {
                            parseState = ParseState.Long_Address;
                        }
                        else
                        {
                            parseState = ParseState.Short_Address;
                        }
                    }
                    break;
                case ParseState.Short_Address:
                    frame[frameSize] = data;
                    frameSize++;
                    parseState = ParseState.Command;
                    commandPos = frameSize;
                    break;
                case ParseState.Long_Address:
                    frame[frameSize] = data;
                    frameSize++;
                    longAddressCounter++;
                    if (longAddressCounter == 5)
                    {
                        parseState = ParseState.Command;
                        commandPos = frameSize;
                    }
                    break;
                case ParseState.Command:
                    frame[frameSize] = data;
                    frameSize++;
                    parseState = ParseState.Length;
                    break;
                case ParseState.Length:
                    dataLength = data;
                    frame[frameSize] = data;
                    frameSize++;
                    parseState = ParseState.Status;
                    statusPos = frameSize;
                    break;
                case ParseState.Status:
                    dataLength--;
                    frame[frameSize] = data;
                    frameSize++;
                    statusByteCounter++;
                    // For a length of 2, nothing is left after the status bytes and parsing goes
                    // straight to Crc; a length of 4 leaves two data bytes.
                    if (statusByteCounter == 2)
                    {
                        if (dataLength == 0)
                        {
                            parseState = ParseState.Crc;
                        }
                        else
                        {
                            parseState = ParseState.CustomData;
                        }
                        dataPos = frameSize;
                    }
                    break;
                case ParseState.CustomData:
                    dataLength--;
                    dataByteCounter++;
                    frame[frameSize] = data;
                    frameSize++;
                    if (dataLength <= 0)
                    {
                        parseState = ParseState.Crc;
                    }
                    break;
                case ParseState.Crc:
                    // The checksum is the XOR of every byte from the delimiter to the last data
                    // byte, preambles excluded. For delimiter 02, address 80, command 00, length
                    // 02 and status 00 00 it is 0x80.
                    for (int i = numberOfPreambles; i < frameSize; i++)
                    {
                        crc ^= frame[i];
                    }
                    frame[frameSize] = data;
                    frameSize++;

                    frameStatus = (crc == data) ? FrameStatus.OK : FrameStatus.CrcError;
                    break;
                default:
                    frameStatus = FrameStatus.Error;
                    break;
            }
            return frameStatus;
        }

        public byte[] GetFrame()
        {
            // Includes the preambles and the checksum byte.
            return frame.Take(frameSize).ToArray();
        }

        public byte GetCommand()
        {
            return frame[commandPos];
        }

        public byte[] GetStatus()
        {
            return frame.Skip(statusPos).Take(statusByteCounter).ToArray();
        }

        public byte[] GetData()
        {
            return frame.Skip(dataPos).Take(dataByteCounter).ToArray();
        }
    }
}
