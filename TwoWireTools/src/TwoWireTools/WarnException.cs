/*
 * Exception subclass carrying only a message, which callers can catch apart from other exceptions.
 */
using System;

namespace TwoWireTools
{
  public class WarnException : Exception
  {
    public WarnException(String sMessage) : base(sMessage)
    {

    }
  }
}
