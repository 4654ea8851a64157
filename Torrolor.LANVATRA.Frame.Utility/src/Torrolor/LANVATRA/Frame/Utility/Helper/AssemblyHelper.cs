using System;
using System.Linq;
using System.Reflection;

namespace Torrolor.LANVATRA.Frame.Utility.Helper
{
    /// <summary>
    /// 程序集检查
    /// </summary>
    public class AssemblyHelper : Singleton<AssemblyHelper>
    {
        /// <summary>
        /// 插件程序集的公钥标记必须与框架（本程序集）相同，否则抛出异常（防止被修改后重新编译的插件加载）
        /// </summary>
        public void CheckPublicKeyTokenAndThrowEx(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }
            // A null token (unsigned assembly) becomes an empty array, so two unsigned assemblies
            // compare equal and a signed one never matches an unsigned one.
            var expected = typeof(AssemblyHelper).Assembly.GetName().GetPublicKeyToken() ?? new byte[0];
            var actual = assembly.GetName().GetPublicKeyToken() ?? new byte[0];
            if (!expected.SequenceEqual(actual))
            {
                throw new Exception("程序集公钥标记不符：" + assembly.FullName);
            }
        }
    }
}
