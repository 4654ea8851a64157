// 只被using引用、不含类型的命名空间
namespace CommonModuleCustomTool.Plugin.MergeTest.PublicClass { }
namespace CommonModuleCustomTool.Plugin.MergeTest.ViewModels { }
namespace CommonModuleCustomTool.Plugin.MergeTest.Models { }
