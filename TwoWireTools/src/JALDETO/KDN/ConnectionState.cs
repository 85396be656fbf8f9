/*
 * Protobuf enum of a connection's three states. The OriginalName attributes keep the proto names
 * ONLINE, OFFLINE and LOST so reflection can map them. Online is 0, so it is the default state.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.KDN {

    #region Enums
    public enum ConnectionState {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("ONLINE")] Online = 0,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("OFFLINE")] Offline = 1,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("LOST")] Lost = 2,
    }

  #endregion

}
