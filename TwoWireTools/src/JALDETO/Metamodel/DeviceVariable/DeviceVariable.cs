/*
 * Defines two protocol-buffer messages: one device variable with fifteen scalar fields, and a
 * model that holds an ordered list of them. Parsing goes through the static Parser, which builds a
 * fresh instance and fills it via MergeFrom(CodedInputStream). CalculateSize and WriteTo walk the
 * fields in field-number order and skip any field that holds its default (empty string, zero or
 * false). Equals and GetHashCode use the same fields plus the unknown-field set. The list message
 * reads and writes each element through a codec bound to the device variable's parser, so the
 * element format is defined in one place.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.DeviceVariable {

  #region Messages
  /// <summary>
  /// One device variable as a flat proto3 message. Every field has a default ("" or 0 or false)
  /// that is indistinguishable from "not set", both on the wire and in MergeFrom.
  /// </summary>
  public sealed class DeviceVariable : pb::IMessage<DeviceVariable> {
    /// <summary>
    /// Shared, stateless parser; each parse call constructs a new instance with the parameterless
    /// constructor and merges the input into it.
    /// </summary>
    private static readonly pb::MessageParser<DeviceVariable> _parser = new pb::MessageParser<DeviceVariable>(() => new DeviceVariable());
    /// <summary>
    /// Holds tags the switch in MergeFrom does not recognize; stays null until the first such tag
    /// arrives, which is why every use below checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<DeviceVariable> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message type in the file descriptor; reordering the
      // message types there would bind the wrong descriptor.
      get { return global::JALDETO.Metamodel.DeviceVariable.DeviceVariableReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public DeviceVariable() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public DeviceVariable(DeviceVariable other) : this() {
      // Field-by-field copy; strings are immutable in .NET, so sharing the references cannot let
      // one instance change the other.
      symbol_ = other.symbol_;
      symbolValue_ = other.symbolValue_;
      label_ = other.label_;
      isSafe_ = other.isSafe_;
      isBusMapped_ = other.isBusMapped_;
      cyclicAddress_ = other.cyclicAddress_;
      acyclicAddress_ = other.acyclicAddress_;
      sendGap_ = other.sendGap_;
      producerNode_ = other.producerNode_;
      producerComponent_ = other.producerComponent_;
      typeEnum_ = other.typeEnum_;
      typeDefinition_ = other.typeDefinition_;
      actionPointer_ = other.actionPointer_;
      syntheticLogEvent_ = other.syntheticLogEvent_;
      baseUnit_ = other.baseUnit_;
      // Unknown fields are cloned rather than shared, so merging new unknown data into the copy
      // leaves the source unchanged.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public DeviceVariable Clone() {
      // Returns a copy via the copy constructor, so editing the clone never alters this instance.
      return new DeviceVariable(this);
    }

    public const int SymbolFieldNumber = 1;
    /// <summary>
    /// Starts as "" rather than null, so the Length checks in WriteTo, CalculateSize and
    /// GetHashCode never meet a null.
    /// </summary>
    private string symbol_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Symbol {
      get { return symbol_; }
      set {
        // Rejects null with an exception, keeping the non-null invariant that every other method
        // relies on; use "" to clear the field.
        symbol_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int SymbolValueFieldNumber = 2;
    /// <summary>
    /// Signed int32 on the wire: a negative value is sign-extended and always costs ten varint
    /// bytes.
    /// </summary>
    private int symbolValue_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int SymbolValue {
      get { return symbolValue_; }
      set {
        symbolValue_ = value;
      }
    }

    public const int LabelFieldNumber = 3;
    private string label_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Label {
      get { return label_; }
      set {
        label_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int IsSafeFieldNumber = 4;
    private bool isSafe_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool IsSafe {
      get { return isSafe_; }
      set {
        isSafe_ = value;
      }
    }

    public const int IsBusMappedFieldNumber = 5;
    private bool isBusMapped_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool IsBusMapped {
      get { return isBusMapped_; }
      set {
        isBusMapped_ = value;
      }
    }

    public const int CyclicAddressFieldNumber = 6;
    private uint cyclicAddress_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint CyclicAddress {
      get { return cyclicAddress_; }
      set {
        cyclicAddress_ = value;
      }
    }

    public const int AcyclicAddressFieldNumber = 7;
    private uint acyclicAddress_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint AcyclicAddress {
      get { return acyclicAddress_; }
      set {
        acyclicAddress_ = value;
      }
    }

    public const int SendGapFieldNumber = 8;
    /// <summary>
    /// Backs SendGap, field number 8.
    /// </summary>
    private uint sendGap_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint SendGap {
      get { return sendGap_; }
      set {
        sendGap_ = value;
      }
    }

    public const int ProducerNodeFieldNumber = 9;
    /// <summary>
    /// Backs ProducerNode, field number 9.
    /// </summary>
    private string producerNode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string ProducerNode {
      get { return producerNode_; }
      set {
        producerNode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ProducerComponentFieldNumber = 10;
    private string producerComponent_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string ProducerComponent {
      get { return producerComponent_; }
      set {
        producerComponent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int TypeEnumFieldNumber = 11;
    private string typeEnum_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string TypeEnum {
      get { return typeEnum_; }
      set {
        typeEnum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int TypeDefinitionFieldNumber = 12;
    private string typeDefinition_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string TypeDefinition {
      get { return typeDefinition_; }
      set {
        typeDefinition_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ActionPointerFieldNumber = 13;
    private string actionPointer_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string ActionPointer {
      get { return actionPointer_; }
      set {
        actionPointer_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int SyntheticLogEventFieldNumber = 14;
    private string syntheticLogEvent_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string SyntheticLogEvent {
      get { return syntheticLogEvent_; }
      set {
        syntheticLogEvent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int BaseUnitFieldNumber = 15;
    private string baseUnit_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string BaseUnit {
      get { return baseUnit_; }
      set {
        baseUnit_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // A non-DeviceVariable argument becomes null through "as" and so compares unequal.
      return Equals(other as DeviceVariable);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(DeviceVariable other) {
      // A null argument is never equal, which also keeps the field reads below from dereferencing
      // null.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same reference is equal without comparing fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Strings compare by ordinal value with !=, so case and whitespace differences make two
      // variables unequal.
      if (Symbol != other.Symbol) return false;
      if (SymbolValue != other.SymbolValue) return false;
      if (Label != other.Label) return false;
      if (IsSafe != other.IsSafe) return false;
      if (IsBusMapped != other.IsBusMapped) return false;
      if (CyclicAddress != other.CyclicAddress) return false;
      if (AcyclicAddress != other.AcyclicAddress) return false;
      if (SendGap != other.SendGap) return false;
      if (ProducerNode != other.ProducerNode) return false;
      if (ProducerComponent != other.ProducerComponent) return false;
      if (TypeEnum != other.TypeEnum) return false;
      if (TypeDefinition != other.TypeDefinition) return false;
      if (ActionPointer != other.ActionPointer) return false;
      if (SyntheticLogEvent != other.SyntheticLogEvent) return false;
      if (BaseUnit != other.BaseUnit) return false;
      // Unknown fields take part in equality: two variables with identical known fields but
      // different unrecognized input are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so an all-default instance hashes to 1.
      // Example: only SymbolValue = 5 set gives 1 ^ 5 = 4.
      int hash = 1;
      // Skipping empty strings keeps the hash consistent with Equals, because a default field
      // contributes nothing on either side.
      if (Symbol.Length != 0) hash ^= Symbol.GetHashCode();
      if (SymbolValue != 0) hash ^= SymbolValue.GetHashCode();
      if (Label.Length != 0) hash ^= Label.GetHashCode();
      // Only true is mixed in; false is the default and is skipped like the other defaults.
      if (IsSafe != false) hash ^= IsSafe.GetHashCode();
      if (IsBusMapped != false) hash ^= IsBusMapped.GetHashCode();
      if (CyclicAddress != 0) hash ^= CyclicAddress.GetHashCode();
      if (AcyclicAddress != 0) hash ^= AcyclicAddress.GetHashCode();
      if (SendGap != 0) hash ^= SendGap.GetHashCode();
      if (ProducerNode.Length != 0) hash ^= ProducerNode.GetHashCode();
      if (ProducerComponent.Length != 0) hash ^= ProducerComponent.GetHashCode();
      if (TypeEnum.Length != 0) hash ^= TypeEnum.GetHashCode();
      if (TypeDefinition.Length != 0) hash ^= TypeDefinition.GetHashCode();
      if (ActionPointer.Length != 0) hash ^= ActionPointer.GetHashCode();
      if (SyntheticLogEvent.Length != 0) hash ^= SyntheticLogEvent.GetHashCode();
      if (BaseUnit.Length != 0) hash ^= BaseUnit.GetHashCode();
      // Unknown fields are mixed in as well, matching their role in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // Renders the message as JSON for debugging; it is not the binary wire form written by
      // WriteTo.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Defaults are not written, so a variable with every field at its default serializes to zero
      // bytes apart from unknown fields.
      if (Symbol.Length != 0) {
        // Raw tag = field number shifted left by three, OR wire type: (1 << 3) | 2 = 10 marks
        // field 1 as length-delimited. The tag values here must match the cases in
        // MergeFrom(CodedInputStream).
        output.WriteRawTag(10);
        output.WriteString(Symbol);
      }
      if (SymbolValue != 0) {
        // (2 << 3) | 0 = 16: field 2 as a varint. The bool and uint32 fields below use the same
        // varint wire type, e.g. field 4 gives 32 and field 8 gives 64.
        output.WriteRawTag(16);
        output.WriteInt32(SymbolValue);
      }
      if (Label.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Label);
      }
      // Written only when true, so a reader that finds no tag for field 4 reads it as false.
      if (IsSafe != false) {
        output.WriteRawTag(32);
        output.WriteBool(IsSafe);
      }
      if (IsBusMapped != false) {
        output.WriteRawTag(40);
        output.WriteBool(IsBusMapped);
      }
      if (CyclicAddress != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(CyclicAddress);
      }
      if (AcyclicAddress != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(AcyclicAddress);
      }
      if (SendGap != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(SendGap);
      }
      if (ProducerNode.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(ProducerNode);
      }
      if (ProducerComponent.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(ProducerComponent);
      }
      if (TypeEnum.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(TypeEnum);
      }
      if (TypeDefinition.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(TypeDefinition);
      }
      if (ActionPointer.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(ActionPointer);
      }
      if (SyntheticLogEvent.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(SyntheticLogEvent);
      }
      if (BaseUnit.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(BaseUnit);
      }
      // Unknown fields go last, after all known fields, so unrecognized data read earlier is
      // written back out.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Must add up to exactly what WriteTo emits, since callers size buffers from this value; any
      // field added to WriteTo needs the same condition here.
      int size = 0;
      if (Symbol.Length != 0) {
        // Every field number is at most 15, so each tag takes one byte. Example: Symbol "ab" costs
        // 1 tag byte + 1 length byte + 2 UTF-8 bytes = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Symbol);
      }
      if (SymbolValue != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SymbolValue);
      }
      if (Label.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Label);
      }
      if (IsSafe != false) {
        // One tag byte plus one varint byte, because true is encoded as 1.
        size += 1 + 1;
      }
      if (IsBusMapped != false) {
        size += 1 + 1;
      }
      if (CyclicAddress != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CyclicAddress);
      }
      if (AcyclicAddress != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(AcyclicAddress);
      }
      if (SendGap != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SendGap);
      }
      if (ProducerNode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProducerNode);
      }
      if (ProducerComponent.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProducerComponent);
      }
      if (TypeEnum.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TypeEnum);
      }
      if (TypeDefinition.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TypeDefinition);
      }
      if (ActionPointer.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ActionPointer);
      }
      if (SyntheticLogEvent.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SyntheticLogEvent);
      }
      if (BaseUnit.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(BaseUnit);
      }
      if (_unknownFields != null) {
        // Unknown fields count toward the size, matching their write at the end of WriteTo.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(DeviceVariable other) {
      // Merging null is a no-op rather than an error.
      if (ReferenceEquals(other, null)) {
        return;
      }
      // Only non-default values overwrite, so merging cannot reset a field to "", 0 or false.
      // Example: this.Symbol "a" merged with other.Symbol "" keeps "a".
      if (other.Symbol.Length != 0) {
        Symbol = other.Symbol;
      }
      if (other.SymbolValue != 0) {
        SymbolValue = other.SymbolValue;
      }
      if (other.Label.Length != 0) {
        Label = other.Label;
      }
      // A false in the source never clears a true here; only true is copied.
      if (other.IsSafe != false) {
        IsSafe = other.IsSafe;
      }
      if (other.IsBusMapped != false) {
        IsBusMapped = other.IsBusMapped;
      }
      if (other.CyclicAddress != 0) {
        CyclicAddress = other.CyclicAddress;
      }
      if (other.AcyclicAddress != 0) {
        AcyclicAddress = other.AcyclicAddress;
      }
      if (other.SendGap != 0) {
        SendGap = other.SendGap;
      }
      if (other.ProducerNode.Length != 0) {
        ProducerNode = other.ProducerNode;
      }
      if (other.ProducerComponent.Length != 0) {
        ProducerComponent = other.ProducerComponent;
      }
      if (other.TypeEnum.Length != 0) {
        TypeEnum = other.TypeEnum;
      }
      if (other.TypeDefinition.Length != 0) {
        TypeDefinition = other.TypeDefinition;
      }
      if (other.ActionPointer.Length != 0) {
        ActionPointer = other.ActionPointer;
      }
      if (other.SyntheticLogEvent.Length != 0) {
        SyntheticLogEvent = other.SyntheticLogEvent;
      }
      if (other.BaseUnit.Length != 0) {
        BaseUnit = other.BaseUnit;
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; a field seen twice is
      // simply assigned again, so the last value read wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognized tags are stored instead of dropped, so the bytes survive a later
            // WriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // Tag 10 is field 1, length-delimited; the case values mirror the raw tags written by
          // WriteTo.
          case 10: {
            Symbol = input.ReadString();
            break;
          }
          // Tag 16 is field 2 as a varint; a tag with the right field number but another wire type
          // falls to the default case and is kept as unknown.
          case 16: {
            SymbolValue = input.ReadInt32();
            break;
          }
          case 26: {
            Label = input.ReadString();
            break;
          }
          case 32: {
            IsSafe = input.ReadBool();
            break;
          }
          case 40: {
            IsBusMapped = input.ReadBool();
            break;
          }
          case 48: {
            CyclicAddress = input.ReadUInt32();
            break;
          }
          case 56: {
            AcyclicAddress = input.ReadUInt32();
            break;
          }
          case 64: {
            SendGap = input.ReadUInt32();
            break;
          }
          case 74: {
            ProducerNode = input.ReadString();
            break;
          }
          case 82: {
            ProducerComponent = input.ReadString();
            break;
          }
          case 90: {
            TypeEnum = input.ReadString();
            break;
          }
          case 98: {
            TypeDefinition = input.ReadString();
            break;
          }
          case 106: {
            ActionPointer = input.ReadString();
            break;
          }
          case 114: {
            SyntheticLogEvent = input.ReadString();
            break;
          }
          case 122: {
            BaseUnit = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Ordered collection of device variables; its only known field is the repeated list at field
  /// number 1.
  /// </summary>
  public sealed class MetaModel : pb::IMessage<MetaModel> {
    private static readonly pb::MessageParser<MetaModel> _parser = new pb::MessageParser<MetaModel>(() => new MetaModel());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<MetaModel> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 binds this class to the second message type in the same file descriptor that
      // DeviceVariable uses at index 0.
      get { return global::JALDETO.Metamodel.DeviceVariable.DeviceVariableReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public MetaModel() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public MetaModel(MetaModel other) : this() {
      // The list is cloned, so adding to or removing from the copy's list leaves the source's list
      // unchanged.
      deviceVariables_ = other.deviceVariables_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public MetaModel Clone() {
      return new MetaModel(this);
    }

    public const int DeviceVariablesFieldNumber = 1;
    /// <summary>
    /// One codec shared by all instances: tag 10 (field 1, length-delimited) for writing and the
    /// DeviceVariable parser for reading each element.
    /// </summary>
    private static readonly pb::FieldCodec<global::JALDETO.Metamodel.DeviceVariable.DeviceVariable> _repeated_deviceVariables_codec
        = pb::FieldCodec.ForMessage(10, global::JALDETO.Metamodel.DeviceVariable.DeviceVariable.Parser);
    /// <summary>
    /// Readonly and created up front, so DeviceVariables is never null; callers change the list in
    /// place because there is no setter.
    /// </summary>
    private readonly pbc::RepeatedField<global::JALDETO.Metamodel.DeviceVariable.DeviceVariable> deviceVariables_ = new pbc::RepeatedField<global::JALDETO.Metamodel.DeviceVariable.DeviceVariable>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::JALDETO.Metamodel.DeviceVariable.DeviceVariable> DeviceVariables {
      get { return deviceVariables_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as MetaModel);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(MetaModel other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // List equality compares elements in order with DeviceVariable.Equals, so the same variables
      // in another order are unequal.
      if(!deviceVariables_.Equals(other.deviceVariables_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // The list hash is always mixed in, even when the list is empty.
      hash ^= deviceVariables_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each element is written as tag 10, a length prefix, then its own WriteTo bytes; an empty
      // list writes nothing.
      deviceVariables_.WriteTo(output, _repeated_deviceVariables_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      // Adds, for each element, one tag byte, the length prefix and the element's CalculateSize,
      // matching what WriteTo emits.
      size += deviceVariables_.CalculateSize(_repeated_deviceVariables_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(MetaModel other) {
      if (ReferenceEquals(other, null)) {
        return;
      }
      // Appends the other list's elements after the existing ones instead of replacing them, so
      // merging twice duplicates entries.
      deviceVariables_.Add(other.deviceVariables_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Each tag-10 occurrence carries one element, so a list split across the input is
      // concatenated in arrival order.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Reads consecutive tag-10 entries and appends each parsed DeviceVariable to the list.
            deviceVariables_.AddEntriesFrom(input, _repeated_deviceVariables_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}
