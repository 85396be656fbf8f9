/*
 * Defines a protobuf message holding seven maps: parameters keyed by unsigned id, an
 * unsigned-to-unsigned id mapping, three cluster maps keyed by string, and structs and units keyed
 * by string. Static codecs describe each map's wire layout. WriteTo, CalculateSize and
 * MergeFrom(CodedInputStream) all use those same codecs, so the three must stay in step. Parsing
 * reads tags in a loop and routes each known tag to its map. Any other tag goes into an
 * unknown-field set, which is written back out, compared, hashed, cloned and merged along with the
 * maps.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace JALDETO.Metamodel.Parameter
{
    public sealed class MetaModel : IMessage<MetaModel>, IMessage, IEquatable<MetaModel>, IDeepCloneable<MetaModel>
    {
        /// <summary>
        /// Shared parser whose factory gives each parse a fresh, empty instance to fill through
        /// MergeFrom.
        /// </summary>
        private static readonly MessageParser<MetaModel> _parser = new MessageParser<MetaModel>(() => new MetaModel());

        /// <summary>
        /// Holds fields whose tags this class does not recognise. It stays null until one is read
        /// or merged, which is why later members check it for null.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Each map's entry tag is its field number shifted left three bits, plus wire type 2. For
        /// example, field 3 gives 3*8+2 = 26, the tag matched in MergeFrom.
        /// </summary>
        public const int ParametersByIdFieldNumber = 1;
        public const int MappingGdcToIdFieldNumber = 2;
        public const int CheckClustersFieldNumber = 3;
        public const int DeriveClustersFieldNumber = 4;
        public const int GroupClustersFieldNumber = 5;
        public const int StructsFieldNumber = 6;
        public const int UnitsFieldNumber = 7;

        /// <summary>
        /// Each map entry is encoded as a small message: the key as field 1 (tag 8, varint) and the
        /// value as field 2 (tag 18, length-delimited message). The last argument is the outer tag
        /// for the whole entry, here 10 for field 1.
        /// </summary>
        private static readonly MapField<uint, Parameter>.Codec _map_parametersById_codec =
            new MapField<uint, Parameter>.Codec(FieldCodec.ForUInt32(8u), FieldCodec.ForMessage(18u, Parameter.Parser), 10u);
        /// <summary>
        /// The value here is a plain varint, so its tag is 16 (field 2, wire type 0) rather than
        /// 18.
        /// </summary>
        private static readonly MapField<uint, uint>.Codec _map_mappingGdcToId_codec =
            new MapField<uint, uint>.Codec(FieldCodec.ForUInt32(8u), FieldCodec.ForUInt32(16u), 18u);
        /// <summary>
        /// String keys use tag 10 (field 1, length-delimited). The three cluster codecs differ only
        /// in their outer tag: 26, 34 or 42.
        /// </summary>
        private static readonly MapField<string, Cluster>.Codec _map_checkClusters_codec =
            new MapField<string, Cluster>.Codec(FieldCodec.ForString(10u), FieldCodec.ForMessage(18u, Cluster.Parser), 26u);
        private static readonly MapField<string, Cluster>.Codec _map_deriveClusters_codec =
            new MapField<string, Cluster>.Codec(FieldCodec.ForString(10u), FieldCodec.ForMessage(18u, Cluster.Parser), 34u);
        private static readonly MapField<string, Cluster>.Codec _map_groupClusters_codec =
            new MapField<string, Cluster>.Codec(FieldCodec.ForString(10u), FieldCodec.ForMessage(18u, Cluster.Parser), 42u);
        private static readonly MapField<string, Struct>.Codec _map_structs_codec =
            new MapField<string, Struct>.Codec(FieldCodec.ForString(10u), FieldCodec.ForMessage(18u, Struct.Parser), 50u);
        private static readonly MapField<string, Unit>.Codec _map_units_codec =
            new MapField<string, Unit>.Codec(FieldCodec.ForString(10u), FieldCodec.ForMessage(18u, Unit.Parser), 58u);

        /// <summary>
        /// Readonly and created up front, so the map properties never return null. Only the copy
        /// constructor assigns different instances.
        /// </summary>
        private readonly MapField<uint, Parameter> parametersById_ = new MapField<uint, Parameter>();
        private readonly MapField<uint, uint> mappingGdcToId_ = new MapField<uint, uint>();
        private readonly MapField<string, Cluster> checkClusters_ = new MapField<string, Cluster>();
        private readonly MapField<string, Cluster> deriveClusters_ = new MapField<string, Cluster>();
        private readonly MapField<string, Cluster> groupClusters_ = new MapField<string, Cluster>();
        private readonly MapField<string, Struct> structs_ = new MapField<string, Struct>();
        private readonly MapField<string, Unit> units_ = new MapField<string, Unit>();

        [DebuggerNonUserCode]
        public static MessageParser<MetaModel> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            // Looks up this message's descriptor by its position among the file's message types,
            // so the index must follow the schema's message order.
            get { return ParameterReflection.Descriptor.MessageTypes[8]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public MetaModel()
        {
        }

        [DebuggerNonUserCode]
        public MetaModel(MetaModel other) : this()
        {
            parametersById_ = other.parametersById_.Clone();
            mappingGdcToId_ = other.mappingGdcToId_.Clone();
            checkClusters_ = other.checkClusters_.Clone();
            deriveClusters_ = other.deriveClusters_.Clone();
            groupClusters_ = other.groupClusters_.Clone();
            structs_ = other.structs_.Clone();
            units_ = other.units_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public MetaModel Clone()
        {
            // Goes through the copy constructor, so any field added to the class must also be
            // copied there.
            return new MetaModel(this);
        }

        [DebuggerNonUserCode]
        public MapField<uint, Parameter> ParametersById
        {
            get { return parametersById_; }
        }

        [DebuggerNonUserCode]
        public MapField<uint, uint> MappingGdcToId
        {
            get { return mappingGdcToId_; }
        }

        [DebuggerNonUserCode]
        public MapField<string, Cluster> CheckClusters
        {
            get { return checkClusters_; }
        }

        [DebuggerNonUserCode]
        public MapField<string, Cluster> DeriveClusters
        {
            get { return deriveClusters_; }
        }

        [DebuggerNonUserCode]
        public MapField<string, Cluster> GroupClusters
        {
            get { return groupClusters_; }
        }

        [DebuggerNonUserCode]
        public MapField<string, Struct> Structs
        {
            get { return structs_; }
        }

        [DebuggerNonUserCode]
        public MapField<string, Unit> Units
        {
            get { return units_; }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            // An argument of another type becomes null through the as cast and so compares
            // unequal.
            return Equals(other as MetaModel);
        }

        [DebuggerNonUserCode]
        public bool Equals(MetaModel other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            // Maps compare by their key/value content, not by reference. The first differing map
            // ends the check.
            if (!ParametersById.Equals(other.ParametersById))
                return false;
            if (!MappingGdcToId.Equals(other.MappingGdcToId))
                return false;
            if (!CheckClusters.Equals(other.CheckClusters))
                return false;
            if (!DeriveClusters.Equals(other.DeriveClusters))
                return false;
            if (!GroupClusters.Equals(other.GroupClusters))
                return false;
            if (!Structs.Equals(other.Structs))
                return false;
            if (!Units.Equals(other.Units))
                return false;
            // Unknown fields take part in equality, so messages with identical maps but different
            // unrecognised data are unequal. Two null sets count as equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // XOR-combines the per-map hashes starting from 1. Every part that Equals checks is
            // folded in, so equal messages give equal hashes.
            int hash = 1;
            hash ^= ParametersById.GetHashCode();
            hash ^= MappingGdcToId.GetHashCode();
            hash ^= CheckClusters.GetHashCode();
            hash ^= DeriveClusters.GetHashCode();
            hash ^= GroupClusters.GetHashCode();
            hash ^= Structs.GetHashCode();
            hash ^= Units.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            // Fields are written in field-number order, each map as one tagged entry per key. An
            // empty map writes nothing.
            parametersById_.WriteTo(output, _map_parametersById_codec);
            mappingGdcToId_.WriteTo(output, _map_mappingGdcToId_codec);
            checkClusters_.WriteTo(output, _map_checkClusters_codec);
            deriveClusters_.WriteTo(output, _map_deriveClusters_codec);
            groupClusters_.WriteTo(output, _map_groupClusters_codec);
            structs_.WriteTo(output, _map_structs_codec);
            units_.WriteTo(output, _map_units_codec);
            // Unknown fields are written last, so unrecognised data read earlier survives a
            // parse-and-write round trip.
            if (_unknownFields != null)
                _unknownFields.WriteTo(output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            // Adds up each map's size with the same codecs WriteTo uses, plus the unknown fields.
            // The result therefore equals the byte count WriteTo produces.
            int size = 0;
            size += parametersById_.CalculateSize(_map_parametersById_codec);
            size += mappingGdcToId_.CalculateSize(_map_mappingGdcToId_codec);
            size += checkClusters_.CalculateSize(_map_checkClusters_codec);
            size += deriveClusters_.CalculateSize(_map_deriveClusters_codec);
            size += groupClusters_.CalculateSize(_map_groupClusters_codec);
            size += structs_.CalculateSize(_map_structs_codec);
            size += units_.CalculateSize(_map_units_codec);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(MetaModel other)
        {
            // A null source is ignored rather than rejected.
            if (other == null)
                return;

            // Entries from other are added key by key into this instance's existing maps. The maps
            // of other are read but not changed.
            parametersById_.Add(other.parametersById_);
            mappingGdcToId_.Add(other.mappingGdcToId_);
            checkClusters_.Add(other.checkClusters_);
            deriveClusters_.Add(other.deriveClusters_);
            groupClusters_.Add(other.groupClusters_);
            structs_.Add(other.structs_);
            units_.Add(other.units_);
            // Combines both unknown-field sets. When both are null the result stays null.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            // ReadTag returns 0 at end of input, which ends the loop. Fields may arrive in any
            // order, and a map field may appear many times, each occurrence carrying one entry.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // Each call reads one length-delimited entry. If the key is already
                        // present, the later entry's value replaces the earlier one.
                        parametersById_.AddEntriesFrom(input, _map_parametersById_codec);
                        break;

                    case 18:
                        mappingGdcToId_.AddEntriesFrom(input, _map_mappingGdcToId_codec);
                        break;

                    case 26:
                        checkClusters_.AddEntriesFrom(input, _map_checkClusters_codec);
                        break;

                    case 34:
                        deriveClusters_.AddEntriesFrom(input, _map_deriveClusters_codec);
                        break;

                    case 42:
                        groupClusters_.AddEntriesFrom(input, _map_groupClusters_codec);
                        break;

                    case 50:
                        structs_.AddEntriesFrom(input, _map_structs_codec);
                        break;

                    case 58:
                        units_.AddEntriesFrom(input, _map_units_codec);
                        break;

                    default:
                        // Any tag not listed above is stored along with its payload rather than
                        // dropped, so WriteTo can emit it again.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                }
            }
        }
    }
}
