/*
 * Decodes the object header that follows the earlier layers and hands the rest of the telegram to
 * the layer that owns the destination object. The 5-byte header sits at dataOffset plus bOwnOffset
 * and is printed first. The offset passed on is bOwnOffset plus 5: a telegram with bOwnOffset 3
 * has its header at bytes 3 to 7 and its payload from byte 8. The logger range check runs before
 * the fixed-number switch, so it takes precedence if the two overlap. Destinations matching
 * neither produce only the header text, and only the logger path can change i32ColorEnum.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace TwoWireTools {
    public class ObjLayer {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ObjHeader {
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 u16ObjectIdDest;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 u16ObjectIdSrc;
            [MarshalAs(UnmanagedType.U1)]
            public Byte bSubNo;
            public override string ToString() {
                return TwoWirePlugin.sStructToString(this);
            }
        }
        
        public static String sAnalyse(GdcTelegram tGdcTelegram, byte bOwnOffset, ref Int32 i32ColorEnum) {
            ObjHeader tObjHeader = CommonHelper.ByteArrayToStruct<ObjHeader>(
                    tGdcTelegram.rawData.Skip(tGdcTelegram.dataOffset + bOwnOffset).Take(Marshal.SizeOf(typeof(ObjHeader))).ToArray());

            String sPlus = "#OBJ#: ";
            if (TwoWirePlugin.IsToolTip()) {
                sPlus += Environment.NewLine;
            }
            sPlus += tObjHeader.ToString();
            sPlus += "; ";
            if (TwoWirePlugin.IsToolTip()) {
                sPlus += Environment.NewLine;
            }

            if (tObjHeader.u16ObjectIdDest == TwoWirePlugin._loggerNode.GdcRangeLog.LowerRange) {
                // The header is passed on so LoggerLayer can choose between event and history
                // decoding by the same destination id.
                sPlus += LoggerLayer.sAnalyse(tGdcTelegram, tObjHeader, (Byte)(bOwnOffset + Marshal.SizeOf(typeof(ObjHeader))), ref i32ColorEnum);
            } else {
                switch (tObjHeader.u16ObjectIdDest) {
                    case 1791:
                    case 2814:
                    case 2815:
                    case 4863:
                        sPlus += DmLayer.sAnalyse(tGdcTelegram, (Byte)(bOwnOffset + Marshal.SizeOf(typeof(ObjHeader))));
                        break;
                    case 1300:
                    case 2324:
                    case 4372:
                        sPlus += BmLayer.sAnalyse(tGdcTelegram, (Byte)(bOwnOffset + Marshal.SizeOf(typeof(ObjHeader))));
                        break;
                    case 4491:
                        sPlus += LoggerLayer.sAnalyse(tGdcTelegram, tObjHeader, (Byte)(bOwnOffset + Marshal.SizeOf(typeof(ObjHeader))), ref i32ColorEnum);
                        break;
                    default:
                        break;
                }
            }
            return sPlus;
        }
    }
}
