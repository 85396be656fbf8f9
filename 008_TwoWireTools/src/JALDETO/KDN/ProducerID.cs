using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.KDN {

    #region Enums
    public enum ProducerID {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("DUMMY")] Dummy = 0,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("FIELD_DEVICE")] FieldDevice = 1,
    }
  #endregion

}
