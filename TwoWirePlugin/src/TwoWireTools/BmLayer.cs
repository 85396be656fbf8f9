/*
 * Renders the layer of a GdcTelegram that starts at a given offset as a text line prefixed with
 * "#BM#: ". sAnalyse reads the first byte of that layer as a BmEventId. For the sync request, sync
 * reply and start-op events it copies the following bytes into a matching sequential struct, whose
 * ToString lists the fields through TwoWirePlugin.sStructToString. The structs nest: the sync
 * messages wrap a master or client state, both of which embed the same NVRAM state block, and the
 * start-op message wraps an operating state. In tooltip mode a line break follows the prefix.
 */
namespace TwoWireTools {
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;

    internal class BmLayer {
        /// <summary>
        /// Pack = 4 with two one-byte flags and a four-byte CRC leaves two padding bytes after the
        /// flags. u32Crc therefore sits at offset 4 and the 16-byte serial text at offset 8, which
        /// makes 24 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
		struct BmSyncNvramState {
            [MarshalAs(UnmanagedType.U1)]
            public bool boIsCorrupt;
            [MarshalAs(UnmanagedType.U1)]
            public bool boIsNew;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 u32Crc;
            /// <summary>
            /// ByValTStr maps a fixed inline buffer of 16 characters, not a pointer, so the struct
            /// size stays fixed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string acSerialNo;

            /// <summary>
            /// Each struct's ToString passes the struct to TwoWirePlugin.sStructToString, and
            /// sAnalyse appends that text.
            /// </summary>
            public override string ToString() {
                return ( TwoWirePlugin.sStructToString<BmSyncNvramState>(this));
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct BmSyncMasterState {
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 u32FwId;
            [MarshalAs(UnmanagedType.U1)]
            public bool boSilJumpIsSet;
            /// <summary>
            /// Embedded by value, so its 24 bytes start at offset 8, after the four-byte firmware
            /// ID, the one-byte jump flag and three padding bytes.
            /// </summary>
            public BmSyncNvramState tNvramState;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<BmSyncMasterState>(this));
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct BmSyncClientState {
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 u32FwId;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 u32FailFlags;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 u16ClientAddr;
            public BmSyncNvramState tNvramState;


            public override string ToString() {
                return (TwoWirePlugin.sStructToString<BmSyncClientState>(this));
            }
        };

        /// <summary>
        /// The one-byte event ID is followed by one padding byte, so the sender address is read
        /// from offset 2 and the master state from offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct BmEventM2cSyncMsg {
            [MarshalAs(UnmanagedType.U1)]
            public BmEventId tEventId;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 u16GdcSenderAddr;
            public BmSyncMasterState tMasterState;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<BmEventM2cSyncMsg>(this));
            }
        };

