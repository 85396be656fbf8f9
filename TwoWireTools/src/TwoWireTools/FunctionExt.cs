/*
 * Turns one parsed data-catalogue row, a string dictionary keyed by fields such as "sName",
 * "sStatus" and "sElementName", into a RemoteFunction. Fields are checked and normalized in a
 * fixed order, so the first failing check decides which message is logged. Rejections are
 * signalled by throwing DebugException, WarnException or ErrorException; the catch blocks at the
 * end log each one at its matching severity and return null, so callers only test for null. The
 * type mapping table also decides whether a single argument's type is kept as written.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JALDETO.Metamodel.RemoteFunction;
using JALDETO.Metamodel.Enum;

namespace TwoWireTools
{
    /// <summary>
    /// Holds only static members and carries no instance state.
    /// </summary>
    public class FunctionExt
    {
        // Mapping between data types used in the data catalogue and gdc-toolbox
        public static readonly Dictionary<string, string> mappingTypeDataCatalog2GdcToolbox = new Dictionary<string, string>()
        {
            {"double","real64"},
            {"int8_t","int8"},
            {"int16_t","int16"},
            {"int32_t","int32"},
            {"float","real32"},
            {"uint8_t","uint8"},
            {"uint16_t","uint16"},
            {"uint32_t","uint32"},
            {"void","uint8"}
        };

        /// <summary>
        /// A row missing one of the looked-up keys raises a dictionary exception that none of the
        /// three catch blocks handles, so it reaches the caller instead of becoming null.
        /// </summary>
        public static RemoteFunction GetRemoteFunction(Dictionary<string, string> parsedFunction)
        {

            try
            {
                RemoteFunction remoteFunction = new RemoteFunction();
                // Shared by both TryParse calls; TryParse writes 0 into it when parsing fails, and
                // values outside 0..65535 fail.
                ushort result = 0;

                // Set regex values for proper function extraction of different parameters
                Regex functionRegex1 = new Regex(@"([a-zA-Z0-9_\*]+)\s([a-zA-Z0-9_]+)\(\s?([a-zA-Z0-9_]+)\s?([a-zA-Z0-9_]*)\s?\)");
                // functionRegex2 matches two typed arguments, e.g. "uint8_t SetMode(uint8_t mode,
                // uint16_t val)" gives group 1 "uint8_t", group 2 "SetMode", groups 3 and 5 the
                // argument types and groups 4 and 6 the names. functionRegex1 takes one argument
                // with an optional name, e.g. "int32_t GetX( void )" gives group 3 "void" and an
                // empty group 4. Neither pattern is anchored, so a match may start inside the
                // string.
                Regex functionRegex2 = new Regex(@"([a-zA-Z0-9_\*]+)\s([a-zA-Z0-9_]+)\(\s?([a-zA-Z0-9_]+)\s([a-zA-Z0-9_]*)\s?,\s?([a-zA-Z0-9_]+)\s([a-zA-Z0-9_]*)\s?\)");

                // set function name
                if (parsedFunction["sName"].Length > 0)
                    remoteFunction.Label = parsedFunction["sName"].Replace(" & ", " and ");
                else
                    throw new ErrorException("Function name is missing or contains non-permitted characters");

                // ignore functions that are not DM implemented
                if (!parsedFunction["sStatus"].Equals("DM implemented"))
                    throw new DebugException("Function " + remoteFunction.Label + " is ignored because it is not \"DM implemented\"");

                // Check if gdc number is a number
                if (UInt16.TryParse(parsedFunction["sGdcObjectNumber"], out result))
                    remoteFunction.GdcObjectNumber = result;
                else
                    throw new DebugException("Function " + remoteFunction.Label + " has no GDC object number");

                // Set deprecated flag if data type is TBD
                if (parsedFunction["sDataType"] == "TBD")
                    remoteFunction.IsDeprecated = true;
                else
                    remoteFunction.IsDeprecated = false;

                // Check if gdc sub-number is a number
                if (UInt16.TryParse(parsedFunction["sGdcObjectSubNumber"], out result))
                    remoteFunction.GdcObjectSubNumber = result;
                else
                    remoteFunction.GdcObjectSubNumber = 0;

                // return value and prototype
                Match functionRegex1match = functionRegex1.Match(parsedFunction["sElementName"]);
                // Both matches are computed first, but the one-argument pattern wins whenever it
                // succeeds.
                Match functionRegex2match = functionRegex2.Match(parsedFunction["sElementName"]);
                if (functionRegex1match.Success)
                {
                    remoteFunction.ReturnType = functionRegex1match.Groups[1].Value;
                    remoteFunction.FunctionName = functionRegex1match.Groups[2].Value;

                    // A single argument type is stored only if it is a key of the mapping table,
                    // so "bool" is recorded as "uint8_t" while "void" stays "void".
                    if (mappingTypeDataCatalog2GdcToolbox.ContainsKey(functionRegex1match.Groups[3].Value))
                        remoteFunction.ArgumentTypes.Add(functionRegex1match.Groups[3].Value);
                    else
                        remoteFunction.ArgumentTypes.Add("uint8_t");
                }
                else if (functionRegex2match.Success)
                {
                    remoteFunction.ReturnType = functionRegex2match.Groups[1].Value;
                    remoteFunction.FunctionName = functionRegex2match.Groups[2].Value;
                    // In the two-argument case the types are added as written, with no check
                    // against the mapping table.
                    remoteFunction.ArgumentTypes.Add(functionRegex2match.Groups[3].Value);
                    remoteFunction.ArgumentTypes.Add(functionRegex2match.Groups[5].Value);
                }
                else
                    throw new DebugException("Function " + remoteFunction.Label + " is ignored because it has an invalid prototype (" + parsedFunction["sElementName"] + ")");


                // set description
                if (parsedFunction["sDescription"].Length > 0)
                    remoteFunction.Description = parsedFunction["sDescription"].Replace(" & ", " and ").Replace("\"", "");
                else
                    throw new ErrorException("Function " + remoteFunction.Label + " has no description");

                // set component
                if (parsedFunction["sSender"].Length > 0)
                    remoteFunction.Component = parsedFunction["sSender"];
                else
                    throw new ErrorException("Function " + remoteFunction.FunctionName + " has no owner component");

                // set dm node
                remoteFunction.SystemNode = parsedFunction["sNode"];
                // The node text later becomes the prefix of the lookup keys: "Sensor" becomes
                // "Sens" and "Support" becomes "Supp", and any other value passes through
                // unchanged.
                switch (remoteFunction.SystemNode)
                {
                    case "Sensor": { remoteFunction.SystemNode = "Sens"; break; }
                    case "Support": { remoteFunction.SystemNode = "Supp"; break; }
                    default: break;
                }

                // set dm function access level
                switch (parsedFunction["sAccessLevel"])
                {
                    case "USER": { remoteFunction.AccessLevel = AccessLevel.User; break; }
                    case "OPERATOR": { remoteFunction.AccessLevel = AccessLevel.Operator; break; }
                    case "EXPERT": { remoteFunction.AccessLevel = AccessLevel.Expert; break; }
                    case "SERVICE": { remoteFunction.AccessLevel = AccessLevel.Service; break; }
                    case "FACTORY": { remoteFunction.AccessLevel = AccessLevel.Factory; break; }
                    // The match is case-sensitive, so "user" or an empty value ends here and the
                    // row is logged as an error.
                    default: throw new ErrorException("Remote function " + remoteFunction.FunctionName + ": Access level is empty or unknown.");
                }

                // check header
                if (string.IsNullOrEmpty(parsedFunction["sInclude"]))
                    throw new WarnException("Function " + remoteFunction.FunctionName + " has no include header");
                else
                    remoteFunction.IncludeHeader = parsedFunction["sInclude"];

                // return parsed function
                return remoteFunction;
            }
            catch (DebugException ex)
            {
                // Debug level covers the rows that are skipped: not "DM implemented", no numeric
                // GDC object number, or a prototype that neither pattern matches.
                LogHelper.log.Debug(ex.Message, ex);
                return null;
            }
            catch (WarnException ex)
            {
                // Only a missing include header reaches this branch.
                LogHelper.log.Warn(ex.Message, ex);
                return null;
            }
            catch (ErrorException ex)
            {
                // Error level covers a missing name, description or owner component and an unknown
                // access level.
                LogHelper.log.Error(ex.Message, ex);
                return null;
            }
        }
    }
}
