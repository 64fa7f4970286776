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
			ElementResources.Attach(this, ThemeResources.Theme);
			ImportViewInitializer.Initialize(this);
		}

		private UpdateViewModel ViewModel
		{
			set
			{
				ElementDataContext.Assign(this, value);
			}
		}

		private void Import_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Runs only when the view becomes visible. Hiding it queues nothing.
			if (BoolUnboxer.UnboxBool(PropertyChangeValue.GetNewValue(ref e)))
			{
				// The empty action does no work of its own. It is only queued on this view's
				// dispatcher.
				DispatcherPost.BeginInvoke(ElementDispatcher.GetDispatcher(this), (DispatcherPriority)EmbeddedDataReader.ReadInt32(212), new Action(delegate
				{
				}));
			}
		}
	}
	
}
