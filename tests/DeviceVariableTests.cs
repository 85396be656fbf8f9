/*
 * Checks the device variables built from the shared Excel catalogue fixture: their order with
 * producer node, symbol and type definition, then each mapped field of one variable.
 */
using System.Linq;
using Xunit;

namespace TwoWireTools.Tests
{
    public class DeviceVariableTests
    {
        [Fact]
        public void DeviceVariablesAreTakenPerSystemNode()
        {
            var variables = Catalogues.Excel.Value.DeviceVariable.DeviceVariableMetaModel.DeviceVariables;
            Assert.Equal(new[] { "Main DV_PRESS DdmDvFloat_t", "Sens DV_TEMP DdmDvFloatTs_t", "Sens DV_LEVEL DdmDvDouble_t" },
                variables.Select(v => v.ProducerNode + " " + v.Symbol + " " + v.TypeDefinition));
            // Index 1 is the Sens DV_TEMP entry from the order asserted above.
            var temp = variables[1];
            Assert.Equal(new object[] { 0, "Temperature", 10u, 3100u, true, true, 100u, "vOnTemp", "CLOG_EV_TEMP_HIGH", "degC", "Meas" },
                new object[] { temp.SymbolValue, temp.Label, temp.CyclicAddress, temp.AcyclicAddress, temp.IsSafe, temp.IsBusMapped,
                    temp.SendGap, temp.ActionPointer, temp.SyntheticLogEvent, temp.BaseUnit, temp.ProducerComponent });
            // The third variable's CyclicAddress is 0, unlike the 10 of the second.
            Assert.Equal(0u, variables[2].CyclicAddress);
        }
    }
}
