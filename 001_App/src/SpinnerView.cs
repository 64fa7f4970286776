namespace App {
    
    
    /// <summary>
    /// Interaction logic for UC_BusyIndicator.xaml
    /// </summary>
    public sealed class SpinnerView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        internal System.Windows.Controls.Canvas RootCanvas;
        internal System.Windows.Shapes.Path SpinnerPath;
        private bool _contentLoaded;

        /// <summary>
        /// UC_BusyIndicator constructor.
        /// </summary>
        public SpinnerView() {
            this.InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }

            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/App;component/src/spinnerview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 2:
            this.RootCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 3:
            this.SpinnerPath = ((System.Windows.Shapes.Path)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
