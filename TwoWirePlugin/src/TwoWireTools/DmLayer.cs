/*
 * Decodes the data-management layer of a telegram into a "#DM#: " text line, and drives parameter
 * and NVRAM operations through GdcWrapper. sAnalyse reads the type byte at dataOffset plus the
 * layer offset, marshals the matching struct packed to one byte and appends its field listing.
 * tReadDmParameters turns read responses into DmParameterExport records through the static
 * dmMetaModel, which must be assigned before it runs. tWriteDmParameters, the edit-session pair
 * and the two zap requests each report success only when the device answers with the FINAL_DONE
 * control byte.
 */
namespace TwoWireTools {
    using JALDETO.Metamodel.Parameter;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;

    public class DmLayer {
        /// <summary>
        /// tReadDmParameters uses this model for the GDC-number-to-ID mapping, the parameter table,
        /// export building, value decoding and validation. It is a static field assigned from
        /// outside this class and shared by every call.
        /// </summary>
        public static DmMetaModelExt dmMetaModel;

        /// <summary>
        /// Pack = 1 removes all padding, so the fields sit back to back: four single bytes, then
        /// the two-byte payload length at offset 4, six bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct DmpTelegram_DataPushStruct {
            [MarshalAs(UnmanagedType.U1)]
            public DmProtoTelegram tDmProtoTelegram;
            [MarshalAs(UnmanagedType.U1)]
            public byte nodeBitset_t;
            [MarshalAs(UnmanagedType.U1)]
            public DmNvramInstance tDmNvramInstance;
            [MarshalAs(UnmanagedType.U1)]
            public byte u8GlobalBlkId;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 u16PayloadLen;

            public override string ToString() {
                return TwoWirePlugin.sStructToString<DmpTelegram_DataPushStruct>(this);
            }
        };

