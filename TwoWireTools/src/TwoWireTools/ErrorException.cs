/*
 * Message-only exception type that callers can catch separately from others.
 */
using System;

namespace TwoWireTools
{
    public class ErrorException : Exception
    {

        public ErrorException(string sMessage) : base(sMessage)
        {
        }
    }
}
