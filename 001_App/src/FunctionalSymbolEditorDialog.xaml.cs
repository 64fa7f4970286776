using System.Windows.Controls;

namespace App {
public sealed partial class PageView : UserControl {

/// <summary>
/// Initializes a new instance of the <see cref="PageView"/> class.
/// </summary>
public PageView () {
    // Loads the markup-defined layout; without this call no markup content is applied.
    this.InitializeComponent();
}
}
}
