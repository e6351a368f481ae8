// Stand-in for the namespaces of outside packages that src/ files import (`using X;`) but take
// nothing from: QuickEngine (extensions), EPOOutline, the game's old CustomExtension, HyBrid,
// HorizonConfig, FrameWork and CSSJT libraries, QFramework, the Highlighting System, Master Audio and
// UnityEngine.Assertions.
// A namespace needs a type to exist, so each holds one internal placeholder and nothing else.

namespace QuickEngine.Extensions { internal static class NamespacePlaceholder { } }
namespace EPOOutline { internal static class NamespacePlaceholder { } }
namespace CustomExtension { internal static class NamespacePlaceholder { } }
namespace HyBrid { internal static class NamespacePlaceholder { } }
namespace HorizonConfig { internal static class NamespacePlaceholder { } }
namespace FrameWork { internal static class NamespacePlaceholder { } }
namespace CSSJT { internal static class NamespacePlaceholder { } }
namespace QFramework { internal static class NamespacePlaceholder { } }
namespace HighlightingSystem { internal static class NamespacePlaceholder { } }
namespace DarkTonic.MasterAudio { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Assertions { internal static class NamespacePlaceholder { } }
