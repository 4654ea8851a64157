/*
 * Generic result envelope pairing a success flag with a payload, message and optional exception;
 * each argument-taking constructor chains to the four-argument one with defaults.
 */
using System;

namespace Torrolor.LANVATRA.Common.BasicModel
{
	public class ResponseModel<T>
	{
		public bool Result { get; set; }

		/// <summary>
		/// No constructor sets Key, so it stays empty unless assigned afterwards.
		/// </summary>
		public string Key { get; set; } = string.Empty;

		public string Message { get; set; } = string.Empty;

		public T Data { get; set; }

		public Exception Error { get; set; }

		public ResponseModel(bool result, T data, string message, Exception exp)
		{
			Result = result;
			Data = data;
			Message = message;
			Error = exp;
		}

		public ResponseModel(bool result, T data, string message) : this(result, data, message, null)
		{
		}

		/// <summary>
		/// Message becomes "OK" when result is true, "Fail" otherwise.
		/// </summary>
		public ResponseModel(bool result, T data) : this(result, data, result ? "OK" : "Fail", null)
		{
		}

		public ResponseModel(bool result) : this(result, default(T), string.Empty, null)
		{
		}

		/// <summary>
		/// Reads ex.Message, so a null ex throws here.
		/// </summary>
		public ResponseModel(Exception ex) : this(false, default(T), ex.Message, ex)
		{
		}

		public ResponseModel()
		{
		}
	}
}
