// 树中有文件导入这些命名空间但不从中取用任何类型；各放一个内部占位类，使命名空间存在。
namespace Torrolor.LANVATRA.Frame.Utility.Encrypt
{
    /// <summary>
    /// Removing one makes the using directive that imports its namespace fail to compile.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.Utility.Extension
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.Utility.Util
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.Utility.DbEngine
{
    internal static class NamespacePlaceholder
    {
    }
}
