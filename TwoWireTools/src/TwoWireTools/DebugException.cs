/*
 * Message-only exception type that callers can catch separately from others.
 */
using System;

namespace TwoWireTools
{

public class DebugException : Exception
{

    public DebugException(string sMessage) : base(sMessage)
    {
    }
}

}
