/*
 * Prints the fragmentation header of a telegram, prefixed by the source node from the header and
 * the destination taken from the telegram's subNo. For fragment number 1 only, it then hands the
 * bytes after the six-byte header to ObjLayer.sAnalyse, passing on the caller's i32ColorEnum.
 */
namespace TwoWireTools {
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;

    public class FragLayer {
        public static string sAnalyse(GdcTelegram tGdcTelegram, byte bOwnOffset, ref int i32ColorEnum) {
            FragHeader tFragHeader = CommonHelper.ByteArrayToStruct<FragHeader>(
                tGdcTelegram.rawData
                    .Skip(tGdcTelegram.dataOffset + bOwnOffset)
                    .Take(Marshal.SizeOf(typeof(FragHeader))).ToArray()
                );

            string sRet;
            // subNo is cut to its low byte before it becomes a NodeAddress; a value with no named
            // member, such as 5, prints as its number.
            sRet = "(" + tFragHeader.tSourceNode + " -> " + (FragLayer.NodeAddress)(byte)tGdcTelegram.subNo + ") ";
            if (TwoWirePlugin.IsToolTip())
                sRet += Environment.NewLine;

            sRet += "#FRAG#: ";
            if (TwoWirePlugin.IsToolTip())
                sRet += Environment.NewLine;

            sRet += tFragHeader.ToString();
            sRet += "; ";
            if (TwoWirePlugin.IsToolTip())
                sRet += Environment.NewLine;


            // Later fragments stop at their header. For fragment 1 with bOwnOffset 0, the object
            // layer starts at dataOffset + 6.
            if (tFragHeader.u16FragNo == 1) {
                sRet += ObjLayer.sAnalyse(tGdcTelegram,
                    (byte)(bOwnOffset + Marshal.SizeOf(typeof(FragHeader))), ref i32ColorEnum);
            }

            return sRet;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FragHeader {
            [MarshalAs(UnmanagedType.U1)]
            public byte bMessageId;
            [MarshalAs(UnmanagedType.U1)]
            public NodeAddress tSourceNode;
            [MarshalAs(UnmanagedType.U2)]
            public ushort u16FragNo;
            [MarshalAs(UnmanagedType.U2)]
            public ushort u16FragTotalSizeOrOffset;

            public override string ToString() {
                return (TwoWirePlugin.sStructToString<FragHeader>(this));
            }
        };

        public enum NodeAddress : byte {
            Invalid = 0x0,
            Sens = 0x4,
            Main = 0xA,
            Supp = 0xF,
            Broadcast = 0x80
        }
    }
}
