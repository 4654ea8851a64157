// Some files import these namespaces without taking any type from them; each holds one
// internal placeholder so the namespace exists.
namespace Torrolor.LANVATRA.Frame.Models.Models
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.Models.Helpers
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.Models.DbEngine
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.Models.JSression
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.Models.TaskModels
{
    internal static class NamespacePlaceholder
    {
    }
}
