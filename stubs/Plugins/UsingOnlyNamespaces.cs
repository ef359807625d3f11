// Stand-in for libraries the code names only in `using` lines (DradaVan, GF, dfg, FF, Game, Const_LanguageKey,
// Assets.Scripts, Pomelo): nothing of them is used. A namespace exists in an assembly only through a type, so each
// holds an internal placeholder type.
namespace DradaVan.NetWork { internal static class NamespacePlaceholder { } }
namespace DradaVan.Device { internal static class NamespacePlaceholder { } }
namespace GF.ParallelLoadResource { internal static class NamespacePlaceholder { } }
namespace dfg { internal static class NamespacePlaceholder { } }
namespace dfg.math { internal static class NamespacePlaceholder { } }
namespace FF { internal static class NamespacePlaceholder { } }
namespace Game { internal static class NamespacePlaceholder { } }
namespace Const_LanguageKey { internal static class NamespacePlaceholder { } }
namespace Assets.Scripts.Game { internal static class NamespacePlaceholder { } }
namespace Assets.Scripts.Common { internal static class NamespacePlaceholder { } }
namespace Pomelo.DotNetClient { internal static class NamespacePlaceholder { } }
