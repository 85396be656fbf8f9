/*
 * Defines a protocol-buffer message type, SystemNode, that holds a node's short and long labels,
 * four flags, two lists of link strings, several unsigned counters and protocol numbers, and seven
 * optional Range sub-messages. Its members cover copying, equality, hashing, encoding and
 * decoding. WriteTo and CalculateSize walk the same fields with the same skip rules, so the size
 * reported always matches the bytes written. The two MergeFrom overloads fill an instance either
 * from another instance or from an input stream. Unrecognised tags are kept in _unknownFields and
 * written back out, so they survive a read-then-write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.Metamodel.System {
    /// <summary>
    /// Scalar fields use proto3 presence: zero, false and the empty string count as "not set" and
    /// are never written. Each Range field counts as set only while it is non-null.
    /// </summary>
    public sealed class SystemNode : pb::IMessage<SystemNode> {
        /// <summary>
        /// The factory hands the parser a fresh, empty SystemNode. The parser fills it through
        /// MergeFrom(CodedInputStream), so parsing starts from default values.
        /// </summary>
        private static readonly pb::MessageParser<SystemNode> _parser = new pb::MessageParser<SystemNode>(() => new SystemNode());
        /// <summary>
        /// Stays null until a tag with no matching case is read or merged in. Every use below
        /// checks for null first or goes through UnknownFieldSet helpers that accept null.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
    
        /// <summary>
        /// These constants are the wire field numbers. Each encoded tag below is (field number
        /// &lt;&lt; 3) | wire type, so field 1 as a length-delimited string (type 2) gives tag 10.
        /// </summary>
        public const int LabelShortFieldNumber = 1;
        public const int LabelLongFieldNumber = 2;
        public const int IsDmMasterFieldNumber = 3;
        private bool isDmMaster_;
        public const int IsBmMasterFieldNumber = 4;
        private bool isBmMaster_;
        public const int IsLogMasterFieldNumber = 5;
        private bool isLogMaster_;
        public const int IsSafeFieldNumber = 6;
        private bool isSafe_;
        /// <summary>
        /// Field numbers 10 and 11 are declared here, out of numeric order. WriteTo still emits
        /// fields in number order: 7–9 come before these two lists.
        /// </summary>
        public const int PhysicalLinkFieldNumber = 10;
        public const int DataLinkFieldNumber = 11;
        public const int NvramCountFieldNumber = 7;
        private uint nvramCount_;
        public const int NvramVersionFieldNumber = 8;
        private uint nvramVersion_;
        /// <summary>
        /// The FlashVerion spelling is part of the public property and constant names. Renaming it
        /// changes the API but not the wire format, which uses only the number 9.
        /// </summary>
        public const int FlashVerionFieldNumber = 9;
        private uint flashVerion_;
        public const int GdcRangeDmGpdFieldNumber = 12;
        private global::JALDETO.Metamodel.System.Range gdcRangeDmGpd_;
        public const int GdcRangeDmLpdFieldNumber = 13;
        private global::JALDETO.Metamodel.System.Range gdcRangeDmLpd_;
        public const int GdcRangeDdmFieldNumber = 14;
        private global::JALDETO.Metamodel.System.Range gdcRangeDdm_;
        public const int GdcRangeLogFieldNumber = 15;
        private global::JALDETO.Metamodel.System.Range gdcRangeLog_;
        public const int GdcRangeVoterFieldNumber = 16;
        private global::JALDETO.Metamodel.System.Range gdcRangeVoter_;
        public const int GdcRangeGlueFieldNumber = 17;
        private global::JALDETO.Metamodel.System.Range gdcRangeGlue_;
        public const int GdcRangeBlFieldNumber = 18;
        private global::JALDETO.Metamodel.System.Range gdcRangeBl_;
        public const int GdcDmProtocolFieldNumber = 19;
        private uint gdcDmProtocol_;
        public const int GdcDmSilProtocolFieldNumber = 20;
        private uint gdcDmSilProtocol_;
        public const int GdcLogProtocolFieldNumber = 21;
        private uint gdcLogProtocol_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<SystemNode> Parser { get { return _parser; } }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
            // Looks up the message by its position in the generated file descriptor. That position
            // must stay in step with the order of messages in SystemReflection.
            get { return global::JALDETO.Metamodel.System.SystemReflection.Descriptor.MessageTypes[1]; }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public SystemNode() {
        }
        
        /// <summary>
        /// Makes a deep copy. Strings and value types are copied directly. Lists, sub-messages and
        /// unknown fields are cloned, so editing the copy never changes the source.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public SystemNode(SystemNode other) : this() {
            labelShort_ = other.labelShort_;
            labelLong_ = other.labelLong_;
            isDmMaster_ = other.isDmMaster_;
            isBmMaster_ = other.isBmMaster_;
            isLogMaster_ = other.isLogMaster_;
            isSafe_ = other.isSafe_;
            // Cloning here matters because the list fields are readonly and shared by reference.
            // Without the clone, two messages would grow and shrink the same list.
            physicalLink_ = other.physicalLink_.Clone();
            dataLink_ = other.dataLink_.Clone();
            nvramCount_ = other.nvramCount_;
            nvramVersion_ = other.nvramVersion_;
            flashVerion_ = other.flashVerion_;
            // A null Range stays null in the copy, so "absent" is kept. A non-null one is cloned
            // rather than shared.
            GdcRangeDmGpd = other.gdcRangeDmGpd_ != null ? other.GdcRangeDmGpd.Clone() : null;
            GdcRangeDmLpd = other.gdcRangeDmLpd_ != null ? other.GdcRangeDmLpd.Clone() : null;
            GdcRangeDdm = other.gdcRangeDdm_ != null ? other.GdcRangeDdm.Clone() : null;
            GdcRangeLog = other.gdcRangeLog_ != null ? other.GdcRangeLog.Clone() : null;
            GdcRangeVoter = other.gdcRangeVoter_ != null ? other.GdcRangeVoter.Clone() : null;
            GdcRangeGlue = other.gdcRangeGlue_ != null ? other.GdcRangeGlue.Clone() : null;
            GdcRangeBl = other.gdcRangeBl_ != null ? other.GdcRangeBl.Clone() : null;
            gdcDmProtocol_ = other.gdcDmProtocol_;
            gdcDmSilProtocol_ = other.gdcDmSilProtocol_;
            gdcLogProtocol_ = other.gdcLogProtocol_;
            // UnknownFieldSet.Clone is given a field that may be null.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public SystemNode Clone() {
            return new SystemNode(this);
        }
        
        /// <summary>
        /// 82 is the full tag for field 10 with wire type 2: (10 &lt;&lt; 3) | 2. The codec writes
        /// this tag before each string in the list.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_physicalLink_codec
            = pb::FieldCodec.ForString(82);
        /// <summary>
        /// 90 is (11 &lt;&lt; 3) | 2, the per-element tag for the DataLink strings.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_dataLink_codec
            = pb::FieldCodec.ForString(90);
        /// <summary>
        /// Starts as the empty string, the proto3 default, so the length checks below never see
        /// null.
        /// </summary>
        private string labelShort_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string LabelShort {
            get { return labelShort_; }
            set {
                // Null is refused here with an exception, which keeps the invariant that the label
                // is never null. To clear the field, assign "" instead.
                labelShort_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
    
        private string labelLong_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string LabelLong {
            get { return labelLong_; }
            set {
                labelLong_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool IsDmMaster {
            get { return isDmMaster_; }
            set {
                isDmMaster_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool IsBmMaster {
            get { return isBmMaster_; }
            set {
                isBmMaster_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool IsLogMaster {
            get { return isLogMaster_; }
            set {
                isLogMaster_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool IsSafe {
            get { return isSafe_; }
            set {
                isSafe_ = value;
            }
        }
    
        /// <summary>
        /// The property has no setter. Callers change the contents of the one list owned by this
        /// instance, and that same list object is the one serialised, merged and compared.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public pbc::RepeatedField<string> PhysicalLink {
            get { return physicalLink_; }
        }
        private readonly pbc::RepeatedField<string> physicalLink_ = new pbc::RepeatedField<string>();
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public pbc::RepeatedField<string> DataLink {
            get { return dataLink_; }
        }
        private readonly pbc::RepeatedField<string> dataLink_ = new pbc::RepeatedField<string>();
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint NvramCount {
            get { return nvramCount_; }
            set {
                nvramCount_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint NvramVersion {
            get { return nvramVersion_; }
            set {
                nvramVersion_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint FlashVerion {
            get { return flashVerion_; }
            set {
                flashVerion_ = value;
            }
        }
    
        /// <summary>
        /// Any Range, or null, may be assigned. Null means the field is absent and is skipped by
        /// WriteTo, CalculateSize and GetHashCode. The value is stored by reference, not copied.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.System.Range GdcRangeDmGpd {
            get { return gdcRangeDmGpd_; }
            set {
                gdcRangeDmGpd_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.System.Range GdcRangeDmLpd {
            get { return gdcRangeDmLpd_; }
            set {
                gdcRangeDmLpd_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.System.Range GdcRangeDdm {
            get { return gdcRangeDdm_; }
            set {
                gdcRangeDdm_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.System.Range GdcRangeLog {
            get { return gdcRangeLog_; }
            set {
                gdcRangeLog_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.System.Range GdcRangeVoter {
            get { return gdcRangeVoter_; }
            set {
                gdcRangeVoter_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.System.Range GdcRangeGlue {
            get { return gdcRangeGlue_; }
            set {
                gdcRangeGlue_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::JALDETO.Metamodel.System.Range GdcRangeBl {
            get { return gdcRangeBl_; }
            set {
                gdcRangeBl_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint GdcDmProtocol {
            get { return gdcDmProtocol_; }
            set {
                gdcDmProtocol_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint GdcDmSilProtocol {
            get { return gdcDmSilProtocol_; }
            set {
                gdcDmSilProtocol_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint GdcLogProtocol {
            get { return gdcLogProtocol_; }
            set {
                gdcLogProtocol_ = value;
            }
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
            // Any object that is not a SystemNode becomes null through the "as" cast and so
            // compares unequal.
            return Equals(other as SystemNode);
        }
    
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(SystemNode other) {
            // The null check has to come first: every comparison below reads members of other.
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (LabelShort != other.LabelShort) return false;
            if (LabelLong != other.LabelLong) return false;
            if (IsDmMaster != other.IsDmMaster) return false;
            if (IsBmMaster != other.IsBmMaster) return false;
            if (IsLogMaster != other.IsLogMaster) return false;
            if (IsSafe != other.IsSafe) return false;
            // The list Equals compares elements in order, so the same strings in a different order
            // make the messages unequal.
            if(!physicalLink_.Equals(other.physicalLink_)) return false;
            if(!dataLink_.Equals(other.dataLink_)) return false;
            if (NvramCount != other.NvramCount) return false;
            if (NvramVersion != other.NvramVersion) return false;
            if (FlashVerion != other.FlashVerion) return false;
            // object.Equals treats two nulls as equal and null against non-null as unequal, before
            // it calls Range.Equals.
            if (!object.Equals(GdcRangeDmGpd, other.GdcRangeDmGpd)) return false;
            if (!object.Equals(GdcRangeDmLpd, other.GdcRangeDmLpd)) return false;
            if (!object.Equals(GdcRangeDdm, other.GdcRangeDdm)) return false;
            if (!object.Equals(GdcRangeLog, other.GdcRangeLog)) return false;
            if (!object.Equals(GdcRangeVoter, other.GdcRangeVoter)) return false;
            if (!object.Equals(GdcRangeGlue, other.GdcRangeGlue)) return false;
            if (!object.Equals(GdcRangeBl, other.GdcRangeBl)) return false;
            if (GdcDmProtocol != other.GdcDmProtocol) return false;
            if (GdcDmSilProtocol != other.GdcDmSilProtocol) return false;
            if (GdcLogProtocol != other.GdcLogProtocol) return false;
            // Unknown fields count too. Two messages with the same known fields but different
            // unparsed tags are not equal.
            return Equals(_unknownFields, other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
            // Starts from 1 and XORs in only fields that differ from their default. A message with
            // every field at default and no unknown fields therefore hashes from the two list
            // hashes alone. Equal messages always give equal hashes.
            int hash = 1;
            // The empty label is skipped, in line with WriteTo treating "" as not set.
            if (LabelShort.Length != 0) hash ^= LabelShort.GetHashCode();
            if (LabelLong.Length != 0) hash ^= LabelLong.GetHashCode();
            if (IsDmMaster != false) hash ^= IsDmMaster.GetHashCode();
            if (IsBmMaster != false) hash ^= IsBmMaster.GetHashCode();
            if (IsLogMaster != false) hash ^= IsLogMaster.GetHashCode();
            if (IsSafe != false) hash ^= IsSafe.GetHashCode();
            // The list hashes are always mixed in, even when a list is empty, because a list has
            // no null or "not set" state.
            hash ^= physicalLink_.GetHashCode();
            hash ^= dataLink_.GetHashCode();
            if (NvramCount != 0) hash ^= NvramCount.GetHashCode();
            if (NvramVersion != 0) hash ^= NvramVersion.GetHashCode();
            if (FlashVerion != 0) hash ^= FlashVerion.GetHashCode();
            if (gdcRangeDmGpd_ != null) hash ^= GdcRangeDmGpd.GetHashCode();
            if (gdcRangeDmLpd_ != null) hash ^= GdcRangeDmLpd.GetHashCode();
            if (gdcRangeDdm_ != null) hash ^= GdcRangeDdm.GetHashCode();
            if (gdcRangeLog_ != null) hash ^= GdcRangeLog.GetHashCode();
            if (gdcRangeVoter_ != null) hash ^= GdcRangeVoter.GetHashCode();
            if (gdcRangeGlue_ != null) hash ^= GdcRangeGlue.GetHashCode();
            if (gdcRangeBl_ != null) hash ^= GdcRangeBl.GetHashCode();
            if (GdcDmProtocol != 0) hash ^= GdcDmProtocol.GetHashCode();
            if (GdcDmSilProtocol != 0) hash ^= GdcDmSilProtocol.GetHashCode();
            if (GdcLogProtocol != 0) hash ^= GdcLogProtocol.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
            // Produces JSON text for logging and debugging. It is not the binary wire form that
            // WriteTo emits.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
            // Each field is written only when non-default. Setting a value back to zero, false or
            // "" therefore drops it from the encoding, and a reader sees the default.
            if (LabelShort.Length != 0) {
                // Tag 10 is field 1, wire type 2. WriteString then writes a length prefix followed
                // by the UTF-8 bytes.
                output.WriteRawTag(10);
                output.WriteString(LabelShort);
            }
            if (LabelLong.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(LabelLong);
            }
            if (IsDmMaster != false) {
                // Tag 24 is (3 << 3) | 0, a varint. A bool is written as the single byte 1,
                // because false never reaches this point.
                output.WriteRawTag(24);
                output.WriteBool(IsDmMaster);
            }
            if (IsBmMaster != false) {
                output.WriteRawTag(32);
                output.WriteBool(IsBmMaster);
            }
            if (IsLogMaster != false) {
                output.WriteRawTag(40);
                output.WriteBool(IsLogMaster);
            }
            if (IsSafe != false) {
                output.WriteRawTag(48);
                output.WriteBool(IsSafe);
            }
            if (NvramCount != 0) {
                // Tag 56 is field 7 as a varint. Because of the non-zero guard, a count of 0 and a
                // missing count look the same on the wire.
                output.WriteRawTag(56);
                output.WriteUInt32(NvramCount);
            }
            if (NvramVersion != 0) {
                output.WriteRawTag(64);
                output.WriteUInt32(NvramVersion);
            }
            if (FlashVerion != 0) {
                output.WriteRawTag(72);
                output.WriteUInt32(FlashVerion);
            }
            // Each list writes one tag-and-string pair per element and nothing at all when empty.
            // Placing them here keeps output in field-number order: 9, then 10 and 11, then 12.
            physicalLink_.WriteTo(output, _repeated_physicalLink_codec);
            dataLink_.WriteTo(output, _repeated_dataLink_codec);
            if (gdcRangeDmGpd_ != null) {
                // Tag 98 is (12 << 3) | 2. WriteMessage writes the Range's size as a length
                // prefix, then its bytes.
                output.WriteRawTag(98);
                output.WriteMessage(GdcRangeDmGpd);
            }
            if (gdcRangeDmLpd_ != null) {
                output.WriteRawTag(106);
                output.WriteMessage(GdcRangeDmLpd);
            }
            if (gdcRangeDdm_ != null) {
                output.WriteRawTag(114);
                output.WriteMessage(GdcRangeDdm);
            }
            if (gdcRangeLog_ != null) {
                output.WriteRawTag(122);
                output.WriteMessage(GdcRangeLog);
            }
            if (gdcRangeVoter_ != null) {
                // Field 16 gives tag 130, which does not fit in one varint byte. It is encoded as
                // the two bytes 130 and 1 (0x82 0x01), which is why CalculateSize counts 2 for
                // every field from 16 up.
                output.WriteRawTag(130, 1);
                output.WriteMessage(GdcRangeVoter);
            }
            if (gdcRangeGlue_ != null) {
                output.WriteRawTag(138, 1);
                output.WriteMessage(GdcRangeGlue);
            }
            if (gdcRangeBl_ != null) {
                output.WriteRawTag(146, 1);
                output.WriteMessage(GdcRangeBl);
            }
            if (GdcDmProtocol != 0) {
                // Tag 152 is (19 << 3) | 0, encoded as the two varint bytes 152, 1.
                output.WriteRawTag(152, 1);
                output.WriteUInt32(GdcDmProtocol);
            }
            if (GdcDmSilProtocol != 0) {
                output.WriteRawTag(160, 1);
                output.WriteUInt32(GdcDmSilProtocol);
            }
            if (GdcLogProtocol != 0) {
                output.WriteRawTag(168, 1);
                output.WriteUInt32(GdcLogProtocol);
            }
            // Unknown fields go last, in their stored form, so data this type does not recognise
            // is passed through unchanged.
            if (_unknownFields != null) {
                _unknownFields.WriteTo(output);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
            // Mirrors WriteTo's conditions exactly. If a skip rule changes in one method but not
            // the other, the size the stream expects will not match the bytes it gets.
            int size = 0;
            if (LabelShort.Length != 0) {
                // The 1 is the one-byte tag. ComputeStringSize adds the length prefix and the
                // UTF-8 bytes. For example, "ABC" gives 1 + (1 + 3) = 5 bytes.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(LabelShort);
            }
            if (LabelLong.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(LabelLong);
            }
            if (IsDmMaster != false) {
                // One tag byte plus one value byte. A true bool always encodes in one varint byte.
                size += 1 + 1;
            }
            if (IsBmMaster != false) {
                size += 1 + 1;
            }
            if (IsLogMaster != false) {
                size += 1 + 1;
            }
            if (IsSafe != false) {
                size += 1 + 1;
            }
            // The codec includes each element's tag, so no extra bytes are added here for the
            // list.
            size += physicalLink_.CalculateSize(_repeated_physicalLink_codec);
            size += dataLink_.CalculateSize(_repeated_dataLink_codec);
            if (NvramCount != 0) {
                // Varint length depends on the value. For example, 300 needs two bytes, so this
                // adds 1 + 2 = 3.
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NvramCount);
            }
            if (NvramVersion != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NvramVersion);
            }
            if (FlashVerion != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(FlashVerion);
            }
            if (gdcRangeDmGpd_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(GdcRangeDmGpd);
            }
            if (gdcRangeDmLpd_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(GdcRangeDmLpd);
            }
            if (gdcRangeDdm_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(GdcRangeDdm);
            }
            if (gdcRangeLog_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(GdcRangeLog);
            }
            if (gdcRangeVoter_ != null) {
                // Two tag bytes for field numbers 16 to 21, matching the two-byte raw tags in
                // WriteTo.
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(GdcRangeVoter);
            }
            if (gdcRangeGlue_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(GdcRangeGlue);
            }
            if (gdcRangeBl_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(GdcRangeBl);
            }
            if (GdcDmProtocol != 0) {
                size += 2 + pb::CodedOutputStream.ComputeUInt32Size(GdcDmProtocol);
            }
            if (GdcDmSilProtocol != 0) {
                size += 2 + pb::CodedOutputStream.ComputeUInt32Size(GdcDmSilProtocol);
            }
            if (GdcLogProtocol != 0) {
                size += 2 + pb::CodedOutputStream.ComputeUInt32Size(GdcLogProtocol);
            }
            // Unknown fields add their own encoded size, tags included.
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(SystemNode other) {
            // A null source is a no-op, not an error.
            if (other == null) {
                return;
            }
            // Only non-default values overwrite. A merge can set a label but can never clear one
            // back to "", and the same holds for every scalar here.
            if (other.LabelShort.Length != 0) {
                LabelShort = other.LabelShort;
            }
            if (other.LabelLong.Length != 0) {
                LabelLong = other.LabelLong;
            }
            // A source flag of false leaves the current value alone, so merging can turn a flag on
            // but never off.
            if (other.IsDmMaster != false) {
                IsDmMaster = other.IsDmMaster;
            }
            if (other.IsBmMaster != false) {
                IsBmMaster = other.IsBmMaster;
            }
            if (other.IsLogMaster != false) {
                IsLogMaster = other.IsLogMaster;
            }
            if (other.IsSafe != false) {
                IsSafe = other.IsSafe;
            }
            // Lists are appended, not replaced. Merging [a] into [b] gives [b, a], and merging
            // twice repeats the entries.
            physicalLink_.Add(other.physicalLink_);
            dataLink_.Add(other.dataLink_);
            if (other.NvramCount != 0) {
                NvramCount = other.NvramCount;
            }
            if (other.NvramVersion != 0) {
                NvramVersion = other.NvramVersion;
            }
            if (other.FlashVerion != 0) {
                FlashVerion = other.FlashVerion;
            }
            // When the source has a Range, it is merged field by field into the existing one. An
            // empty Range is created first if this instance had none. A source with no Range
            // leaves the current one, even null, as it is.
            if (other.gdcRangeDmGpd_ != null) {
                if (gdcRangeDmGpd_ == null) {
                    gdcRangeDmGpd_ = new global::JALDETO.Metamodel.System.Range();
                }
                GdcRangeDmGpd.MergeFrom(other.GdcRangeDmGpd);
            }
            if (other.gdcRangeDmLpd_ != null) {
                if (gdcRangeDmLpd_ == null) {
                    gdcRangeDmLpd_ = new global::JALDETO.Metamodel.System.Range();
                }
                GdcRangeDmLpd.MergeFrom(other.GdcRangeDmLpd);
            }
            if (other.gdcRangeDdm_ != null) {
                if (gdcRangeDdm_ == null) {
                    gdcRangeDdm_ = new global::JALDETO.Metamodel.System.Range();
                }
                GdcRangeDdm.MergeFrom(other.GdcRangeDdm);
            }
            if (other.gdcRangeLog_ != null) {
                if (gdcRangeLog_ == null) {
                    gdcRangeLog_ = new global::JALDETO.Metamodel.System.Range();
                }
                GdcRangeLog.MergeFrom(other.GdcRangeLog);
            }
            if (other.gdcRangeVoter_ != null) {
                if (gdcRangeVoter_ == null) {
                    gdcRangeVoter_ = new global::JALDETO.Metamodel.System.Range();
                }
                GdcRangeVoter.MergeFrom(other.GdcRangeVoter);
            }
            if (other.gdcRangeGlue_ != null) {
                if (gdcRangeGlue_ == null) {
                    gdcRangeGlue_ = new global::JALDETO.Metamodel.System.Range();
                }
                GdcRangeGlue.MergeFrom(other.GdcRangeGlue);
            }
            if (other.gdcRangeBl_ != null) {
                if (gdcRangeBl_ == null) {
                    gdcRangeBl_ = new global::JALDETO.Metamodel.System.Range();
                }
                GdcRangeBl.MergeFrom(other.GdcRangeBl);
            }
            if (other.GdcDmProtocol != 0) {
                GdcDmProtocol = other.GdcDmProtocol;
            }
            if (other.GdcDmSilProtocol != 0) {
                GdcDmSilProtocol = other.GdcDmSilProtocol;
            }
            if (other.GdcLogProtocol != 0) {
                GdcLogProtocol = other.GdcLogProtocol;
            }
            // Combines both unknown-field sets. The result may still be null if both were null.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop. Each other value is
            // the full tag, field number and wire type together, so each case below matches one
            // exact encoding.
            while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                    default:
                  // A tag with no case, including a known field number sent with a different wire
                  // type, is stored as an unknown field rather than causing an error.
                  _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    case 10: {
                        // When a field appears more than once in the input, each read overwrites
                        // the last, so the final value wins. The same holds for every scalar case.
                        LabelShort = input.ReadString();
                        break;
                    }
                    case 18: {
                        LabelLong = input.ReadString();
                        break;
                    }
                    case 24: {
                        IsDmMaster = input.ReadBool();
                        break;
                    }
                    case 32: {
                        IsBmMaster = input.ReadBool();
                        break;
                    }
                    case 40: {
                        IsLogMaster = input.ReadBool();
                        break;
                    }
                    case 48: {
                        IsSafe = input.ReadBool();
                        break;
                    }
                    case 56: {
                        NvramCount = input.ReadUInt32();
                        break;
                    }
                    case 64: {
                        NvramVersion = input.ReadUInt32();
                        break;
                    }
                    case 72: {
                        FlashVerion = input.ReadUInt32();
                        break;
                    }
                    case 82: {
                        // Each tag 82 adds one string, so the list keeps its elements in the order
                        // they were read and adds to anything already there.
                        physicalLink_.AddEntriesFrom(input, _repeated_physicalLink_codec);
                        break;
                    }
                    case 90: {
                        dataLink_.AddEntriesFrom(input, _repeated_dataLink_codec);
                        break;
                    }
                    case 98: {
                        // The Range is created only when its tag is seen, so a field missing from
                        // the input stays null. Repeated occurrences of the tag are read into the
                        // same instance and merged rather than replacing it.
                        if (gdcRangeDmGpd_ == null) {
                            gdcRangeDmGpd_ = new global::JALDETO.Metamodel.System.Range();
                        }
                        input.ReadMessage(gdcRangeDmGpd_);
                        break;
                    }
                    case 106: {
                        if (gdcRangeDmLpd_ == null) {
                            gdcRangeDmLpd_ = new global::JALDETO.Metamodel.System.Range();
                        }
                        input.ReadMessage(gdcRangeDmLpd_);
                        break;
                    }
                    case 114: {
                        if (gdcRangeDdm_ == null) {
                            gdcRangeDdm_ = new global::JALDETO.Metamodel.System.Range();
                        }
                        input.ReadMessage(gdcRangeDdm_);
                        break;
                    }
                    case 122: {
                        if (gdcRangeLog_ == null) {
                            gdcRangeLog_ = new global::JALDETO.Metamodel.System.Range();
                        }
                        input.ReadMessage(gdcRangeLog_);
                        break;
                    }
                    // ReadTag gives back the decoded value 130 (field 16, type 2), not the two raw
                    // bytes WriteTo emits for it.
                    case 130: {
                        if (gdcRangeVoter_ == null) {
                            gdcRangeVoter_ = new global::JALDETO.Metamodel.System.Range();
                        }
                        input.ReadMessage(gdcRangeVoter_);
                        break;
                    }
                    case 138: {
                        if (gdcRangeGlue_ == null) {
                            gdcRangeGlue_ = new global::JALDETO.Metamodel.System.Range();
                        }
                        input.ReadMessage(gdcRangeGlue_);
                        break;
                    }
                    case 146: {
                        if (gdcRangeBl_ == null) {
                            gdcRangeBl_ = new global::JALDETO.Metamodel.System.Range();
                        }
                        input.ReadMessage(gdcRangeBl_);
                        break;
                    }
                    case 152: {
                        // Tag 152 is field 19 as a varint, decoded here to a 32-bit unsigned
                        // value.
                        GdcDmProtocol = input.ReadUInt32();
                        break;
                    }
                    case 160: {
                        GdcDmSilProtocol = input.ReadUInt32();
                        break;
                    }
                    case 168: {
                        GdcLogProtocol = input.ReadUInt32();
                        break;
                    }
                }
            }
        }
    }
}
