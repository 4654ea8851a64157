// Stands in for the update server that 007 SoftwareUpgradeHelper / AutoUpdateManagement use (no such server
// can be had here). It serves, on http://127.0.0.1:<port>/, the REST calls the helper makes, from a folder
// whose files (relative paths, '/' separated) make up the published version:
//   POST /api/files/login                   {userName,pwd}             -> ResponseModel<string> (token)
//   POST /api/files/getmustupgradeversion   {appID,appToken}           -> ResponseModel<version>
//   POST /api/files/getmodulelist           {appID,versionID}          -> ResponseModel<{SoftwarePublishVersion,ModuleInfoModels}>
//   POST /api/files/GetFileKeyForClient     {appID,appVersion,fileMD5} -> ResponseModel<string> (file key)
//   GET  /api/files/GetFile/{key}                                      -> the file's bytes
//   POST /api/FileStore/FileUpload          {FileName,FileContent}     -> ResponseModel<object>; the file kept in the folder
//        (the file store that 005 FunctionHelper.UploadFunc sends test records to: a second instance, --port 1030)
// The POST calls after login need its token in the Authorization header; a download needs only its file key. Sign-in is a plain stand-in: with --user/--pwd
// given only that pair is let in, otherwise any pair gets a token.
// Start: mono UpdateServer.exe <folder> [--port 8080] [--version 1.0.0] [--user U --pwd P]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Torrolor.LANVATRA.Common.BasicModel;

namespace UpdateServer
{
	public class FileServer : IDisposable
	{
		private readonly string _folder;
		private readonly string _version;
		private readonly string _user;
		private readonly string _pwd;
		private readonly HttpListener _listener = new HttpListener();
		private readonly ConcurrentDictionary<string, bool> _tokens = new ConcurrentDictionary<string, bool>();
		private readonly ConcurrentDictionary<string, string> _fileKeys = new ConcurrentDictionary<string, string>();
		private Thread _thread;

		public string Prefix { get; }

		public FileServer(string folder, int port, string version = "1.0.0", string user = null, string pwd = null)
		{
			_folder = Path.GetFullPath(folder);
			_version = version;
			_user = user;
			_pwd = pwd;
			Prefix = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add(Prefix);
		}

		public void Start()
		{
			_listener.Start();
			_thread = new Thread(Serve) { IsBackground = true, Name = "UpdateServer" };
			_thread.Start();
		}

		public void Dispose()
		{
			try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
		}

