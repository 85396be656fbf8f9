/*
 * Derives from ParameterExt and adds no members of its own.
 */
using JALDETO.Metamodel.Parameter;
using JALDETO.Metamodel.Enum;

namespace TwoWireTools
{
    public class ParameterInvalidExt : ParameterExt
    {
    }
}
