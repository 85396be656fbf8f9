/*
 * Turns one parsed dictionary of string fields into a DeviceVariable. It validates the symbol,
 * converts the numeric and yes/no fields, and maps the type name to a type definition string. Any
 * failure, including a missing dictionary key, is logged and yields null instead of an exception.
 */
using JALDETO.Metamodel.DeviceVariable;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TwoWireTools
{
    public class DeviceVariableExt
    {
        public static DeviceVariable GetDdmDeviceVariable(Dictionary<string, string> parsedDeviceVariable)
        {
            DeviceVariable deviceVariable = new DeviceVariable
            {
            };
            // Only these three type names are accepted. Any other sType makes the lookup below
            // throw a KeyNotFoundException, which the catch turns into a null result.
            Dictionary<string, string> typeDefinitions = new Dictionary<string, string>
            {
                { "DdmFloatTs", "DdmDvFloatTs_t" },
                { "DdmFloat", "DdmDvFloat_t" },
                { "DdmDouble", "DdmDvDouble_t" },
            };

            try
            {
                // The pattern is anchored at both ends, so "motor_speed" matches. A value such as
                // "motor-speed" or an empty symbol fails and takes the throw branch.
                Regex regex = new Regex(@"(^[a-zA-Z0-9_]+$)");
                Match match = regex.Match(parsedDeviceVariable["sSymbol"]);
                if (match.Success)
                {
                    deviceVariable.Symbol = match.Groups[1].Value;
                }
                else
                {
                    throw new Exception("Device variable " + parsedDeviceVariable["sSymbol"] + " is missing or contains non-permitted characters.");
                }
                // A null or empty value stores -1 to mean no enum value assigned. A non-numeric
                // value makes int.Parse throw, which rejects the whole variable.
                if (!string.IsNullOrEmpty(parsedDeviceVariable["sSymbolValue"]))
                {
                    deviceVariable.SymbolValue = int.Parse(parsedDeviceVariable["sSymbolValue"]);
                }
                else
                {
                    deviceVariable.SymbolValue = -1;
                }
                deviceVariable.Label = parsedDeviceVariable["sName"];
                // An address that is not a number from 0 to 65535 leaves the property at its
                // default and raises no error.
                if (UInt16.TryParse(parsedDeviceVariable["sCyclicAddress"], out UInt16 cyclicAddress))
                {
                    deviceVariable.CyclicAddress = cyclicAddress;
                }
                if (UInt16.TryParse(parsedDeviceVariable["sAcyclicAddress"], out UInt16 acyclicAddress))
                {
                    deviceVariable.AcyclicAddress = acyclicAddress;
                }
                deviceVariable.ProducerNode = parsedDeviceVariable["sProducerNode"];
                deviceVariable.ProducerComponent = parsedDeviceVariable["sProducerComponent"];
                deviceVariable.TypeEnum = parsedDeviceVariable["sType"];
                deviceVariable.TypeDefinition = typeDefinitions[deviceVariable.TypeEnum];
                // Only the exact text "Yes" gives true, so "yes" or "YES" count as false.
                deviceVariable.IsSafe = parsedDeviceVariable["sSafetyRelated"].Equals("Yes");
                deviceVariable.IsBusMapped = parsedDeviceVariable["sBusMapped"].Equals("Yes");
                // Unlike the addresses, an empty or negative send gap throws here and rejects the
                // variable.
                deviceVariable.SendGap = uint.Parse(parsedDeviceVariable["sSendGap"]);
                deviceVariable.ActionPointer = parsedDeviceVariable["sActionPointer"];
                deviceVariable.SyntheticLogEvent = parsedDeviceVariable["sSyntheticEvent"];
                deviceVariable.BaseUnit = parsedDeviceVariable["sBaseUnit"];

                return deviceVariable;
            }
            catch (Exception ex)
            {
                // The caller in the meta model treats this null as an invalid variable and throws
                // with its symbol.
                LogHelper.log.Error(ex.Message, ex);
                return null;
            }
        }
    }
}