        /// <summary>
        /// Shares its first four bytes with the data push but has a one-byte result code in place
        /// of the length, five bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct DmpTelegram_DataPushAckStruct {
            [MarshalAs(UnmanagedType.U1)]
            public DmProtoTelegram tDmProtoTelegram;
            [MarshalAs(UnmanagedType.U1)]
            public byte nodeBitset_t;
            [MarshalAs(UnmanagedType.U1)]
            public DmNvramInstance tDmNvramInstance;
            [MarshalAs(UnmanagedType.U1)]
            public byte u8GlobalBlkId;
            [MarshalAs(UnmanagedType.U1)]
            public DmResults tDmResults;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<DmpTelegram_DataPushAckStruct>(this));
            }
        };

        /// <summary>
        /// Two bytes: the telegram type and the node bitset. The acknowledgement below has the same
        /// shape.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct DmpTelegram_SyncTriggerStruct {
            [MarshalAs(UnmanagedType.U1)]
            public DmProtoTelegram tDmProtoTelegram;
            [MarshalAs(UnmanagedType.U1)]
            public byte nodeBitset_t;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<DmpTelegram_SyncTriggerStruct>(this));
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct DmpTelegram_SyncTriggerAckStruct {
            [MarshalAs(UnmanagedType.U1)]
            public DmProtoTelegram tDmProtoTelegram;
            [MarshalAs(UnmanagedType.U1)]
            public byte nodeBitset_t;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<DmpTelegram_SyncTriggerAckStruct>(this));
            }
        };

        /// <summary>
        /// Decodes like BmLayer.sAnalyse but with its own type enum; in tooltip mode it indents a
        /// bare type name with four spaces.
        /// </summary>
        public static string sAnalyse(GdcTelegram tGdcTelegram, byte bOwnOffset) {
            string sRet = "#DM#: ";
            string sIndent = "    ";
            if (TwoWirePlugin.IsToolTip())
                sRet += Environment.NewLine;

            byte bType = tGdcTelegram.rawData[tGdcTelegram.dataOffset + bOwnOffset];

            // DmProtoTelegram leaves gaps, so 3 to 15 and anything above 17 are reported as
            // unknown. Value 2 (DataPushFinish) is known but has no struct, so it falls to the
            // default branch.
            if (Enum.IsDefined(typeof(DmProtoTelegram), bType)) {
                switch ((DmProtoTelegram)bType) {
                    case DmProtoTelegram.DmpTelegram_DataPush:
                        DmpTelegram_DataPushStruct tDmpTelegram_DataPush =
                            CommonHelper.ByteArrayToStruct<DmpTelegram_DataPushStruct>(
                            tGdcTelegram.rawData
                                .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                                .Take(Marshal.SizeOf(typeof(DmpTelegram_DataPushStruct))).ToArray()
                            );
                        // Marshalling fills the length in the host's byte order, and swapping the
                        // two bytes reads it high byte first. Wire bytes 0x01 0x02 therefore show
                        // as 258 on a little-endian host. This is the only struct with a
                        // multi-byte field, so the other cases need no swap.
                        tDmpTelegram_DataPush.u16PayloadLen = ReverseBytes(tDmpTelegram_DataPush.u16PayloadLen);
                        sRet += tDmpTelegram_DataPush.ToString();
                        break;
                    case DmProtoTelegram.DmpTelegram_DataPushAck:
                        sRet += CommonHelper.ByteArrayToStruct<DmpTelegram_DataPushAckStruct>(
                            tGdcTelegram.rawData
                                .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                                .Take(Marshal.SizeOf(typeof(DmpTelegram_DataPushAckStruct))).ToArray()
                            ).ToString();
                        break;
                    case DmProtoTelegram.DmpTelegram_SyncTrigger:
                        sRet += CommonHelper.ByteArrayToStruct<DmpTelegram_SyncTriggerStruct>(
                            tGdcTelegram.rawData
                                .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                                .Take(Marshal.SizeOf(typeof(DmpTelegram_SyncTriggerStruct))).ToArray()
                            ).ToString();
                        break;
                    case DmProtoTelegram.DmpTelegram_SyncTriggerAck:
                        sRet += CommonHelper.ByteArrayToStruct<DmpTelegram_SyncTriggerAckStruct>(
                            tGdcTelegram.rawData
                                .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                                .Take(Marshal.SizeOf(typeof(DmpTelegram_SyncTriggerAckStruct))).ToArray()
                            ).ToString();
                        break;
                    default:
                        // In tooltip mode the name goes on its own indented line, after the
                        // newline added to the prefix.
                        if (TwoWirePlugin.IsToolTip())
                            sRet += sIndent + ((DmProtoTelegram)bType).ToString();
                        else
                            sRet += ((DmProtoTelegram)bType).ToString();
                        break;
                }
            } else {
                sRet += "Unknown telegram type";
            }
            return sRet;
        }

        /// <summary>
        /// Swaps the high and low bytes of a 16-bit value, so 0x1234 becomes 0x3412; applying it
        /// twice gives back the input.
        /// </summary>
        public static UInt16 ReverseBytes(UInt16 value) {
            return (UInt16)((value & 0xFFU) << 8 | (value & 0xFF00U) >> 8);
        }

        enum DmProtoTelegram : byte {
            DmpTelegram_DataPush = 0,
            DmpTelegram_SyncTrigger = 1,
            DmpTelegram_DataPushFinish = 2,
            DmpTelegram_DataPushAck = 16,
            DmpTelegram_SyncTriggerAck = 17,
        };

        /// <summary>
        /// Numbered 0 to 3 and marshalled as one byte into the push and acknowledgement structs.
        /// </summary>
        public enum DmNvramInstance : byte {
            DmNvramInstance_CN = 0,
            DmNvramInstance_FN = 1,
            DmNvramInstance_CN_SIL = 2,
            DmNvramInstance_FN_SIL = 3,
        };

        /// <summary>
        /// Awaits one read request for all given parameters, then handles the responses in the
        /// order they are returned. The result can hold fewer entries than there are parameters,
        /// because responses with object number 0 and records that fail validation are dropped with
        /// a warning.
        /// </summary>
        public static async Task<List<DmParameterExport>> tReadDmParameters(List<JALDETO.Metamodel.Parameter.Parameter> parameters) {
            List<DmParameterExport> tDmParametersExport = new List<DmParameterExport>();

            foreach (AcyclicResponse response in await GdcWrapper.boGdcReadRequest(parameters)) {
                if (response.objectNo != 0) {
                    // Two lookups: the response's GDC object number gives a parameter ID through
                    // MappingGdcToId, and that ID gives the parameter through ParametersById.
                    JALDETO.Metamodel.Parameter.Parameter parameter = dmMetaModel.ParameterMetaModel.ParametersById[dmMetaModel.ParameterMetaModel.MappingGdcToId[(uint)response.objectNo]];

                    DmParameterExport dmParameterExport = ParameterExt.GetExport(dmMetaModel, parameter);
                    // Only the first dataCount bytes of the response buffer count as payload. Both
                    // the decoded text, which uses the HMI model's translated enum names, and the
                    // raw copy below are cut to that length.
                    dmParameterExport.sActualValue = dmMetaModel.GetActualValue(parameter, response.data.Take(response.dataCount).ToArray(), TwoWirePlugin.hmiMetaModel.TranslationMetaModel.TranslatedEnumById);
                    dmParameterExport.bRawValue = response.data.Take(response.dataCount).ToArray();
                    // Validation runs on the finished record, after both the decoded and the raw
                    // value are set.
                    if (dmMetaModel.Validate(dmParameterExport))
                        tDmParametersExport.Add(dmParameterExport);
                    else
                        LogHelper.log.Warn(dmParameterExport.sBlockType + dmParameterExport.sBlockName + "." + dmParameterExport.sParamName + ": Ignoring parameter because the validation failed");
                } else {
                    LogHelper.log.Warn("Ignoring GDC response from " + response.objectNo + "." + response.subNo);
                }
            }

            return tDmParametersExport;
        }

        /// <summary>
        /// Sends every export in one write request. It returns true only when no response carries a
        /// control byte other than FINAL_DONE, so an empty response list also yields true.
        /// </summary>
        public static async Task<Boolean> tWriteDmParameters(List<DmParameterExport> tDmParametersExport) {

            List<AcyclicResponse> listAcyclicResponses = await GdcWrapper.boGdcWriteRequest(tDmParametersExport);
            return listAcyclicResponses.Where(x => x.controlByte != (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE).Count() == 0;
        }

        /// <summary>
        /// Returns true only for FINAL_DONE; any other control byte gives false, so callers get a
        /// single pass or fail result.
        /// </summary>
        public static async Task<bool> boOpenEditSession() {
            AcyclicResponse editModusOpenResponse = await GdcWrapper.boGdcRequest(
                AcyclicRequestType.STANDARD_REQUEST,
                4354, // GS_COM_NVRAM (Processor/Functional Unit), GS_MT_ENTER_EDIT_MODE (39 JALDETO Device Manager protocol specification)
                0,
                193, // DEV_TYPE_MAIN_COMPUTER (Parameter Sets and Structures of the Signal Processor PCB)
                null
            );
            if (editModusOpenResponse.controlByte == (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Uses the same request shape and success rule as boOpenEditSession; only the object
        /// number differs.
        /// </summary>
        public static async Task<bool> boCloseEditSession() {
            AcyclicResponse editModusCloseResponse = await GdcWrapper.boGdcRequest(
                AcyclicRequestType.STANDARD_REQUEST,
                4355, // GS_COM_NVRAM (Processor/Functional Unit), GS_MT_EXIT_EDIT_MODE (39 JALDETO Device Manager protocol specification)
                0,
                193, // DEV_TYPE_MAIN_COMPUTER (Parameter Sets and Structures of the Signal Processor PCB)
                null
            );
            if (editModusCloseResponse.controlByte == (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The log entry is written before the request, so it shows the attempt even when the
        /// answer is not FINAL_DONE.
        /// </summary>
        public static async Task<bool> boZapNvramMain() {
            LogHelper.log.Info("Zapping main NVRAM");
            AcyclicResponse zapResponse = await GdcWrapper.boGdcRequest(
                AcyclicRequestType.STANDARD_REQUEST,
                2306, //GS_COM_NVRAM (Processor/Functional Unit), GS_CM_ZAP_NVRAM (39 JALDETO Device Manager protocol specification)
                0,
                193, // DEV_TYPE_MAIN_COMPUTER (Parameter Sets and Structures of the Signal Processor PCB)
                null
            );

            if (zapResponse.controlByte == (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Differs from boZapNvramMain only in the object number and the log text; the FINAL_DONE
        /// success rule is the same.
        /// </summary>
        public static async Task<bool> boZapNvramSupport() {
            LogHelper.log.Info("Zapping support NVRAM");
            AcyclicResponse zapResponse = await GdcWrapper.boGdcRequest(
                AcyclicRequestType.STANDARD_REQUEST,
                4377,//0x1119
                0,
                193, // DEV_TYPE_MAIN_COMPUTER (Parameter Sets and Structures of the Signal Processor PCB)
                null
            );

            if (zapResponse.controlByte == (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The result codes run without gaps from 0x00 to 0x35 and are marshalled as one byte into
        /// the tDmResults field of the push acknowledgement.
        /// </summary>
        public enum DmResults : byte {
            DmRes_OK = 0x00,
            DmRes_ErrObjNotDefined = 0x01,
            DmRes_ErrRangeInvalid = 0x02,
            DmRes_ErrObjNotSupported = 0x03,
            DmRes_DmNotInitialized = 0x04,
            DmRes_DmNotEditMode = 0x05,
            DmRes_AlreadyInEditMode = 0x06,
            DmRes_HART_Pending_Edit = 0x07,
            DmRes_NotPossibleInSil = 0x08,
            DmRes_AuthViolation = 0x09,
            DmRes_ErrMemSizeMismatch = 0x0A,
            DmRes_ErrNullPtr = 0x0B,
            DmRes_SILViolation = 0x0C,
            DmRes_CTViolation = 0x0D,
            DmRes_CheckFailed = 0x0E,
            DmRes_Check_Failed_Procedure = 0x0F,
            DmRes_Check_Failed_Below_Min = 0x10,
            DmRes_Check_Failed_Above_Max = 0x11,
            DmRes_CheckFailedWarning = 0x12,
            DmRes_ErrInstanceMode = 0x13,
            DmRes_ErrCanclePendingEdit = 0x14,
            DmRes_NotOwner = 0x15,
            DmRes_PlausCheckError = 0x16,
            DmRes_CommNvramProblem = 0x17,
            DmRes_CommProblem = 0x18,
            DmRes_NvramProblem = 0x19,
            DmRes_NvramReadback = 0x1A,
            DmRes_InvalidOnNodeType = 0x1B,
            DmRes_InvalidID = 0x1C,
            DmRes_DataLenMismatch = 0x1D,
            DmRes_IncompObjType = 0x1E,
            DmRes_WriteProtected = 0x1F,
            DmRes_NoMinMaxAvail = 0x20,
            DmRes_CRCError = 0x21,
            DmRes_ChecksumMismatch = 0x22,
            DmRes_ErrParam = 0x23,
            DmRes_ErrStorePeriod = 0x24,
            DmRes_DmNotPreInitMode = 0x25,
            DmRes_UnexpectedState = 0x26,
            DmRes_NothingTodo = 0x27,
            DmRes_PlausError = 0x28,
            DmRes_ResponseError = 0x29,
            DmRes_AllocError = 0x2A,
            DmRes_ForwardProblem = 0x2B,
            DmRes_WrongElemType = 0x2C,
            DmRes_NYI = 0x2D,
            DmRes_ERR_DataFlash_Write = 0x2E,
            DmRes_ERR_DataFlash_Read = 0x2F,
            DmRes_ERR_DataFlash_Damaged = 0x30,
            DmRes_ERR_DataIsInconsistent = 0x31,
            DmRes_NvramLayoutMismatch = 0x32,
            DmRes_ERR_DataFlash = 0x33,
            DmRes_ERR_NvramIsNotMounted = 0x34,
            DmRes_ERR_CommandNotStored = 0x35
        }


    }
}
