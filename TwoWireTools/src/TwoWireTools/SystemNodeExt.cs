/*
 * Turns one parsed MCU record from the data catalogue, a dictionary of string columns, into a
 * SystemNode protobuf message and validates it along the way. GetSystemNode reads fixed column
 * keys, checks labels, turns "x" markers into flags, parses numeric columns, and hands link lists
 * and GDC ranges to private helpers. The helpers signal bad input by throwing. GetSystemNode
 * catches every exception, logs it and returns null, so a caller gets either a fully filled node
 * or null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using JALDETO.Metamodel.System;

namespace TwoWireTools
{
    public class SystemNodeExt
    {
        public static readonly HashSet<UInt16> Gdc4Wire = new HashSet<UInt16>
        {
            2350,
            23557,
            23558,
            23561,
            25133,
            25134,
        };

        public static SystemNode GetSystemNode(Dictionary<string, string> parsedMcu)
        {
            try
            {
                SystemNode tSystemNode = new SystemNode();

                // Whole-string match of letters, digits and underscore with at least one
                // character, so empty or spaced labels fail.
                Regex tRegexLabel = new Regex(@"^[a-zA-Z0-9_]+$");

                // A missing key makes the indexer throw, and like every other failure here it ends
                // in the catch that returns null.
                if (tRegexLabel.IsMatch(parsedMcu["sShortLabel"]))
                {
                    tSystemNode.LabelShort = parsedMcu["sShortLabel"];
                }
                else
                {
                    throw new Exception("MCU short label " + parsedMcu["sShortLabel"] + " is missing or contains non-permitted characters");
                }
                if (tRegexLabel.IsMatch(parsedMcu["sLongLabel"]))
                {
                    tSystemNode.LabelLong = parsedMcu["sLongLabel"];
                }
                else
                {
                    throw new Exception("MCU long label " + parsedMcu["sLongLabel"] + " is missing or contains non-permitted characters");
                }

                // Only an exact, case-sensitive "x" sets a flag, so "X", "yes" or an empty string
                // all give false.
                tSystemNode.IsBmMaster = parsedMcu["sBmMaster"].Equals("x");
                tSystemNode.IsDmMaster = parsedMcu["sDmMaster"].Equals("x");
                tSystemNode.IsLogMaster = parsedMcu["sLoggerMaster"].Equals("x");
                tSystemNode.IsSafe = parsedMcu["sSafe"].Equals("x");

                // byte.Parse throws on non-numeric text and on values over 255, and the check
                // below narrows the accepted count to 0, 1 or 2.
                tSystemNode.NvramCount = byte.Parse(parsedMcu["sNvramCount"]);

                if(tSystemNode.NvramCount > 2)
                {
                    throw new Exception("NVRAM count of " + tSystemNode.NvramCount + " is not supported");
                }

                // UInt16.Parse accepts only 0 to 65535 and throws otherwise, which rejects the
                // node.
                tSystemNode.NvramVersion = UInt16.Parse(parsedMcu["sDmNvramLayoutVersion"]);
                tSystemNode.FlashVerion = UInt16.Parse(parsedMcu["sDmFlashLayoutVersion"]);

                // Link columns are comma-separated label lists, so "A, B" adds A and B.
                tSystemNode.PhysicalLink.AddRange(ConvertToNodeHashSet(parsedMcu["sPhysicalLink"]));
                tSystemNode.DataLink.AddRange(ConvertToNodeHashSet(parsedMcu["sDataLink"]));

                tSystemNode.GdcDmProtocol = UInt16.Parse(parsedMcu["sGdcDmProtocol"]);
                tSystemNode.GdcDmSilProtocol = UInt16.Parse(parsedMcu["sGdcDmProtocolSil"]);
                tSystemNode.GdcLogProtocol = UInt16.Parse(parsedMcu["sGdcLoggerProtocol"]);

                // Each range column is read twice, once per bound: "100-199" gives lower 100 and
                // upper 199, and an empty column gives 0 and 0.
                tSystemNode.GdcRangeDmGpd = new JALDETO.Metamodel.System.Range();
                tSystemNode.GdcRangeDmGpd.LowerRange = GetLowerRange(parsedMcu["sGdcRangeDmGpd"]);
                tSystemNode.GdcRangeDmGpd.UpperRange = GetUpperRange(parsedMcu["sGdcRangeDmGpd"]);

                tSystemNode.GdcRangeDmLpd = new JALDETO.Metamodel.System.Range();
                tSystemNode.GdcRangeDmLpd.LowerRange = GetLowerRange(parsedMcu["sGdcRangeDmLpd"]);
                tSystemNode.GdcRangeDmLpd.UpperRange = GetUpperRange(parsedMcu["sGdcRangeDmLpd"]);

                tSystemNode.GdcRangeDdm = new JALDETO.Metamodel.System.Range();
                tSystemNode.GdcRangeDdm.LowerRange = GetLowerRange(parsedMcu["sGdcRangeDdm"]);
                tSystemNode.GdcRangeDdm.UpperRange = GetUpperRange(parsedMcu["sGdcRangeDdm"]);

                tSystemNode.GdcRangeLog = new JALDETO.Metamodel.System.Range();
                tSystemNode.GdcRangeLog.LowerRange = GetLowerRange(parsedMcu["sGdcRangeLogger"]);
                tSystemNode.GdcRangeLog.UpperRange = GetUpperRange(parsedMcu["sGdcRangeLogger"]);

                tSystemNode.GdcRangeVoter = new JALDETO.Metamodel.System.Range();
                tSystemNode.GdcRangeVoter.LowerRange = GetLowerRange(parsedMcu["sGdcRangeVoter"]);
                tSystemNode.GdcRangeVoter.UpperRange = GetUpperRange(parsedMcu["sGdcRangeVoter"]);

                tSystemNode.GdcRangeGlue = new JALDETO.Metamodel.System.Range();
                tSystemNode.GdcRangeGlue.LowerRange = GetLowerRange(parsedMcu["sGdcRangeGlue"]);
                tSystemNode.GdcRangeGlue.UpperRange = GetUpperRange(parsedMcu["sGdcRangeGlue"]);

                tSystemNode.GdcRangeBl = new JALDETO.Metamodel.System.Range();
                tSystemNode.GdcRangeBl.LowerRange = GetLowerRange(parsedMcu["sGdcRangeBootloader"]);
                tSystemNode.GdcRangeBl.UpperRange = GetUpperRange(parsedMcu["sGdcRangeBootloader"]);

                return tSystemNode;
            }
            catch (Exception tE)
            {
                LogHelper.log.Error(tE.Message, tE);   
                // The exception is not rethrown, so null is the only failure signal the caller
                // gets.
                return null;
            }
        }

        /// <summary>
        /// Pieces of zero length are dropped by the split, so "A,,B" yields A and B. A piece made
        /// only of spaces, as in "A, ,B", survives the split, trims to empty, fails the pattern and
        /// throws. Repeated labels collapse, so "A,A" gives one entry.
        /// </summary>
        private static HashSet<string> ConvertToNodeHashSet(string sNodeSet)
        {
            //Split array and trim entries
            //Check chars
            Regex tRegexLabel = new Regex(@"^[a-zA-Z0-9_]+$");
            HashSet<string> tNodeHashSet = new HashSet<string>();
            foreach (string s in (sNodeSet.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                if (tRegexLabel.IsMatch(s.Trim()))
                {
                    tNodeHashSet.Add(s.Trim());
                }
                else
                {
                    throw new ErrorException("Node label is missing or contains non-permitted characters");
                }

            }
            return tNodeHashSet;
        }

        private static UInt16 GetLowerRange(string sRange)
        {
            // The pattern is not anchored, so the first digits-dash-digits run anywhere in the
            // string is used; "GDC 10-20" gives 10.
            Regex rx = new Regex(@"([0-9]+)\-([0-9]+)");
            Match tMatch = rx.Match(sRange);
            UInt16 tReVal = 0;
            // Empty input is not an error and yields 0.
            if (!string.IsNullOrEmpty(sRange))
            {
                if (tMatch.Success)
                {
                    // Group 1 is the number before the dash, and it must fit in UInt16 or Parse
                    // throws.
                    tReVal = UInt16.Parse(tMatch.Groups[1].Value);
                }
                else
                {
                    throw new ErrorException("GDC range " + sRange + " is invalid");
                }
            }
            return tReVal;
        }

        private static UInt16 GetUpperRange(string sRange)
        {
            // Uses the same pattern and rules as GetLowerRange but returns the number after the
            // dash.
            Regex rx = new Regex(@"([0-9]+)\-([0-9]+)");
            Match tMatch = rx.Match(sRange);
            UInt16 tReVal = 0;
            if (!string.IsNullOrEmpty(sRange))
            {
                if (tMatch.Success)
                {
                    // "300-70000" fails here because 70000 exceeds UInt16, even though
                    // GetLowerRange accepts the same text and returns 300.
                    tReVal = UInt16.Parse(tMatch.Groups[2].Value);
                }
                else
                {
                    throw new ErrorException("GDC range " + sRange + " is invalid");
                }
            }
            return tReVal;
        }
    }
}
