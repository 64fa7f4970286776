/*
 * Clears the application's local data once the user confirms a message box. It deletes matching
 * files from one folder under the base directory, removes two other folders, resets the settings
 * and the store, and then reloads the data. The steps run in order under a wait cursor. A failure
 * in any step is rethrown wrapped with a message, and the steps after it do not run.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace App;

internal sealed class TempFileCleaner
{
	public TempFileCleaner()
	{
	}

	public static async void Run()
	{
		StringCaster.CastToString(ResourceByKey.Read(ThemeResources.Theme, StringTable.ReadString(5537)));
		// Cleanup runs only when the box's result equals a number read from embedded data; any
		// other answer leaves everything untouched.
		if ((int)MessageBoxDisplay.Show(ClearCachedDataText.GetText(), ClearCachedDataTitle.GetText(), (MessageBoxButton)EmbeddedDataReader.ReadInt32(1620), (MessageBoxImage)EmbeddedDataReader.ReadInt32(1624)) == EmbeddedDataReader.ReadInt32(1628))
		{
			WaitCursorScope waitCursor = new WaitCursorScope();
			// The finally disposes the wait-cursor scope even when a step throws.
			try
			{
				DeleteFiles();
				ClearPrimaryDirectory();
				ClearSecondaryDirectory();
				ResetAllSettings();
				// The store reset is awaited before Reload, so reloading runs against the already
				// reset store.
				await ResetStore();
				Reload();
			}
			finally
			{
				if (waitCursor != null)
				{
					ScopeDisposal.Dispose(waitCursor);
				}
			}
		}
	}

	private static void ClearPrimaryDirectory()
	{
		DirectoryInfo directory = DirectoryInfoFactory.Create(PluginHost.Invoke(AppState.BaseDirectory, StringTable.ReadString(350)));
		try
		{
			DeleteDirectory(directory);
		}
		catch (Exception exception)
		{
			// The wrapped message appends the folder's full path to the looked-up text, which
			// identifies the folder that failed.
			throw WrappedExceptionFactory.Create(TextAndRegistry.Concat(StringTable.ReadString(5568), FileSystemFullName.Get(directory)), exception);
		}
	}

	private static void ClearSecondaryDirectory()
	{
		DirectoryInfo directory = DirectoryInfoFactory.Create(PluginHost.Invoke(AppState.BaseDirectory, StringTable.ReadString(1499)));
		try
		{
			DeleteDirectory(directory);
		}
		catch (Exception exception)
		{
			throw WrappedExceptionFactory.Create(TextAndRegistry.Concat(StringTable.ReadString(5631), FileSystemFullName.Get(directory)), exception);
		}
	}

	private static void DeleteFiles()
	{
		DirectoryInfo directory = DirectoryInfoFactory.Create(PluginHost.Invoke(AppState.BaseDirectory, StringTable.ReadString(5710)));
		try
		{
			FileInfo[] array = DirectoryFiles.Get(directory, StringTable.ReadString(5721));
			// The start index and the step both come from embedded data instead of literals.
			for (int i = EmbeddedDataReader.ReadInt32(1632); i < ArrayLengthReader.GetLength(array); i += EmbeddedDataReader.ReadInt32(1640))
			{
				FileInfo file = array[i];
				FileInfoDeletion.Delete(file);
				// Sleeps between checks until no file remains at the path; the loop has no
				// timeout, so a file that never disappears blocks here.
				while (FileCheck.Exists(FileSystemFullName.Get(file)))
				{
					ThreadPause.Sleep(EmbeddedDataReader.ReadInt32(1636));
				}
			}
		}
		catch (Exception exception)
		{
			throw WrappedExceptionFactory.Create(TextAndRegistry.Concat(StringTable.ReadString(5758), FileSystemFullName.Get(directory)), exception);
		}
	}

	private static void ResetAllSettings()
	{
		try
		{
			AppSettings.ResetAllSettings();
		}
		catch (Exception exception)
		{
			throw WrappedExceptionFactory.Create(StringTable.ReadString(5833), exception);
		}
	}

	/// <summary>
	/// Does nothing for a missing directory; otherwise deletes it, passing a flag from embedded
	/// data, then blocks until the path is gone.
	/// </summary>
	private static void DeleteDirectory(DirectoryInfo directory)
	{
		if (DirectoryPresence.Exists(directory))
		{
			DirectoryRemoval.Delete(directory, EmbeddedDataReader.ReadInt32(1644) != 0);
			while (DirectoryCheck.Exists(FileSystemFullName.Get(directory)))
			{
				ThreadPause.Sleep(EmbeddedDataReader.ReadInt32(1648));
			}
		}
	}

	private static async Task ResetStore()
	{
		try
		{
			// The flag passed to ResetAsync comes from embedded data.
			await AppInfo.Store.ResetAsync(EmbeddedDataReader.ReadInt32(1652) != 0);
		}
		catch (Exception exception)
		{
			throw WrappedExceptionFactory.Create(StringTable.ReadString(5894), exception);
		}
	}

	private static void Reload()
	{
		try
		{
			AppInfo.Data.Reload();
		}
		catch (Exception exception)
		{
			throw WrappedExceptionFactory.Create(StringTable.ReadString(5959), exception);
		}
	}
}
