namespace App {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    
    
    public sealed class BusyIndicator : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line hidden
        
        
        #line 24 "..\..\Icon.xaml"
        internal System.Windows.Shapes.Path SpinnerPath;
        
        #line default
        #line hidden
        
        
        #line 24 "..\..\Icon.xaml"
        internal System.Windows.Media.RotateTransform SpinnerRotation;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        public BusyIndicator() {
            ElementResources.Attach(this, ThemeResources.Theme);
            ComponentInitializer.Initialize(this);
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
            System.Uri resourceLocater = new System.Uri("/App;component/src/busyindicator.xaml", System.UriKind.Relative);
            ComponentLoader.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SpinnerPath = ((System.Windows.Shapes.Path)(target));
            return;
            case 2:
            this.SpinnerRotation = ((System.Windows.Media.RotateTransform)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