		private void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		private void Handle(HttpListenerContext context)
		{
			var response = context.Response;
			try
			{
				string path = context.Request.Url.AbsolutePath.TrimEnd('/');
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				var args = string.IsNullOrWhiteSpace(body) ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(body);
				Console.WriteLine(context.Request.HttpMethod + " " + path);

				if (path.Equals("/api/files/login", StringComparison.OrdinalIgnoreCase))
				{
					if (_user != null && (Arg(args, "userName") != _user || Arg(args, "pwd") != _pwd))
					{
						Status(response, 401, "Unauthorized");
						return;
					}
					string token = Guid.NewGuid().ToString("N");
					_tokens[token] = true;
					Json(response, new ResponseModel<string>(true, token));
					return;
				}
				if (path.Equals("/api/FileStore/FileUpload", StringComparison.OrdinalIgnoreCase))
				{
					File.WriteAllBytes(Path.Combine(_folder, Path.GetFileName(Arg(args, "FileName"))), Convert.FromBase64String(Arg(args, "FileContent")));
					Json(response, new ResponseModel<object>(true, null));
					return;
				}
				string auth = context.Request.Headers["Authorization"];
				bool download = path.StartsWith("/api/files/GetFile/", StringComparison.OrdinalIgnoreCase);
				if (!download && (auth == null || !_tokens.ContainsKey(auth)))
				{
					Status(response, 401, "Unauthorized");
					return;
				}

				var files = Scan();
				var version = Version(files);
				if (path.Equals("/api/files/getmustupgradeversion", StringComparison.OrdinalIgnoreCase))
				{
					Json(response, new ResponseModel<object>(true, version));
				}
				else if (path.Equals("/api/files/getmodulelist", StringComparison.OrdinalIgnoreCase))
				{
					if (Arg(args, "versionID") != version.Guid)
					{
						Status(response, 404, "Version Not Found");
						return;
					}
					Json(response, new ResponseModel<object>(true, new { SoftwarePublishVersion = version, ModuleInfoModels = files }));
				}
				else if (path.Equals("/api/files/GetFileKeyForClient", StringComparison.OrdinalIgnoreCase))
				{
					var file = files.FirstOrDefault(x => x.Md5.Equals(Arg(args, "fileMD5"), StringComparison.OrdinalIgnoreCase));
					if (file == null)
					{
						Status(response, 404, "File Not Found");
						return;
					}
					string key = Guid.NewGuid().ToString("N");
					_fileKeys[key] = file.FilePath;
					Json(response, new ResponseModel<string>(true, key));
				}
				else if (download)
				{
					string key = path.Substring("/api/files/GetFile/".Length);
					string relative;
					if (!_fileKeys.TryGetValue(key, out relative) || !File.Exists(Path.Combine(_folder, relative)))
					{
						Status(response, 404, "File Not Found");
						return;
					}
					byte[] data = File.ReadAllBytes(Path.Combine(_folder, relative));
					response.ContentType = "application/octet-stream";
					response.ContentLength64 = data.Length;
					response.OutputStream.Write(data, 0, data.Length);
					response.Close();
				}
				else
				{
					Status(response, 404, "Not Found");
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				try { Status(response, 500, "Internal Server Error"); } catch (Exception) { }
			}
		}

		private static string Arg(Dictionary<string, string> args, string name)
		{
			string value;
			return args.TryGetValue(name, out value) ? value : null;
		}

		private static void Status(HttpListenerResponse response, int code, string reason)
		{
			response.StatusCode = code;
			response.StatusDescription = reason;
			response.Close();
		}

		private static void Json(HttpListenerResponse response, object value)
		{
			byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = data.Length;
			response.OutputStream.Write(data, 0, data.Length);
			response.Close();
		}

		/// <summary>The folder's files as the published modules: path relative to the folder, MD5, size.</summary>
		private List<ModuleInfo> Scan()
		{
			var list = new List<ModuleInfo>();
			foreach (string file in Directory.GetFiles(_folder, "*", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
			{
				using (var md5 = MD5.Create())
				using (var stream = File.OpenRead(file))
				{
					list.Add(new ModuleInfo
					{
						FilePath = file.Substring(_folder.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/'),
						FileName = Path.GetFileName(file),
						Md5 = Hex(md5.ComputeHash(stream)),
						Size = new FileInfo(file).Length.ToString(),
					});
				}
			}
			return list;
		}

		/// <summary>The version's ID is the MD5 of its file list, so it changes whenever a file does.</summary>
		private PublishVersion Version(List<ModuleInfo> files)
		{
			string listing = string.Join("\n", files.Select(x => x.FilePath + ":" + x.Md5));
			using (var md5 = MD5.Create())
			{
				return new PublishVersion
				{
					Guid = Hex(md5.ComputeHash(Encoding.UTF8.GetBytes(listing))),
					Version = _version,
					PublishDate = files.Count == 0 ? DateTime.Now : files.Max(x => File.GetLastWriteTime(Path.Combine(_folder, x.FilePath))),
					IsEnable = true,
					MustUpgrade = true,
				};
			}
		}

		private static string Hex(byte[] hash)
		{
			return string.Concat(hash.Select(b => b.ToString("x2")));
		}

		public class ModuleInfo
		{
			public string FilePath { get; set; }
			public string Md5 { get; set; }
			public string Size { get; set; }
			public string FileName { get; set; }
		}

		public class PublishVersion
		{
			public string Guid { get; set; }
			public DateTime PublishDate { get; set; }
			public string Version { get; set; }
			public bool IsEnable { get; set; }
			public bool MustUpgrade { get; set; }
		}
	}

	internal static class Program
	{
		private static int Main(string[] args)
		{
			string folder = null, version = "1.0.0", user = null, pwd = null;
			int port = 8080;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[++i]); break;
					case "--version": version = args[++i]; break;
					case "--user": user = args[++i]; break;
					case "--pwd": pwd = args[++i]; break;
					default: folder = args[i]; break;
				}
			}
			if (folder == null || !Directory.Exists(folder))
			{
				Console.Error.WriteLine("usage: mono UpdateServer.exe <folder> [--port 8080] [--version 1.0.0] [--user U --pwd P]");
				return 2;
			}
			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			using (var server = new FileServer(folder, port, version, user, pwd))
			{
				server.Start();
				Console.WriteLine("Update server on " + server.Prefix + " serving " + Path.GetFullPath(folder));
				stop.WaitOne();
			}
			return 0;
		}
	}
}
