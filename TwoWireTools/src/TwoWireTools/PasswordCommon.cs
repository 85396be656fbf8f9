/*
 * Data shapes for a password exchange: a header carrying protocol version, message size and
 * message type, a request naming a device serial number, and a response holding a list of string
 * pairs.
 */
using System;
using System.Collections.Generic;

namespace TwoWireTools
{
  public struct PasswordStruct
  {
    public UInt16 Service;
    public UInt16 Factory;
    public UInt16 GN;
    public UInt16 GNDens;
    public UInt16 GNDensFad;
    public UInt16 SIL;
    public UInt16 Reset;
  }

  public enum MessageType
  {
    MESSAGE,
    PASSWORD_REQUEST,
    PASSWORD_RESPONSE,
  }

  /// <summary>
  /// Marked Serializable so these structs can pass through .NET serializers.
  /// </summary>
  [Serializable()]
  public struct PasswordHeader
  {
    public UInt32 u32ProtocolVersion;
    public UInt32 u32MessageSize;
    public MessageType tMessageType;
  }

  [Serializable()]
  public struct PasswordRequest
  {
    public String sDeviceSerialNo;
    public String sCgNoProduction;
  }

  [Serializable()]
  public struct PasswordResponse
  {
    public List<Tuple<String, String>> tPasswordList;
  }
}
