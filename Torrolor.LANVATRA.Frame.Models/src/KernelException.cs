/*
 * Application-level exception that carries only a message; the generated table models throw it for
 * a field name they do not map.
 */
using System;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 公共异常类
    /// </summary>
    public class KernelException:ApplicationException
    {
        public KernelException(string message)
            : base(message)
        {

        }
        public override string Message
        {
            get
            {
                return base.Message;
            }
        }

    }
}
