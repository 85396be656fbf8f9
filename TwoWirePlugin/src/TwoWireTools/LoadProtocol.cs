/*
 * Formats a telegram as load text: the object number selects the label (26112 Supp, 32256 Main,
 * anything else Unknown) and the byte at dataOffset is shown as the percentage, e.g. "Load (Main):
 * 75%".
 */
using System;

namespace TwoWireTools {
    class LoadProtocol {
        public static String sAnalyse(GdcTelegram tGdcTelegram) {
            String sPlus = "Load ";

            switch (tGdcTelegram.objectNo) {
                case 26112:
                    sPlus += "(Supp): ";
                    break;
                case 32256:
                    sPlus += "(Main): ";
                    break;
                default:
                    sPlus += "(Unknown): ";
                    break;
            }
            Byte loadPercent = tGdcTelegram.rawData[tGdcTelegram.dataOffset + 0];
            sPlus += loadPercent + "%";
            return sPlus;
        }
    }
}
