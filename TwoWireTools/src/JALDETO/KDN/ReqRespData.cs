/*
 * Holds one request or response exchanged with a field device: a KdnID naming the bus and device,
 * a protocol, a sequence number, a raw byte payload and an expected timeout. It reads and writes
 * itself in the protobuf binary format. WriteTo and CalculateSize walk the fields in the same
 * order and skip the same default values, so the size always matches the bytes written. The two
 * MergeFrom overloads fill an instance either from another instance or from a stream. The copy
 * constructor, Equals and GetHashCode treat KdnID as a nested value, not as a shared reference.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
namespace JALDETO.KDN {
  public sealed class ReqRespData : pb::IMessage<ReqRespData> {
    /// <summary>
    /// The parser's factory builds a fresh empty ReqRespData, which is then filled through
    /// MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<ReqRespData> _parser = new pb::MessageParser<ReqRespData>(() => new ReqRespData());
    private pb::UnknownFieldSet _unknownFields;
    public const int KdnIDFieldNumber = 1;
    private global::JALDETO.KDN.KdnID kdnID_;
    public const int ProtocolIDFieldNumber = 2;
    private global::JALDETO.Protocol.ProtocolID protocolID_;
    public const int SequenceNumberFieldNumber = 3;
    private long sequenceNumber_;
    public const int BufferFieldNumber = 4;
    /// <summary>
    /// Starts as ByteString.Empty instead of null, so Buffer.Length can be read without a null
    /// check everywhere below.
    /// </summary>
    private pb::ByteString buffer_ = pb::ByteString.Empty;
    public const int ExpectedTimeoutFieldNumber = 5;
    private int expectedTimeout_;

    public static pb::MessageParser<ReqRespData> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Uses the second message type of the data-transfer file descriptor; that index must follow
      // the order of messages in that descriptor.
      get { return global::JALDETO.KDN.KdnDataTransferReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReqRespData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReqRespData(ReqRespData other) : this() {
      // KdnID is cloned so the copy owns its own nested message, while Buffer is shared because
      // ByteString cannot be changed.
      KdnID = other.kdnID_ != null ? other.KdnID.Clone() : null;
      protocolID_ = other.protocolID_;
      sequenceNumber_ = other.sequenceNumber_;
      Buffer = other.Buffer;
      expectedTimeout_ = other.expectedTimeout_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReqRespData Clone() {
      return new ReqRespData(this);
    }

    public KdnID KdnID {
      get { return kdnID_; }
      set {
        kdnID_ = value;
      }
    }

    public global::JALDETO.Protocol.ProtocolID ProtocolID {
      get { return protocolID_; }
      set {
        protocolID_ = value;
      }
    }

    public long SequenceNumber {
      get { return sequenceNumber_; }
      set {
        sequenceNumber_ = value;
      }
    }

    public pb::ByteString Buffer {
      get { return buffer_; }
      set {
        // Null is rejected here with an ArgumentNullException, which keeps Buffer non-null.
        buffer_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public int ExpectedTimeout {
      get { return expectedTimeout_; }
      set {
        expectedTimeout_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ReqRespData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ReqRespData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals compares the nested KdnID by value and counts two null ids as equal.
      if (!object.Equals(KdnID, other.KdnID)) return false;
      if (ProtocolID != other.ProtocolID) return false;
      if (SequenceNumber != other.SequenceNumber) return false;
      if (Buffer != other.Buffer) return false;
      if (ExpectedTimeout != other.ExpectedTimeout) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only fields holding non-default values add to the hash, so for example SequenceNumber 0
      // leaves the hash unchanged, just as WriteTo leaves it out.
      if (kdnID_ != null) hash ^= KdnID.GetHashCode();
      if (ProtocolID != 0) hash ^= ProtocolID.GetHashCode();
      if (SequenceNumber != 0L) hash ^= SequenceNumber.GetHashCode();
      if (Buffer.Length != 0) hash ^= Buffer.GetHashCode();
      if (ExpectedTimeout != 0) hash ^= ExpectedTimeout.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (kdnID_ != null) {
        // Each tag is the field number shifted left by three bits plus the wire type; 10 is field
        // 1, length-delimited (1<<3|2).
        output.WriteRawTag(10);
        output.WriteMessage(KdnID);
      }
      if (ProtocolID != 0) {
        // 16 is field 2 as a varint (2<<3|0), so the enum goes out as its integer value.
        output.WriteRawTag(16);
        output.WriteEnum((int) ProtocolID);
      }
      if (SequenceNumber != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(SequenceNumber);
      }
      if (Buffer.Length != 0) {
        // 34 is field 4, length-delimited (4<<3|2): the length comes first, then the raw bytes.
        output.WriteRawTag(34);
        output.WriteBytes(Buffer);
      }
      if (ExpectedTimeout != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(ExpectedTimeout);
      }
      if (_unknownFields != null) {
        // Fields this type does not know, kept while parsing, are written back so they survive a
        // read–write round trip.
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (kdnID_ != null) {
        // The 1 counts the tag byte, because every tag here is below 128 and fits in one varint
        // byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(KdnID);
      }
      if (ProtocolID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ProtocolID);
      }
      if (SequenceNumber != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SequenceNumber);
      }
      if (Buffer.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Buffer);
      }
      if (ExpectedTimeout != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ExpectedTimeout);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ReqRespData other) {
      if (other == null) {
        return;
      }
      // The nested id is merged field by field rather than replaced, creating an empty one first
      // if this instance has none.
      if (other.kdnID_ != null) {
        if (kdnID_ == null) {
          KdnID = new global::JALDETO.KDN.KdnID();
        }
        KdnID.MergeFrom(other.KdnID);
      }
      // A default value in other never clears a value already set here; for example SequenceNumber
      // 0 in other keeps this instance's number.
      if (other.ProtocolID != 0) {
        ProtocolID = other.ProtocolID;
      }
      if (other.SequenceNumber != 0L) {
        SequenceNumber = other.SequenceNumber;
      }
      if (other.Buffer.Length != 0) {
        Buffer = other.Buffer;
      }
      if (other.ExpectedTimeout != 0) {
        ExpectedTimeout = other.ExpectedTimeout;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags that match no case are stored instead of dropped, so newer fields pass through
            // unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // A second field-1 entry in the stream merges into the existing KdnID instead of
            // replacing it.
            if (kdnID_ == null) {
              KdnID = new global::JALDETO.KDN.KdnID();
            }
            input.ReadMessage(KdnID);
            break;
          }
          case 16: {
            ProtocolID = (global::JALDETO.Protocol.ProtocolID) input.ReadEnum();
            break;
          }
          case 24: {
            SequenceNumber = input.ReadInt64();
            break;
          }
          case 34: {
            Buffer = input.ReadBytes();
            break;
          }
          case 40: {
            ExpectedTimeout = input.ReadInt32();
            break;
          }
        }
      }
    }
  }
}
#endregion

#endregion Designer generated code
