using System;
using System.IO;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace App
{
	/// <summary>
	/// Stores one content file and one XML timestamp file under RootPath; Write calls are
	/// serialised by syncRoot, but WriteAsync takes no lock.
	/// </summary>
	public sealed class DiskCache
	{
		private string rootPath;

		private object syncRoot = new object();

		/// <summary>
		/// Creates the root folder when it is missing, so the paths built later can assume it
		/// exists.
		/// </summary>
		public DiskCache(string path)
		{
			RootPathSetter.Invoke(this, path);
			if (!ExistenceChecker.Invoke(path))
			{
				CouponHolder.Invoke(path);
			}
		}

		public string RootPath
		{
			get
			{
				return rootPath;
			}
			internal set
			{
				rootPath = value;
			}
		}

		/// <summary>
		/// Both path getters create the parent folder on every call, so callers never need to
		/// create it first.
		/// </summary>
		private string GetContentFilePath()
		{
			string text = TunnelKind.Invoke(Holder43.Invoke(this), StringTable.Get(889), StringTable.Get(904));
			CouponHolder.Invoke(Holder1272.Invoke(text));
			return text;
		}

		private string GetTimestampFilePath()
		{
			string text = TunnelKind.Invoke(Holder43.Invoke(this), StringTable.Get(889), StringTable.Get(937));
			CouponHolder.Invoke(Holder1272.Invoke(text));
			return text;
		}

		public bool CurrentFileExists()
		{
			return ClientKind.Invoke(GetContentFilePath());
		}

		public string ReadCurrentContent()
		{
			string text = GetContentFilePath();
			if (!ClientKind.Invoke(text))
			{
				return null;
			}
			return TextFileReader.Invoke(text);
		}

		/// <summary>
		/// Returns null when either file is missing, so a timestamp file left without content
		/// reports no timestamp.
		/// </summary>
		public DateTime? GetCachedTimestamp()
		{
			if (!CurrentFileExists())
			{
				return null;
			}
			string text = GetTimestampFilePath();
			if (!ClientKind.Invoke(text))
			{
				return null;
			}
			return WidgetPool.Invoke(SyncKind.Call(Holder012.Invoke(text), BundleKind.Invoke(StringTable.Get(970))));
		}

		internal void Write(string content, DateTime timestamp)
		{
			// The lock keeps a concurrent Write from interleaving the backup and rewrite of the
			// two files.
			lock (syncRoot)
			{
				string text = GetContentFilePath();
				BackupFile(text);
				MeterReadingHolder.Invoke(text, content);
				string text2 = GetTimestampFilePath();
				BackupFile(text2);
				XElement root = InstanceHolder135.Invoke(BundleKind.Invoke(StringTable.Get(993)));
				Holder091.Call(root, Holder16.Invoke(BundleKind.Invoke(StringTable.Get(970)), (object)timestamp));
				QueueKind.Call(root, text2);
			}
		}

		/// <summary>
		/// Removal is asynchronous: after each delete request it polls until the file is gone, and
		/// the id is not used.
		/// </summary>
		internal async Task WriteAsync(Guid id, string content)
		{
			FileInfo contentFile = ColorPalette.Invoke(GetContentFilePath());
			if (SignalKind.Call(contentFile))
			{
				BackupFile(RegistryKind.Call(contentFile));
				GestureTracker.Call(contentFile);
				while (ClientKind.Invoke(RegistryKind.Call(contentFile)))
				{
					await InstanceHolder001.Invoke(Constants.Get(4716));
				}
			}
			FileInfo timestampFile = ColorPalette.Invoke(GetTimestampFilePath());
			if (SignalKind.Call(timestampFile))
			{
				BackupFile(RegistryKind.Call(timestampFile));
				GestureTracker.Call(timestampFile);
				while (ClientKind.Invoke(RegistryKind.Call(timestampFile)))
				{
					await InstanceHolder001.Invoke(Constants.Get(4728));
				}
			}
			MeterReadingHolder.Invoke(GetContentFilePath(), content);
		}

		/// <summary>
		/// Any earlier backup is removed first, waiting until it has disappeared, so the copy never
		/// collides with it.
		/// </summary>
		private void BackupFile(string path)
		{
			string text = FunnelKind.Invoke(path, StringTable.Get(1018));
			if (ClientKind.Invoke(path))
			{
				Holder139.Invoke(text);
				while (ClientKind.Invoke(text))
				{
					Holder61.Invoke(Constants.Get(196));
				}
				Holder78.Invoke(path, text);
				FileSecurity security = InputQueueHolder.Invoke(text);
				FenceKind.Call(security, Constants.Get(200) != 0, Constants.Get(204) != 0);
				InstanceHolder088.Invoke(text, security);
			}
		}
	}
}
