// Some files import this namespace without taking any type from it; it holds one internal
// placeholder so the namespace exists.
namespace Torrolor.LANVATRA.Frame.PluginModels.Models
{
    internal static class NamespacePlaceholder
    {
    }
}
