/*
 * Holds one event-table entry as a Protocol Buffers message and moves it between objects and the
 * binary wire format. The properties guard the backing fields. WriteTo, CalculateSize, MergeFrom,
 * Equals and GetHashCode all treat a field as absent when it holds its initial value, so all five
 * must agree on the same default tests. Parsing runs through the static Parser, which creates an
 * empty Event and feeds it tags through MergeFrom(CodedInputStream). Fields with unrecognised tags
 * are kept in _unknownFields and written back out after the known fields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace JALDETO.Metamodel.LogEvent {
    public sealed class Event : pb::IMessage<Event> {
        /// <summary>
        /// Shared parser whose factory hands out a new, empty Event for each parse, so parsed
        /// messages never share field state with one another.
        /// </summary>
        private static readonly pb::MessageParser<Event> _parser = new pb::MessageParser<Event>(() => new Event());
        /// <summary>
        /// Fields read with tags this class does not know. It stays null until such a field is met
        /// or merged in, and every method that uses it checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<Event> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Index 0 picks the first message type in the LogEventReflection descriptor, so this
          // index has to match the order in which that descriptor lists its messages.
          get { return global::JALDETO.Metamodel.LogEvent.LogEventReflection.Descriptor.MessageTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          // Forwards the interface member to the static descriptor so both return the same object.
          get { return Descriptor; }
        }

        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 1;
        /// <summary>
        /// Fields 1 through 15 take a one-byte tag on the wire, while fields 16 to 18 below take
        /// two bytes, which CalculateSize accounts for separately.
        /// </summary>
        private uint id_;

        /// <summary>Field number for the "label" field.</summary>
        public const int LabelFieldNumber = 2;
        /// <summary>
        /// Every string field starts as the empty string rather than null, and every setter refuses
        /// null, so WriteTo, CalculateSize, MergeFrom and GetHashCode can read .Length without a
        /// null check.
        /// </summary>
        private string label_ = "";

        /// <summary>Field number for the "description" field.</summary>
        public const int DescriptionFieldNumber = 3;
        private string description_ = "";

        /// <summary>Field number for the "displayMessage" field.</summary>
        public const int DisplayMessageFieldNumber = 4;
        private string displayMessage_ = "";

        /// <summary>Field number for the "symbolGlobalInternal" field.</summary>
        public const int SymbolGlobalInternalFieldNumber = 5;
        private string symbolGlobalInternal_ = "";

        /// <summary>Field number for the "symbolGlobalSingle" field.</summary>
        public const int SymbolGlobalSingleFieldNumber = 6;
        private string symbolGlobalSingle_ = "";

        /// <summary>Field number for the "symbolLocal" field.</summary>
        public const int SymbolLocalFieldNumber = 7;
        private string symbolLocal_ = "";

        /// <summary>Field number for the "producerMcu" field.</summary>
        public const int ProducerMcuFieldNumber = 8;
        private string producerMcu_ = "";

        /// <summary>Field number for the "producerComponent" field.</summary>
        public const int ProducerComponentFieldNumber = 9;
        private string producerComponent_ = "";

        /// <summary>Field number for the "singleEventMapping" field.</summary>
        public const int SingleEventMappingFieldNumber = 10;
        private string singleEventMapping_ = "";

        /// <summary>Field number for the "namurGroupsFixedLevel" field.</summary>
        public const int NamurGroupsFixedLevelFieldNumber = 11;
        private string namurGroupsFixedLevel_ = "";

        /// <summary>Field number for the "namurGroupsConfigurableLevel" field.</summary>
        public const int NamurGroupsConfigurableLevelFieldNumber = 12;
        private string namurGroupsConfigurableLevel_ = "";

        /// <summary>Field number for the "groupNo" field.</summary>
        public const int GroupNoFieldNumber = 13;
        private uint groupNo_;

        /// <summary>Field number for the "eventNo" field.</summary>
        public const int EventNoFieldNumber = 14;
        private uint eventNo_;

        /// <summary>Field number for the "configuration" field.</summary>
        public const int ConfigurationFieldNumber = 15;
        /// <summary>
        /// The enum fields start at the values that WriteTo, CalculateSize, MergeFrom and
        /// GetHashCode treat as "not set". Changing one of these initial values means changing
        /// those tests as well.
        /// </summary>
        private global::JALDETO.Metamodel.Enum.Configuration configuration_ = global::JALDETO.Metamodel.Enum.Configuration.Release;

        /// <summary>Field number for the "updateMode" field.</summary>
        public const int UpdateModeFieldNumber = 16;
        /// <summary>
        /// Differential is both the starting value and what a parsed entry holds when field 16 was
        /// absent from the input.
        /// </summary>
        private global::JALDETO.Metamodel.Enum.RLogMode updateMode_ = global::JALDETO.Metamodel.Enum.RLogMode.Differential;

        /// <summary>Field number for the "persistentStorage" field.</summary>
        public const int PersistentStorageFieldNumber = 17;
        /// <summary>
        /// false is the not-set value for this flag; only true is ever written out or merged.
        /// </summary>
        private bool persistentStorage_;

        /// <summary>Field number for the "namurRelevance" field.</summary>
        public const int NamurRelevanceFieldNumber = 18;
        /// <summary>
        /// Enable is what a received entry reads as when its relevance was never sent,
        /// because parsing starts from this initial value.
        /// </summary>
        private global::JALDETO.Metamodel.Enum.NamurRelevance namurRelevance_ = global::JALDETO.Metamodel.Enum.NamurRelevance.Enable;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Event() {
        }

        /// <summary>
        /// Copies every field one by one. Strings are immutable, so sharing their references is
        /// harmless, while the unknown field set goes through UnknownFieldSet.Clone instead of
        /// sharing the reference. A field added to the message must also be copied here, or clones
        /// will lose it without any error.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Event(Event other) : this() {
          id_ = other.id_;
          label_ = other.label_;
          description_ = other.description_;
          displayMessage_ = other.displayMessage_;
          symbolGlobalInternal_ = other.symbolGlobalInternal_;
          symbolGlobalSingle_ = other.symbolGlobalSingle_;
          symbolLocal_ = other.symbolLocal_;
          producerMcu_ = other.producerMcu_;
          producerComponent_ = other.producerComponent_;
          singleEventMapping_ = other.singleEventMapping_;
          namurGroupsFixedLevel_ = other.namurGroupsFixedLevel_;
          namurGroupsConfigurableLevel_ = other.namurGroupsConfigurableLevel_;
          groupNo_ = other.groupNo_;
          eventNo_ = other.eventNo_;
          configuration_ = other.configuration_;
          updateMode_ = other.updateMode_;
          persistentStorage_ = other.persistentStorage_;
          namurRelevance_ = other.namurRelevance_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Event Clone() {
          // Produces its copy through the copy constructor, so the copy holds exactly the fields
          // listed there.
          return new Event(this);
        }

        /// <summary>
        /// Accepts the full uint range. Zero counts as unset and is neither written nor merged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint Id {
          get { return id_; }
          set {
            id_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Label {
          get { return label_; }
          set {
            // CheckNotNull throws ArgumentNullException on null, which keeps every string property
            // non-null as the size, write and hash code methods require. For example, setting
            // Label to null throws and leaves the old Label in place.
            label_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Description {
          get { return description_; }
          set {
            description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string DisplayMessage {
          get { return displayMessage_; }
          set {
            displayMessage_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string SymbolGlobalInternal {
          get { return symbolGlobalInternal_; }
          set {
            symbolGlobalInternal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string SymbolGlobalSingle {
          get { return symbolGlobalSingle_; }
          set {
            symbolGlobalSingle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string SymbolLocal {
          get { return symbolLocal_; }
          set {
            symbolLocal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string ProducerMcu {
          get { return producerMcu_; }
          set {
            producerMcu_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string ProducerComponent {
          get { return producerComponent_; }
          set {
            producerComponent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string SingleEventMapping {
          get { return singleEventMapping_; }
          set {
            singleEventMapping_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string NamurGroupsFixedLevel {
          get { return namurGroupsFixedLevel_; }
          set {
            namurGroupsFixedLevel_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string NamurGroupsConfigurableLevel {
          get { return namurGroupsConfigurableLevel_; }
          set {
            namurGroupsConfigurableLevel_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// As with Id, zero means unset here: an entry with GroupNo 0 sends no bytes for this
        /// field, and a parsed message without it reads back as 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint GroupNo {
          get { return groupNo_; }
          set {
            groupNo_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint EventNo {
          get { return eventNo_; }
          set {
            eventNo_ = value;
          }
        }

        /// <summary>
        /// There is no range check, so any integer cast to the enum is stored as it is, including
        /// numbers that have no named member.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.Enum.Configuration Configuration {
          get { return configuration_; }
          set {
            configuration_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.Enum.RLogMode UpdateMode {
          get { return updateMode_; }
          set {
            updateMode_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool PersistentStorage {
          get { return persistentStorage_; }
          set {
            persistentStorage_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.Enum.NamurRelevance NamurRelevance {
          get { return namurRelevance_; }
          set {
            namurRelevance_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          // The as cast turns any argument that is not an Event, including null, into null, which
          // the typed overload answers with false.
          return Equals(other as Event);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(Event other) {
          // The null check comes first so that a missing argument yields false instead of throwing
          // on other.Id.
          if (ReferenceEquals(other, null)) {
            return false;
          }
          // Comparing an instance with itself returns true at once, without comparing the fields.
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Id != other.Id) return false;
          // String != compares the characters ordinally rather than the references, so two
          // identical labels read separately still count as equal.
          if (Label != other.Label) return false;
          if (Description != other.Description) return false;
          if (DisplayMessage != other.DisplayMessage) return false;
          if (SymbolGlobalInternal != other.SymbolGlobalInternal) return false;
          if (SymbolGlobalSingle != other.SymbolGlobalSingle) return false;
          if (SymbolLocal != other.SymbolLocal) return false;
          if (ProducerMcu != other.ProducerMcu) return false;
          if (ProducerComponent != other.ProducerComponent) return false;
          if (SingleEventMapping != other.SingleEventMapping) return false;
          if (NamurGroupsFixedLevel != other.NamurGroupsFixedLevel) return false;
          if (NamurGroupsConfigurableLevel != other.NamurGroupsConfigurableLevel) return false;
          if (GroupNo != other.GroupNo) return false;
          if (EventNo != other.EventNo) return false;
          if (Configuration != other.Configuration) return false;
          if (UpdateMode != other.UpdateMode) return false;
          if (PersistentStorage != other.PersistentStorage) return false;
          if (NamurRelevance != other.NamurRelevance) return false;
          // The static object.Equals returns true when both sets are null, so two messages without
          // unknown fields compare equal. A message that kept an unknown field never equals one
          // that did not.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          // Starts at 1 and XORs in only the fields that differ from their initial value,
          // mirroring the skip tests in WriteTo, so a message and its round-tripped copy hash the
          // same. Example: with only Id = 5 set, the result is 1 ^ 5 = 4.
          int hash = 1;
          if (Id != 0) hash ^= Id.GetHashCode();
          if (Label.Length != 0) hash ^= Label.GetHashCode();
          if (Description.Length != 0) hash ^= Description.GetHashCode();
          if (DisplayMessage.Length != 0) hash ^= DisplayMessage.GetHashCode();
          if (SymbolGlobalInternal.Length != 0) hash ^= SymbolGlobalInternal.GetHashCode();
          if (SymbolGlobalSingle.Length != 0) hash ^= SymbolGlobalSingle.GetHashCode();
          if (SymbolLocal.Length != 0) hash ^= SymbolLocal.GetHashCode();
          if (ProducerMcu.Length != 0) hash ^= ProducerMcu.GetHashCode();
          if (ProducerComponent.Length != 0) hash ^= ProducerComponent.GetHashCode();
          if (SingleEventMapping.Length != 0) hash ^= SingleEventMapping.GetHashCode();
          if (NamurGroupsFixedLevel.Length != 0) hash ^= NamurGroupsFixedLevel.GetHashCode();
          if (NamurGroupsConfigurableLevel.Length != 0) hash ^= NamurGroupsConfigurableLevel.GetHashCode();
          if (GroupNo != 0) hash ^= GroupNo.GetHashCode();
          if (EventNo != 0) hash ^= EventNo.GetHashCode();
          // Enum fields count only when they differ from their initial member, matching the tests
          // in WriteTo and MergeFrom.
          if (Configuration != global::JALDETO.Metamodel.Enum.Configuration.Release) hash ^= Configuration.GetHashCode();
          if (UpdateMode != global::JALDETO.Metamodel.Enum.RLogMode.Differential) hash ^= UpdateMode.GetHashCode();
          if (PersistentStorage != false) hash ^= PersistentStorage.GetHashCode();
          if (NamurRelevance != global::JALDETO.Metamodel.Enum.NamurRelevance.Enable) hash ^= NamurRelevance.GetHashCode();
          // Unknown fields take part so that the hash stays consistent with Equals, which also
          // compares them.
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
          // Renders the message as JSON through JsonFormatter.ToDiagnosticString, a text form for
          // logs and debugging rather than for the wire.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
          if (Id != 0) {
            // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8.
            output.WriteRawTag(8);
            output.WriteUInt32(Id);
          }
          if (Label.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(Label);
          }
          if (Description.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(Description);
          }
          if (DisplayMessage.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(DisplayMessage);
          }
          if (SymbolGlobalInternal.Length != 0) {
            output.WriteRawTag(42);
            output.WriteString(SymbolGlobalInternal);
          }
          if (SymbolGlobalSingle.Length != 0) {
            output.WriteRawTag(50);
            output.WriteString(SymbolGlobalSingle);
          }
          if (SymbolLocal.Length != 0) {
            output.WriteRawTag(58);
            output.WriteString(SymbolLocal);
          }
          if (ProducerMcu.Length != 0) {
            output.WriteRawTag(66);
            output.WriteString(ProducerMcu);
          }
          if (ProducerComponent.Length != 0) {
            output.WriteRawTag(74);
            output.WriteString(ProducerComponent);
          }
          if (SingleEventMapping.Length != 0) {
            output.WriteRawTag(82);
            output.WriteString(SingleEventMapping);
          }
          if (NamurGroupsFixedLevel.Length != 0) {
            output.WriteRawTag(90);
            output.WriteString(NamurGroupsFixedLevel);
          }
          if (NamurGroupsConfigurableLevel.Length != 0) {
            output.WriteRawTag(98);
            output.WriteString(NamurGroupsConfigurableLevel);
          }
          if (GroupNo != 0) {
            // Field 13 as a varint gives 13 << 3 = 104, the largest tag group here that still fits
            // in one byte together with fields 14 and 15.
            output.WriteRawTag(104);
            output.WriteUInt32(GroupNo);
          }
          if (EventNo != 0) {
            output.WriteRawTag(112);
            output.WriteUInt32(EventNo);
          }
          if (Configuration != global::JALDETO.Metamodel.Enum.Configuration.Release) {
            output.WriteRawTag(120);
            output.WriteEnum((int) Configuration);
          }
          if (UpdateMode != global::JALDETO.Metamodel.Enum.RLogMode.Differential) {
            // Field 16 gives 16 << 3 = 128, which no longer fits in seven bits, so its varint tag
            // takes two bytes, 128 then 1. MergeFrom sees the decoded value 128.
            output.WriteRawTag(128, 1);
            output.WriteEnum((int) UpdateMode);
          }
          if (PersistentStorage != false) {
            // 17 << 3 = 136, again written as a two-byte varint tag.
            output.WriteRawTag(136, 1);
            output.WriteBool(PersistentStorage);
          }
          if (NamurRelevance != global::JALDETO.Metamodel.Enum.NamurRelevance.Enable) {
            // 18 << 3 = 144, the third two-byte tag.
            output.WriteRawTag(144, 1);
            output.WriteEnum((int) NamurRelevance);
          }
          // Unknown fields are written after the known ones, so their position in the output can
          // differ from where they stood in the input.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          if (Id != 0) {
            // One tag byte plus the varint length of the value. Id = 300 needs two varint bytes,
            // so this adds 3.
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
          }
          if (Label.Length != 0) {
            // ComputeStringSize counts the length prefix and the UTF-8 bytes. "abc" gives 1 + 3 =
            // 4, and the tag byte makes 5.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Label);
          }
          if (Description.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
          }
          if (DisplayMessage.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(DisplayMessage);
          }
          if (SymbolGlobalInternal.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(SymbolGlobalInternal);
          }
          if (SymbolGlobalSingle.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(SymbolGlobalSingle);
          }
          if (SymbolLocal.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(SymbolLocal);
          }
          if (ProducerMcu.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ProducerMcu);
          }
          if (ProducerComponent.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ProducerComponent);
          }
          if (SingleEventMapping.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(SingleEventMapping);
          }
          if (NamurGroupsFixedLevel.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(NamurGroupsFixedLevel);
          }
          if (NamurGroupsConfigurableLevel.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(NamurGroupsConfigurableLevel);
          }
          if (GroupNo != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GroupNo);
          }
          if (EventNo != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(EventNo);
          }
          if (Configuration != global::JALDETO.Metamodel.Enum.Configuration.Release) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Configuration);
          }
          if (UpdateMode != global::JALDETO.Metamodel.Enum.RLogMode.Differential) {
            // Fields 16 to 18 add 2 for their two-byte tags instead of 1.
            size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) UpdateMode);
          }
          if (PersistentStorage != false) {
            // Two tag bytes plus one value byte, since a bool is always encoded as a single-byte
            // varint.
            size += 2 + 1;
          }
          if (NamurRelevance != global::JALDETO.Metamodel.Enum.NamurRelevance.Enable) {
            size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) NamurRelevance);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Event other) {
          if (other == null) {
            return;
          }
          if (other.Id != 0) {
            Id = other.Id;
          }
          if (other.Label.Length != 0) {
            // Goes through the property setter, so the null rule is still enforced during a merge.
            Label = other.Label;
          }
          if (other.Description.Length != 0) {
            Description = other.Description;
          }
          if (other.DisplayMessage.Length != 0) {
            DisplayMessage = other.DisplayMessage;
          }
          if (other.SymbolGlobalInternal.Length != 0) {
            SymbolGlobalInternal = other.SymbolGlobalInternal;
          }
          if (other.SymbolGlobalSingle.Length != 0) {
            SymbolGlobalSingle = other.SymbolGlobalSingle;
          }
          if (other.SymbolLocal.Length != 0) {
            SymbolLocal = other.SymbolLocal;
          }
          if (other.ProducerMcu.Length != 0) {
            ProducerMcu = other.ProducerMcu;
          }
          if (other.ProducerComponent.Length != 0) {
            ProducerComponent = other.ProducerComponent;
          }
          if (other.SingleEventMapping.Length != 0) {
            SingleEventMapping = other.SingleEventMapping;
          }
          if (other.NamurGroupsFixedLevel.Length != 0) {
            NamurGroupsFixedLevel = other.NamurGroupsFixedLevel;
          }
          if (other.NamurGroupsConfigurableLevel.Length != 0) {
            NamurGroupsConfigurableLevel = other.NamurGroupsConfigurableLevel;
          }
          if (other.GroupNo != 0) {
            GroupNo = other.GroupNo;
          }
          if (other.EventNo != 0) {
            EventNo = other.EventNo;
          }
          if (other.Configuration != global::JALDETO.Metamodel.Enum.Configuration.Release) {
            Configuration = other.Configuration;
          }
          if (other.UpdateMode != global::JALDETO.Metamodel.Enum.RLogMode.Differential) {
            UpdateMode = other.UpdateMode;
          }
          if (other.PersistentStorage != false) {
            PersistentStorage = other.PersistentStorage;
          }
          if (other.NamurRelevance != global::JALDETO.Metamodel.Enum.NamurRelevance.Enable) {
            NamurRelevance = other.NamurRelevance;
          }
          // UnknownFieldSet.MergeFrom combines both sets; when neither has any fields,
          // _unknownFields stays null.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                // Any tag not matched below, including a known field number sent with a different
                // wire type, is stored in _unknownFields so that WriteTo can write it out again.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                Id = input.ReadUInt32();
                break;
              }
              case 18: {
                // ReadString reads a length prefix and then that many UTF-8 bytes, and stores the
                // result through the setter.
                Label = input.ReadString();
                break;
              }
              case 26: {
                Description = input.ReadString();
                break;
              }
              case 34: {
                DisplayMessage = input.ReadString();
                break;
              }
              case 42: {
                SymbolGlobalInternal = input.ReadString();
                break;
              }
              case 50: {
                SymbolGlobalSingle = input.ReadString();
                break;
              }
              case 58: {
                SymbolLocal = input.ReadString();
                break;
              }
              case 66: {
                ProducerMcu = input.ReadString();
                break;
              }
              case 74: {
                ProducerComponent = input.ReadString();
                break;
              }
              case 82: {
                SingleEventMapping = input.ReadString();
                break;
              }
              case 90: {
                NamurGroupsFixedLevel = input.ReadString();
                break;
              }
              case 98: {
                NamurGroupsConfigurableLevel = input.ReadString();
                break;
              }
              case 104: {
                GroupNo = input.ReadUInt32();
                break;
              }
              case 112: {
                EventNo = input.ReadUInt32();
                break;
              }
              case 120: {
                // Enum fields are assigned straight to their backing fields. The number read is
                // cast without checking, so a value with no named member is kept as that number
                // rather than rejected.
                configuration_ = (global::JALDETO.Metamodel.Enum.Configuration) input.ReadEnum();
                break;
              }
              case 128: {
                // Case 128 matches the two-byte tag written for UpdateMode, because ReadTag
                // returns the decoded varint and not the raw bytes.
                updateMode_ = (global::JALDETO.Metamodel.Enum.RLogMode) input.ReadEnum();
                break;
              }
              case 136: {
                // Reads tag 136, field 17; any non-zero varint reads as true.
                PersistentStorage = input.ReadBool();
                break;
              }
              case 144: {
                // Tag 144 is field 18, read the same way as the other enum fields, with an
                // unchecked cast into the backing field.
                namurRelevance_ = (global::JALDETO.Metamodel.Enum.NamurRelevance) input.ReadEnum();
                break;
              }
            }
          }
        }

    }
}
