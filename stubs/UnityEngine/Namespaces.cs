// Stand-in for Unity (and Prime31's shared DLL): the namespaces that the game's `using` lines name.
// Nothing from them is used; each holds one empty type so that the namespace exists.
namespace UnityEngine.UI { internal class Placeholder {} }
namespace UnityEngine.SceneManagement { internal class Placeholder {} }
namespace P31RestKit { internal class Placeholder {} }
