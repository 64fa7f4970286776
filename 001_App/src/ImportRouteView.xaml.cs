using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace App
{
    public sealed partial class ImportView : UserControl
	{
		public ImportView()
		{
			InstanceHolder051.Attach(this, ThemeResources.Theme);
			SingletonHolder0112.Initialize(this);
		}

		private UpdateViewModel ViewModel
		{
			set
			{
				StateHolder001.Assign(this, value);
			}
		}

		private void Import_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Runs only when the view becomes visible. Hiding it queues nothing.
			if (BoolUnboxer.UnboxBool(InstanceHolder071.GetNewValue(ref e)))
			{
				// The empty action does no work of its own. It is only queued on this view's
				// dispatcher.
				StaticInstanceHolder45.BeginInvoke(VoucherHolder.GetDispatcher(this), (DispatcherPriority)EmbeddedDataReader.ReadInt32(212), new Action(delegate
				{
				}));
			}
		}
	}
	
}
