using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;


namespace App
{
	/// <summary>
	/// Interaction logic for ErrorMessage.xaml
	/// </summary>
	public sealed partial class MapView : UserControl
	{
		public MapView()
		{
			ElementResources.Attach(this, ThemeResources.Theme);
			InitializeComponent();
		}

		void Button_Click(object sender, RoutedEventArgs e)
		{
			// If DataContext is unset or of another type, the click does nothing.
			var emb = DataContext as StatusViewModel;
			if (emb != null)
			{
				emb.Visible = false;
			}
		}
	}
}
