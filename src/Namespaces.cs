// Namespaces that src/ only imports with `using`; an empty declaration is enough for them to exist.
namespace BeltaTec { }
namespace GlobalDefine { }
namespace Common { }
