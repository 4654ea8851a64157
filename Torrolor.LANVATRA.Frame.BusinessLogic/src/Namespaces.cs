// Some files import these namespaces without taking any type from them (012 InputForm.CaseInfoDetail,
// 015 LabelHelper); each holds one internal placeholder so the namespace exists.
namespace Torrolor.LANVATRA.Frame.BusinessLogic.PreProcessing
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.BusinessLogic.Interface
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Torrolor.LANVATRA.Frame.BusinessLogic.DataCenter
{
    internal static class NamespacePlaceholder
    {
    }
}
