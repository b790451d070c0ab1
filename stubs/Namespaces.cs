// Stand-in for two plug-ins whose namespaces the controllers import and use nothing from.
// A namespace only reaches another assembly through a type, so each holds one internal placeholder.
namespace ES2 { internal class Placeholder { } }
namespace DradeVo.Util { internal class Placeholder { } }
