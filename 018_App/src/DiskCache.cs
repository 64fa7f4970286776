/*
 * Keeps one text content file and an XML timestamp file together in a subfolder under a root
 * directory. Each path lookup recreates that subfolder, so reads and writes still work if it was
 * removed. Write replaces both files under a lock, first copying each old file to a backup.
 * WriteAsync backs up and deletes both old files, waits until each is gone, then writes only the
 * content. GetCachedTimestamp returns null unless both files exist.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace App
{
	public sealed class DiskCache
	{
		private string rootPath;

		/// <summary>
		/// Only Write takes this lock; WriteAsync and the read methods do not.
		/// </summary>
		private object syncRoot = new object();

		public DiskCache(string path)
		{
			CacheRootPathSetter.Set(this, path);
			if (!DirectoryPresence.Exists(path))
			{
				DirectoryCreation.CreateDirectory(path);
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

		private string GetContentFilePath()
		{
			// Shares its middle path segment with the timestamp path, so both files sit in the
			// same subfolder.
			string path = PathJoin.Combine(CacheRootPath.Get(this), StringTable.Get(889), StringTable.Get(904));
			DirectoryCreation.CreateDirectory(PathParent.GetDirectoryName(path));
			return path;
		}

		private string GetTimestampFilePath()
		{
			string path = PathJoin.Combine(CacheRootPath.Get(this), StringTable.Get(889), StringTable.Get(937));
			DirectoryCreation.CreateDirectory(PathParent.GetDirectoryName(path));
			return path;
		}

		public bool CurrentFileExists()
		{
			return FilePresence.Exists(GetContentFilePath());
		}

		public string ReadCurrentContent()
		{
			string path = GetContentFilePath();
			if (!FilePresence.Exists(path))
			{
				return null;
			}
			return TextFileReader.ReadAllText(path);
		}

		public DateTime? GetCachedTimestamp()
		{
			if (!CurrentFileExists())
			{
				return null;
			}
			string path = GetTimestampFilePath();
			if (!FilePresence.Exists(path))
			{
				return null;
			}
			// Reads the attribute that Write stores, using the same attribute name.
			return AttributeNullableDate.From(ElementAttribute.Read(XElementFromPath.Load(path), XNameFactory.Create(StringTable.Get(970))));
		}

		internal void Write(string content, DateTime timestamp)
		{
			lock (syncRoot)
			{
				string contentPath = GetContentFilePath();
				// Each file is backed up just before it is overwritten, so the previous version
				// survives as a copy.
				BackupFile(contentPath);
				TextFileWriter.WriteAllText(contentPath, content);
				string timestampPath = GetTimestampFilePath();
				BackupFile(timestampPath);
				XElement root = XElementFactory.Create(XNameFactory.Create(StringTable.Get(993)));
				XElementAdder.Add(root, XAttributeFactory.Create(XNameFactory.Create(StringTable.Get(970)), timestamp));
				XElementSaver.Save(root, timestampPath);
			}
		}

		internal async Task WriteAsync(Guid id, string content)
		{
			FileInfo contentFile = FileInfoFactory.Create(GetContentFilePath());
			if (InfoPresence.FileExists(contentFile))
			{
				BackupFile(FileFullName.Get(contentFile));
				FileInfoRemoval.Delete(contentFile);
				// Polls until the deletion can be seen before moving on.
				while (FilePresence.Exists(FileFullName.Get(contentFile)))
				{
					await AsyncPause.Delay(Constants.Get(4716));
				}
			}
			FileInfo timestampFile = FileInfoFactory.Create(GetTimestampFilePath());
			if (InfoPresence.FileExists(timestampFile))
			{
				BackupFile(FileFullName.Get(timestampFile));
				FileInfoRemoval.Delete(timestampFile);
				while (FilePresence.Exists(FileFullName.Get(timestampFile)))
				{
					await AsyncPause.Delay(Constants.Get(4728));
				}
			}
			TextFileWriter.WriteAllText(GetContentFilePath(), content);
		}

		private void BackupFile(string path)
		{
			// The backup name is the source path with a fixed suffix appended.
			string backupPath = TextJoin.Append(path, StringTable.Get(1018));
			if (FilePresence.Exists(path))
			{
				// The old backup is deleted first, and the loop waits until it is gone, so the
				// copy never collides with it.
				FileRemoval.Delete(backupPath);
				while (FilePresence.Exists(backupPath))
				{
					ThreadPause.Sleep(Constants.Get(196));
				}
				FileCopy.Copy(path, backupPath);
				FileSecurity security = FileAccessControl.Get(backupPath);
				AccessRuleProtection.Set(security, Constants.Get(200) != 0, Constants.Get(204) != 0);
				FileAccessControlSetter.Set(backupPath, security);
			}
		}
	}
}