        /// <summary>
        /// No field sits between the ID and the client state, so three padding bytes separate them
        /// and the client state starts at offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct BmEventC2mSyncMsg {
            [MarshalAs(UnmanagedType.U1)]
            public BmEventId tEventId;
            public BmSyncClientState tClientState;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<BmEventC2mSyncMsg>(this));
            }
        };

        /// <summary>
        /// All four fields are single bytes, so this block is 4 bytes long with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct BmSyncOpState {
            [MarshalAs(UnmanagedType.U1)]
            public bool boFailFlagSet;
            [MarshalAs(UnmanagedType.U1)]
            public bool boSilJumpIsSet;
            [MarshalAs(UnmanagedType.U1)]
            public bool boIsSilRequest;
            [MarshalAs(UnmanagedType.U1)]
            public BmFsmState tMasterState;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<BmSyncOpState>(this));
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct BmEventM2cOpStateMsg {
            [MarshalAs(UnmanagedType.U1)]
            public BmEventId tEventId;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 u16GdcSenderAddr;
            public BmSyncOpState tOpState;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<BmEventM2cOpStateMsg>(this));
            }
        };

        /// <summary>
        /// bOwnOffset is counted from tGdcTelegram.dataOffset, so the layer's first byte is
        /// rawData[dataOffset + bOwnOffset]. The type byte and the struct copy both start there, so
        /// each struct's tEventId repeats the type that selected it.
        /// </summary>
        public static string sAnalyse(GdcTelegram tGdcTelegram, byte bOwnOffset) {
            string sRet = "#BM#: ";
            if (TwoWirePlugin.IsToolTip())
                sRet += Environment.NewLine;

            byte bType = tGdcTelegram.rawData[tGdcTelegram.dataOffset + bOwnOffset];

            // Only bytes 0 to 12 name a BmEventId; a higher value such as 13 skips the switch and
            // yields the unknown-type text.
            if (Enum.IsDefined(typeof(BmEventId), bType)) {
                switch ((BmEventId)bType) {
                    case BmEventId.BM_EVENT_ID_MSG_M2C_SYNC_REQ:
                        // Take limits the copy to Marshal.SizeOf of the struct; if fewer bytes
                        // remain in rawData, Take passes on only those.
                        sRet += CommonHelper.ByteArrayToStruct<BmEventM2cSyncMsg>(
                            tGdcTelegram.rawData
                                .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                                .Take(Marshal.SizeOf(typeof(BmEventM2cSyncMsg))).ToArray()
                            ).ToString();
                        break;
                    case BmEventId.BM_EVENT_ID_MSG_C2M_SYNC_REPLY:
                        sRet += CommonHelper.ByteArrayToStruct<BmEventC2mSyncMsg>(
                            tGdcTelegram.rawData
                                .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                                .Take(Marshal.SizeOf(typeof(BmEventC2mSyncMsg))).ToArray()
                            ).ToString();
                        break;
                    case BmEventId.BM_EVENT_ID_MSG_M2C_START_OP:
                        sRet += CommonHelper.ByteArrayToStruct<BmEventM2cOpStateMsg>(
                            tGdcTelegram.rawData
                                .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                                .Take(Marshal.SizeOf(typeof(BmEventM2cOpStateMsg))).ToArray()
                            ).ToString();
                        break;
                    default:
                        // Events without a payload struct print just their enum name; for example,
                        // byte 8 gives BM_EVENT_ID_TIMEOUT.
                        sRet += ((BmEventId)bType).ToString();
                        break;
                }
            } else {
                sRet += "Unknown telegram type";
            }
            return sRet;
        }

        /// <summary>
        /// The values are implicit and run consecutively from 0, so inserting a member renumbers
        /// every later one and changes how received bytes are named.
        /// </summary>
        enum BmEventId : byte {
            BM_EVENT_ID_STATE_ENTRY = 0,
            BM_EVENT_ID_MSG_M2C_SYNC_REQ,
            BM_EVENT_ID_MSG_C2M_SYNC_REPLY,
            BM_EVENT_ID_MSG_M2C_START_OP,
            BM_EVENT_ID_SIL_JUMP_PULL,
            BM_EVENT_ID_SIL_JUMP_SET,
            BM_EVENT_ID_USER_OK,
            BM_EVENT_ID_USER_CANCEL,
            BM_EVENT_ID_TIMEOUT,
            BM_EVENT_ID_MCU_BOOT,
            BM_EVENT_ID_MCU_BOOT_ACK,
            BM_EVENT_ID_ERROR,
            BM_EVENT_ID_INVALID,
        };

        /// <summary>
        /// BM_STATE_COUNT takes the value 12, the number of states listed before it.
        /// </summary>
        enum BmFsmState : byte {
            BM_STATE_STARTUP = 0,
            BM_STATE_WAIT_FOR_RESET_ACK,
            BM_STATE_BOOT1,
            BM_STATE_BOOT2,
            BM_STATE_NONSIL_PENDING,
            BM_STATE_MM2_PENDING,
            BM_STATE_MM3_PENDING,
            BM_STATE_MM2,
            BM_STATE_MM3,
            BM_STATE_NONSIL,
            BM_STATE_SIL,
            BM_STATE_ERROR,
            BM_STATE_COUNT
        };
    }
}
