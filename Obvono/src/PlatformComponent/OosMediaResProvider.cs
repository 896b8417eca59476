/*
 * Uploads media files to cloud object storage and builds the local cache paths and remote URLs
 * used to download photos and voice clips. Before an upload, PutFile checks for a temporary
 * federation token and fetches one if needed, then builds a storage client from it. The token, its
 * expiry time and the client are shared state that is replaced together on each successful fetch.
 * An interlocked flag lets only one fetch run at a time. The file also holds a result type, the
 * FileAttribute descriptor built by the Create* factories, Android dialog helpers and a page
 * controller whose methods have empty bodies.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Locations;
using System.Net;
using System.Net.Http;
using System.Text;
using Android.Util;
using Newtonsoft.Json;
using Obvono.Core;
using Obvono.Message.HTTP;
using Obvono.AndroidDriver;
using Obvono.Shared;
using Obvono.Shared.ComponentInterface;
using Obvono.Shared.Core;
using Obvono.Shared.HttpRemote;
using System.Threading.Tasks;
using Oss = Aliyun.OpenServices.OpenStorageService;
using System.IO;


namespace Obvono.PlatformComponent
{
	public class OosMediaResProvider : Shared.ComponentInterface.IMediaResProvider, IDisposable
	{
		Shared.Credentials credentials;

		/// <summary>
		/// Expiry of the current token, in UTC. Setting it to the current time makes
		/// FederationTokenValidate fail, which forces a new fetch.
		/// </summary>
		private DateTime timeOut = DateTime.UtcNow;
		/// <summary>
		/// 0 when no token fetch is running and 1 while one is; it is only changed through
		/// Interlocked calls in GetFederationToken.
		/// </summary>
		private int lockState = 0;
		private Oss.OssClient client;


		private string picBulck = "obvonostore";
		private string voiceBulck = "xmvoice";
		private string headDir = "cmhp";

		/// <summary>
		/// 0 means not loaded yet, so the getter reads the stored login id again on every access
		/// until that id is non-zero.
		/// </summary>
		private long _xmUserId = 0;
		protected long XmUserId
		{
			get
			{
				if (_xmUserId == 0)
				{
					_xmUserId = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
				}
				return _xmUserId;
			}
		}
		/// <summary>
		/// Returns a success result, FederationTokenError if no valid token could be obtained, or a
		/// MakeCommonError result. Every upload goes to the picBulck bucket; the attribute's Bulck
		/// value is not read here.
		/// </summary>
		public async Task<FileUploadResult> PutFile(FileAttribute fileAttri)
		{
			var resultFederation = await CheckFederationToken();
			if (!resultFederation.Successed)
			{
				return FileUploadResult.FederationTokenError;
			}
			// Stays 0 when fileAttri is null or an OssException has a code other than
			// AccessDenied, so MakeCommonError returns a failure with ErrorCode 0 and no message.
			int code = 0;
			try
			{
				if (fileAttri != null)
				{
					Oss.PutObjectResult result = client.PutObject(picBulck, fileAttri.RemoteRelativeUrl, fileAttri.LocalCachePath);
					ComponentManager.Logger.Info("PutFile", result.ETag);
					return new FileUploadResult() { Sucessed = true };
				}
			}
			catch (WebException hex)
			{
				if (hex.IsNetException())
				{
					code = -1;
				}
				else
				{
					code = -3;
				}
			}
			catch (Oss.OssException ex)
			{
				if (ex.ErrorCode == "AccessDenied")
				{
					// Marks the token as expired so the next upload fetches new credentials.
					timeOut = DateTime.UtcNow;
					code = -2;
				}
			}
			catch (InvalidOperationException)
			{
				code = -4;
				ComponentManager.Logger.Error("PutHeadPicInternal", "客户端代码无法处理或解析返回结果。这种情况有可能是服务器返回的结果不完整，或不再符合SDK设计时的规范。如果持续遇到该错误，请考虑升级SDK版本，或联系我们");
			}
			catch (Exception ex)
			{
				code = -5;
				ComponentManager.Logger.Error("PutHeadPicInternal", "未知异常: {0},stacktrace: {1}", ex.Message, ex.StackTrace);
			}
			return MakeCommonError(code);
		}

		/// <summary>
		/// Share pictures are prefixed with the user id and stored remotely under "hbshare", with a
		/// flat local copy in the temp folder.
		/// </summary>
		public FileAttribute CreateSharePic()
		{
			FileAttribute attri = new FileAttribute();
			attri.FileName = XmUserId +"_"+ GetDynFileName();
			attri.RemoteRelativeUrl = System.IO.Path.Combine("hbshare", attri.FileName);
			attri.LocalCachePath = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().TempFilePath(), attri.FileName);
			return attri;
		}

		public FileAttribute CreateHeadPic()
		{
			FileAttribute attri = new FileAttribute();
			attri.FileName = GetDynFileName();
			attri.RemoteRelativeUrl = System.IO.Path.Combine(headDir, attri.FileName);
			attri.LocalCachePath = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().TempFilePath(), attri.FileName);
			return attri;
		}
		/// <summary>
		/// Like CreatePic, but the descriptor is tagged with the "ZhengJian" bucket name.
		/// </summary>
		public FileAttribute CreateZhengJianPic()
		{
			FileAttribute attri = new FileAttribute();
			attri.FileName = GetDynFileName();
			attri.RemoteRelativeUrl = System.IO.Path.Combine(XmUserId.ToString(), attri.FileName);
			// The local path repeats the remote relative path, so the user id becomes a subfolder
			// of the photo cache.
			attri.LocalCachePath = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().UserCachePhotoPath(), attri.RemoteRelativeUrl);
			attri.Bulck = "ZhengJian";
			return attri;
		}

		public FileAttribute CreatePic()
		{
			FileAttribute attri = new FileAttribute();
			attri.FileName = GetDynFileName();
			attri.RemoteRelativeUrl = System.IO.Path.Combine(XmUserId.ToString(), attri.FileName);
			attri.LocalCachePath = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().UserCachePhotoPath(), attri.RemoteRelativeUrl);
			return attri;
		}

		public FileAttribute CreateVoice()
		{
			FileAttribute attri = new FileAttribute();
			attri.FileName = GetDynFileName();
			attri.RemoteRelativeUrl = System.IO.Path.Combine(XmUserId.ToString(), attri.FileName);
			attri.LocalCachePath = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().UserCacheAudioPath(), attri.RemoteRelativeUrl);
			return attri;
		}

		public FileAttribute CreateTaskVoice(string taskId)
		{
			FileAttribute attri = new FileAttribute();
			attri.FileName = GetDynFileName();
			attri.RemoteRelativeUrl = System.IO.Path.Combine(XmUserId.ToString(), attri.FileName);
			// Task files are cached under a per-task folder:
			// TaskCacheAudioPath/taskId/userId/fileName.
			attri.LocalCachePath = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().TaskCacheAudioPath(), taskId, attri.RemoteRelativeUrl);
			return attri;
		}
		public FileAttribute CreateTaskPhoto(string taskId)
		{
			FileAttribute attri = new FileAttribute();
			attri.FileName = GetDynFileName();
			attri.RemoteRelativeUrl = System.IO.Path.Combine(XmUserId.ToString(), attri.FileName);
			attri.LocalCachePath = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().TaskCachePhotoPath(), taskId, attri.RemoteRelativeUrl);
			return attri;
		}

		/// <summary>
		/// Maps a remote key to its cached file. Example: p0 "7%2Fabc", taskId "t1", width 200
		/// gives TaskCachePhotoPath/t1/7/abc@200. Each width is cached as its own file, and the
		/// parent folder is created if it is missing.
		/// </summary>
		public string TaskPhotoCacheFile(string p0, string taskId, int width = 0)
		{
			// Decodes only the encoded slash in both letter cases, so an encoded key becomes
			// nested folders.
			string s1 = p0.Replace("%2F", "/").Replace("%2f", "/");
			if (width > 0)
			{
				s1 = s1 + "@" + width;
			}
			string baseDir = ComponentManager.DeviceInfoProviderInstance().TaskCachePhotoPath();
			string path = EnsureInsideFolder(baseDir, System.IO.Path.Combine(baseDir, taskId, s1));
			string taskDirectory = System.IO.Path.GetDirectoryName(path);
			if (!System.IO.Directory.Exists(taskDirectory))
			{
				System.IO.Directory.CreateDirectory(taskDirectory);
			}
			return path;
		}
		/// <summary>
		/// With a positive width, the size suffix is appended to the key after "@". Otherwise the
		/// key is appended unchanged to the photo host.
		/// </summary>
		public string RemotePhotoUrl(string p0, int width = 0)
		{
			if (width > 0)
			{
				return string.Format("{0}{1}@{2}w_1l", WebServiceManager.Instance.PhotoImageHost, p0, width);
			}
			return string.Format(WebServiceManager.Instance.PhotoImageHost + p0);
		}

		/// <summary>
		/// Fetches the sized image into the task photo cache. An empty key returns false, and any
		/// failure is logged and returns false, including a path rejected by EnsureInsideFolder.
		/// </summary>
		public async Task<bool> DownloadPhoto(string p0, string taskId, int width)
		{
			if (string.IsNullOrEmpty(p0))
			{
				return false;
			}
			try
			{
				var webclient = new WebClient();
				// The URL uses the key as given, while the local path uses the decoded key.
				Uri uri = new Uri(RemotePhotoUrl(p0, width));
				string path = TaskPhotoCacheFile(p0, taskId, width);
				await webclient.DownloadFileTaskAsync(uri, path);
			}
			catch (Exception ex)
			{
				ComponentManager.Logger.Error("DownloadPhoto", ex.StackTrace);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same mapping as TaskPhotoCacheFile but without a task folder or width suffix, rooted at
		/// the user audio cache.
		/// </summary>
		public string LocalVoiceCacheFile(string p0)
		{
			string baseDir = ComponentManager.DeviceInfoProviderInstance().UserCacheAudioPath();
			string path = EnsureInsideFolder(baseDir, System.IO.Path.Combine(baseDir,
				p0.Replace("%2F", "/").Replace("%2f", "/")));
			string taskDirectory = System.IO.Path.GetDirectoryName(path);
			if (!System.IO.Directory.Exists(taskDirectory))
			{
				System.IO.Directory.CreateDirectory(taskDirectory);
			}
			return path;
		}

		public string TaskLocalVoiceCacheFile(string p0, string taskId)
		{
			string baseDir = ComponentManager.DeviceInfoProviderInstance().TaskCacheAudioPath();
			string path = EnsureInsideFolder(baseDir, System.IO.Path.Combine(baseDir, taskId,
				p0.Replace("%2F", "/").Replace("%2f", "/")));
			string taskDirectory = System.IO.Path.GetDirectoryName(path);
			if (!System.IO.Directory.Exists(taskDirectory))
			{
				System.IO.Directory.CreateDirectory(taskDirectory);
			}
			return path;
		}
		/// <summary>
		/// Resolves both paths to absolute form and throws ArgumentException unless the path lies
		/// under baseDir. An empty baseDir means the current directory. It returns the path as
		/// given, not the resolved one.
		/// </summary>
		private static string EnsureInsideFolder(string baseDir, string path)
		{
			// The trailing separator stops a sibling such as "/cacheX" from matching a root of
			// "/cache". Because of it, a path equal to the root itself is rejected.
			string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
				.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
				+ System.IO.Path.DirectorySeparatorChar;
			string full = System.IO.Path.GetFullPath(path);
			if (!full.StartsWith(root, StringComparison.Ordinal))
			{
				throw new ArgumentException("Path is outside the cache folder.");
			}
			return path;
		}
		public string RemoteVoiceUrl(string p0)
		{
            return WebServiceManager.Instance.VoiceHost + p0;
		}

		/// <summary>
		/// Downloads into the task audio cache and returns false on an empty key or any exception.
		/// </summary>
		public async Task<bool> DownloadVoice(string p0, string taskId)
		{
			if (string.IsNullOrEmpty(p0))
			{
				return false;
			}
			try
			{
				var webclient = new WebClient();
				Uri uri = new Uri(RemoteVoiceUrl(p0));
				ComponentManager.Logger.Info("DownloadVoice", uri.ToString());
				string path = TaskLocalVoiceCacheFile(p0, taskId);
				await webclient.DownloadFileTaskAsync(uri, path);
			}
			catch (Exception ex)
			{
				ComponentManager.Logger.Error("DownloadVoice", ex.StackTrace);
				return false;
			}
			return true;
		}

		/// <summary>
		/// When the token is missing or near expiry, this requests a new one. If another thread is
		/// already fetching (code 103), it blocks for 3 seconds and then checks again whether that
		/// fetch produced a valid token.
		/// </summary>
		private async Task<ProcessResult> CheckFederationToken()
		{
			if (!FederationTokenValidate())
			{
				var tokenResult = await GetFederationToken();
				if (tokenResult.ErrorCode == 103)
				{
					// Thread.Sleep blocks the calling thread rather than awaiting.
					System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
					if (!FederationTokenValidate())
					{
						return ProcessResult.ErrorReuslt("没有获取到口令");
					}
				}
			}
			return ProcessResult.SuccessedReuslt;
		}

		/// <summary>
		/// Compare-and-swap from 0 to 1 admits only one caller. The finally block resets the flag
		/// even when the request throws, and a caller that finds the flag set gets error 103 at
		/// once.
		/// </summary>
		private async Task<ProcessResult> GetFederationToken()
		{
			if (System.Threading.Interlocked.CompareExchange(ref this.lockState, 1, 0) == 0)
			{
				try
				{
					var alyClient = WebServiceManager.Instance.AlyServiceApi;
					var result = await alyClient.GetFederationToken();
					if (result.Successed)
					{
						// Credentials, expiry and client are replaced together, so the client
						// always matches the stored expiry.
						credentials = result.Data.Credentials;
						timeOut = credentials.Expiration;
						client = new Oss.OssClient(result.Data.EndPoint, credentials.AccessKeyId, credentials.AccessKeySecret, credentials.SecurityToken);
					}
					return result;
				}
				catch (Exception ex)
				{
					ComponentManager.Logger.Error("GetFederationToken未处理异常", ex.GetMessage());
					return ProcessResult.ErrorReuslt(ex.GetMessage());
				}
				finally
				{
					System.Threading.Interlocked.Exchange(ref this.lockState, 0);
				}
			}
			return ProcessResult.ErrorReuslt(103, "其它线程正在获取");
		}

		/// <summary>
		/// A token counts as valid only while a client exists and more than 3 minutes remain.
		/// Example: a token expiring in 2 minutes is treated as expired.
		/// </summary>
		private bool FederationTokenValidate()
		{
			if (client != null)
			{
				return (timeOut - DateTime.UtcNow).TotalMinutes > 3;
			}
			return false;
		}

		/// <summary>
		/// Codes -1 to -5 each get a fixed message. Any other code, such as 0, leaves ErrorMessage
		/// null.
		/// </summary>
		private FileUploadResult MakeCommonError(int errorCode)
		{
			FileUploadResult result = new FileUploadResult();
			result.Sucessed = false;
			result.ErrorCode = errorCode;
			switch (errorCode)
			{
				case -1:
					result.ErrorMessage = "网络不可用";
					break;
				case -2:
					result.ErrorMessage = "访问被拒绝";
					break;
				case -3:
					result.ErrorMessage = "其它网络错误";
					break;
				case -4:
					result.ErrorMessage = "OOS服务端已升级，客户端需要升级才能使用";
					break;
				case -5:
					result.ErrorMessage = "未知错误";
					break;
			}
			return result;
		}

		public string BuildOssFileName(long xmUserId)
		{
			// Base64 of the 8-byte tick count is 12 characters with one '=' pad, so 11 characters
			// remain. They may include '+' and '/', and the '/' would add path levels to the key.
			string idx = Convert.ToBase64String(BitConverter.GetBytes(DateTime.UtcNow.Ticks)).Replace("=", "");
			return Convert.ToString(xmUserId) + "/" + idx;
		}
		/// <summary>
		/// Same 11-character tick encoding, with '+' and '/' swapped for '-' and '_' so the name is
		/// a single path segment. Two calls in the same tick return the same name.
		/// </summary>
		private string GetDynFileName()
		{
			string idx = Convert.ToBase64String(BitConverter.GetBytes(DateTime.UtcNow.Ticks)).Replace("=", "");
			idx = idx.Replace("+", "-");
			idx = idx.Replace("/", "_");
			return idx;
		}
		/// <summary>
		/// Nothing is released. The storage client and credentials are simply left to the garbage
		/// collector.
		/// </summary>
		public void Dispose()
		{
		}
	}
	public class FileUploadResult
	{
		public bool Sucessed { get; set; }
		public int ErrorCode { get; set; }
		public string ErrorMessage { set; get; }
		public string FileName { get; set; }
		public string RemoteUrl { get; set; }


		/// <summary>
		/// Each access returns a new instance with ErrorCode 101, so callers may change it without
		/// affecting others.
		/// </summary>
		public static FileUploadResult FederationTokenError
		{
			get
			{
				return new FileUploadResult()
				{
					ErrorCode = 101,
					Sucessed = false,
					ErrorMessage = "获取令牌失败"
				};
			}
		}
	}

	public class FileAttribute
	{

		/// <summary>
		/// The internal constructor limits creation to this assembly, such as the Create* factories
		/// above.
		/// </summary>
		internal FileAttribute() { }
		public string RemoteRelativeUrl { get; set; }
		public string LocalCachePath
		{
			get;set;
		}
		public string FileName { get; set; }
		public string Bulck { get; set; }
	}
	public class MessageBox
	{

		private Android.Content.Context _ContextInstance;
		public MessageBox(Android.Content.Context m_Context)
		{
			_ContextInstance = m_Context;
		}
		public void ShowInfoDialog(string m_Message)
		{
			// Uses a fixed default title and delegates to the two-argument overload.
			ShowInfoDialog("信息", m_Message);
		}
		public void ShowInfoDialog(string m_Title, string m_Message)
		{
			Android.App.AlertDialog.Builder dialog =
				new Android.App.AlertDialog.Builder(_ContextInstance);
			Android.App.AlertDialog alertDialog = dialog.Create();

			alertDialog.SetTitle(m_Title);
			alertDialog.SetMessage(m_Message);
			alertDialog.SetButton("确认", (s, ev) =>
			{
				alertDialog.Dismiss();
			});
			alertDialog.Show();

		}
		public void ShowYesOrNoDialog(string m_Message)
		{
			// Neither button has an action, so pressing either one only dismisses the dialog.
			ShowTwoChoiceDialog("询问", m_Message, "是", "否", null);
		}
		public void ShowTwoChoiceDialog(string m_Title, string m_Message, string m_PositiveText, string m_NegativeText, System.Action m_PositiveAction)
		{
			ShowTwoChoiceDialog(m_Title, m_Message, m_PositiveText, m_NegativeText, m_PositiveAction, null);
		}

		public void ShowAskUpdateDialog()
		{
			ShowTwoChoiceDialog("提醒", "发现新版本\r\n要现在就更新应用吗?", "马上下载", "稍候更新", () =>
			{
				// Opens the update address through an ACTION_VIEW intent, so the system picks the
				// app that handles the link.
				Android.Net.Uri address = Android.Net.Uri.Parse("http://update.appvendor.example");
				var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, address);
				_ContextInstance.StartActivity(intent);
			});
		}
		/// <summary>
		/// Both actions may be null. The negative button dismisses the dialog explicitly only when
		/// no negative action is given; otherwise it just runs that action.
		/// </summary>
		public void ShowTwoChoiceDialog(string m_Title, string m_Message, string m_PositiveText, string m_NegativeText, System.Action m_PositiveAction, System.Action m_NegativeAction)
		{
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(_ContextInstance);
			Android.App.AlertDialog AlartDialogInstance = dialog.Create();

			AlartDialogInstance.SetTitle(m_Title);
			AlartDialogInstance.SetMessage(m_Message);
			AlartDialogInstance.SetButton(m_PositiveText, (s, ev) =>
			{
				if (m_PositiveAction != null)
				{
					m_PositiveAction();
				}
			});
			AlartDialogInstance.SetButton2(m_NegativeText, (s, ev) =>
			{
				if (m_NegativeAction == null)
				{
					AlartDialogInstance.Dismiss();
					return;
				}
				m_NegativeAction();
			});
			AlartDialogInstance.Show();
		}
	}

	/// <summary>
	/// Every method has an empty body, and OpenLevel always returns 0.
	/// </summary>
	public class AndroidPageController
	{
		public AndroidPageController()
		{

		}
		public void CloseAllPage()
		{
		}
		public void ReturnToBegin()
		{
		}
		public int OpenLevel()
		{
			return 0;
		}
		public void OpenPage(int page)
		{
		}
		public void ClosePage(int page)
		{
		}
		/// <summary>
		/// Page ids used by OpenPage and ClosePage, grouped by hundreds.
		/// </summary>
		public class Pages
		{
			public const int ViewLocationPage = 10;
			public const int ViewPhototPage = 20;

			public const int LookOtherInfoPage = 101;
			public const int LookOtherTaskPage = 102;

			public const int TaskDetailInfoPage = 201;

			public const int RoomDetailPage = 301;
            public const int TaskChatPage = 401;
            
        }
	}

}
