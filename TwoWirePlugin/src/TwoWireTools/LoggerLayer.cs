/*
 * Decodes and queries the device event log. sAnalyse turns the logger part of a monitored telegram
 * into text and picks a colour from the event's NAMUR group. The async methods go through
 * GdcWrapper: one reads the history count from object 4493, another reads the history from object
 * 4491 in blocks, others read the active-event bitmap from object 4488 or reset the history
 * through object 4492. The packed structs mirror native byte layouts and are filled from raw bytes
 * with CommonHelper.ByteArrayToStruct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace TwoWireTools {
    public class LoggerLayer {
        /// <summary>
        /// Packed native layout of 12 bytes: type 1, active flag 1, event number 2, specific number
        /// 4, producer 1, and 3 padding bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LogEvent {
            [MarshalAs(UnmanagedType.U1)]
            public Byte u8MessageType;
            [MarshalAs(UnmanagedType.U1)]
            public Boolean boEventIsActive;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 tEventNumber;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 u32SpecificNumber;
            [MarshalAs(UnmanagedType.U1)]
            public LoggerDef.NodeID tProducerMcu;
            [MarshalAs(UnmanagedType.U1)]
            byte bPadding1;
            [MarshalAs(UnmanagedType.U1)]
            byte bPadding2;
            [MarshalAs(UnmanagedType.U1)]
            byte bPadding3;
            public override string ToString() {
                return TwoWirePlugin.sStructToString(this);
            }
        }

        /// <summary>
        /// Packed native layout of 16 bytes: event number 2, NAMUR level 1, active flag 1,
        /// timestamp 4, specific number 4, producer 1, and 3 padding bytes. Both history decoders
        /// rely on this size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LogHistoryEntry {
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 tEventNumber;
            [MarshalAs(UnmanagedType.U1)]
            public LoggerDef.CLogNamurLevel u32NamurLevel;
            [MarshalAs(UnmanagedType.U1)]
            public Boolean boIsActive;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 u32TimeStamp;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 u32SpecificNumber;
            [MarshalAs(UnmanagedType.U1)]
            public LoggerDef.NodeID tProducerMcu;
            [MarshalAs(UnmanagedType.U1)]
            byte bPadding1;
            [MarshalAs(UnmanagedType.U1)]
            byte bPadding2;
            [MarshalAs(UnmanagedType.U1)]
            byte bPadding3;
            public override string ToString() {
                return TwoWirePlugin.sStructToString(this);
            }
        }

        /// <summary>
        /// bOwnOffset is where the logger payload starts relative to dataOffset, past the layers
        /// already parsed. i32ColorEnum is changed only for a known event in a colour group, for an
        /// unknown event, or not at all.
        /// </summary>
        public static String sAnalyse(GdcTelegram tGdcTelegram, ObjLayer.ObjHeader tObjHeader, byte bOwnOffset, ref Int32 i32ColorEnum) {
            String sPlus = "#LOG#: ";
            if (TwoWirePlugin.IsToolTip()) {
                sPlus += Environment.NewLine;
            }
            // The log event object is checked against the logger node's configured lower range;
            // the history object 4491 is checked by its fixed number below.
            if (tObjHeader.u16ObjectIdDest == TwoWirePlugin._loggerNode.GdcRangeLog.LowerRange) {
                LogEvent tLogEvent = CommonHelper.ByteArrayToStruct<LogEvent>(
                    tGdcTelegram.rawData.Skip(tGdcTelegram.dataOffset + bOwnOffset).Take(Marshal.SizeOf(typeof(LogEvent))).ToArray());

                // The event number indexes the metamodel event list, so numbers at or beyond its
                // count cannot be looked up and are reported as unknown with the failure colour.
                if (tLogEvent.tEventNumber < TwoWirePlugin.loggerMetaModel.LoggerMetaModel.Events.Count) {
                    sPlus += tLogEvent.ToString();
                    // The letter before the underscore selects the colour (F failure, C check
                    // function, S out of spec, M maintenance required); any other group leaves the
                    // colour unchanged.
                    switch (TwoWirePlugin.loggerMetaModel.LoggerMetaModel.Events[tLogEvent.tEventNumber].NamurGroupsFixedLevel)
                    {
                        case "F_Sensor":
                        case "F_Electronics":
                        case "F_Configuration":
                        case "F_Process":
                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                            break;
                        case "C_Sensor":
                        case "C_Electronics":
                        case "C_Configuration":
                        case "C_Process":
                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.CHECK_FUNCTION;
                            break;
                        case "S_Sensor":
                        case "S_Electronics":
                        case "S_Configuration":
                        case "S_Process":
                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.OUT_OF_SPEC;
                            break;
                        case "M_Sensor":
                        case "M_Electronics":
                        case "M_Configuration":
                        case "M_Process":
                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.MAINTENANCE_REQUIRED;
                            break;
                        default:
                            break;
                    }
                } else {
                    sPlus += tLogEvent.ToString() + " (Log event is unknown)";
                    i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                }
            } else if (tObjHeader.u16ObjectIdDest == 4491) {
                // The payload after bOwnOffset starts with 2 bytes, followed by whole 16-byte
                // entries. Example: dataCount 55 with bOwnOffset 5 gives 55-5-2 = 48, which is 3
                // entries.
                if ((tGdcTelegram.dataCount - bOwnOffset - 2) % Marshal.SizeOf(typeof(LogHistoryEntry)) == 0) {
                    Byte entryCount = (Byte)((tGdcTelegram.dataCount - bOwnOffset - 2) / Marshal.SizeOf(typeof(LogHistoryEntry)));
                    // Entries are numbered in blocks of ten per subNo: subNo 2 gives base 21, so
                    // the entries are labelled 21, 22, 23 and the summary says "21-30".
                    Byte baseId = (Byte)((tGdcTelegram.subNo * 10) + 1);
                    if (TwoWirePlugin.IsToolTip()) {
                        Byte offset = sizeof(UInt16);
                        // In tooltip mode the text built so far, including the "#LOG#: " prefix,
                        // is replaced by the entry list.
                        sPlus = "";
                        for (Int32 i = 0; i < entryCount; i++) {
                            LogHistoryEntry tLogHistoryEntry = CommonHelper.ByteArrayToStruct<LogHistoryEntry>(
                                tGdcTelegram.rawData.Skip(tGdcTelegram.dataOffset + bOwnOffset + offset).Take(Marshal.SizeOf(typeof(LogHistoryEntry))).ToArray());

                            sPlus += "LOG Entry " + (baseId + i) + ":" + Environment.NewLine;
                            sPlus += tLogHistoryEntry.ToString();
                            sPlus += Environment.NewLine;
                            offset += (Byte)Marshal.SizeOf(typeof(LogHistoryEntry));
                        }
                    } else {
                        sPlus += ": #### History of events " + baseId + "-" + (baseId + 9) + " contains " + entryCount + " entries ####";
                    }
                } else {
                    sPlus += ": History size is invalid";
                }
            } else {
                sPlus += ": Error unknown GDC number";
            }
            return sPlus;
        }

        /// <summary>
        /// Get all LogHistoryEntries in the log
        /// </summary>
        public static async Task<List<LogHistoryEntry>> tGetLogHistoryEntries() {
            List<LogHistoryEntry> tLogHistoryEntries = new List<LogHistoryEntry>();
            UInt16 u16HistoryCount = await u16GetLogHistoryCount();
            LogHelper.log.Debug("Found " + u16HistoryCount + " log history entries");
            Int32 i32NumberOfRequests = 0;
            if (u16HistoryCount % 5 == 0) {
                i32NumberOfRequests = u16HistoryCount / 5;
            } else {
                i32NumberOfRequests = (u16HistoryCount / 5) + 1;
            }
            AcyclicRequest[] atAcyclicRequests = new AcyclicRequest[i32NumberOfRequests];
            for (Int32 index = 0; index < i32NumberOfRequests; index++) {
                atAcyclicRequests[index].type = AcyclicRequestType.STANDARD_REQUEST;
                atAcyclicRequests[index].objectNo = 4491;
                atAcyclicRequests[index].subNo = index;
                atAcyclicRequests[index].controlByte = 192;
            }
            LogHelper.log.Debug("Sending " + i32NumberOfRequests + " log history requests");
            List<AcyclicResponse> tAcyclicResponses = await GdcWrapper.boGdcReadRequest(atAcyclicRequests);
            foreach (AcyclicResponse tAcyclicResponse in tAcyclicResponses) {
                //size check
                Byte u8SpecialAlignedStructSize = (Byte)Marshal.SizeOf(typeof(LogHistoryEntry));
                // Each response must hold whole 16-byte entries, e.g. 80 bytes for 5 entries. A
                // response of any other length is logged and skipped, while the other responses
                // are still decoded.
                if (tAcyclicResponse.dataCount % u8SpecialAlignedStructSize == 0) {
                    Byte entryCount = (Byte)(tAcyclicResponse.dataCount / u8SpecialAlignedStructSize);
                    Byte offset = 0;
                    for (Int32 i = 0; i < entryCount; i++) {
                        LogHistoryEntry tLogHistoryEntry = CommonHelper.ByteArrayToStruct<LogHistoryEntry>(
                            tAcyclicResponse.data.Skip(offset).Take(Marshal.SizeOf(typeof(LogHistoryEntry))).ToArray());

                        tLogHistoryEntries.Add(tLogHistoryEntry);
                        offset += u8SpecialAlignedStructSize;
                    }
                } else {
                    LogHelper.log.Debug("Log: History size is invalid");
                }
            }
            return tLogHistoryEntries;
        }

        /// <summary>
        /// Get count of LogHistoryEntries in the log
        /// </summary>
        public static async Task<UInt16> u16GetLogHistoryCount() {
            AcyclicResponse tAcyclicResponse = await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4493, 0, 192);
            if (tAcyclicResponse.dataCount == 2) {
                return BitConverter.ToUInt16(tAcyclicResponse.data, 0);
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Get all Events that are currently active 
        /// </summary>
        public static async Task<List<JALDETO.Metamodel.LogEvent.Event>> abGetActiveLogEvents() {
            List<JALDETO.Metamodel.LogEvent.Event> tActiveLogEvents = new List<JALDETO.Metamodel.LogEvent.Event>();
            AcyclicResponse tAcyclicResponse = await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4488, 0, 192);
            for (Int32 byteIndex = 0; byteIndex < tAcyclicResponse.dataCount; byteIndex++) {
                Byte dataByte = tAcyclicResponse.data[byteIndex];
                for (Byte bitIndex = 0; bitIndex < 8; bitIndex++) {
                    Byte bitmask = (Byte)(1 << bitIndex);
                    if ((dataByte & bitmask) > 0) { //Event is active
                        // Example: byte 1 with value 0x81 sets bits 0 and 7, giving events 8*1+7-0
                        // = 15 and 8*1+7-7 = 8.
                        Int32 eventIndex = (byteIndex * 8) + 7 - bitIndex; //The order of bits in the byte is really strange
                        // Bits beyond the metamodel's event count are ignored.
                        if (eventIndex < TwoWirePlugin.loggerMetaModel.LoggerMetaModel.Events.Count) {
                            JALDETO.Metamodel.LogEvent.Event tActiveEvent = TwoWirePlugin.loggerMetaModel.LoggerMetaModel.Events[eventIndex];
                            tActiveLogEvents.Add(tActiveEvent);
                        }
                    }
                }
            }
            return tActiveLogEvents;
        }

        /// <summary>
        /// Reset Log History
        /// </summary>
        public static async Task<bool> boResetLogHistory() {
            LogHelper.log.Info("Resetting log history");
            AcyclicResponse tAcyclicResponse = await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4492, 0, 193);
            if (tAcyclicResponse.controlByte == (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Flat row of event data; the DisplayName attributes give captions to components that read
        /// them.
        /// </summary>
        public class LogEventFeed {
            [System.ComponentModel.DisplayName("NAMUR Level")]
            public String sNamurLevel { get; set; }
            [System.ComponentModel.DisplayName("Symbol")]
            public String sSymbolGlobalInternal { get; set; }
            [System.ComponentModel.DisplayName("ID")]
            public UInt16 u16EventId { get; set; }
            [System.ComponentModel.DisplayName("MCU")]
            public String sProducerMcu { get; set; }
            [System.ComponentModel.DisplayName("Is Active")]
            public Boolean boIsActive { get; set; }
        }
    }
}
