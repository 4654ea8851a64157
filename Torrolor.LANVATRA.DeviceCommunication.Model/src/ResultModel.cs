/*
 * Wraps an operation outcome with a typed payload. Result starts false. SetError keeps it false
 * and records the message, while SetData sets it true and leaves Message unchanged.
 */
using System;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class ResultModel<T>
    {
        public bool Result { get; private set; }

        public T Data { get; set; }

        public string Message { get; private set; }

        public ResultModel()
        {
            Message = String.Empty;
            this.Result = false;
        }

        public void SetError(string msg)
        {
            this.Result = false;
            this.Message = msg;
        }

        public void SetData(T data)
        {
            this.Result = true;
            this.Data = data;
        }
    }
}
