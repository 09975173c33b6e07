// Namespaces of the maker's libraries the module imports without using any of their types.
namespace Hnc.Application { }
namespace Hnc.Foundation { }
namespace HncOfficeModule { }
namespace TalretecFileFormat { }
namespace TalretecOfficeModule.Interop.OfficeInterface { }
