// Stand-in for the TMPro, I2.Loc and VSCollections packages (not available here): the files import them but use nothing from them; each namespace holds one internal marker so it exists in the built assembly.
namespace TMPro { internal static class NamespaceMarker {} }
namespace I2.Loc { internal static class NamespaceMarker {} }
namespace VSCollections { internal static class NamespaceMarker {} }
