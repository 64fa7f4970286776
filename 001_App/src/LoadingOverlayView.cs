namespace App
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for UC_CatencExtensions.xaml
    /// </summary>
    public sealed class LoadingOverlayView : UserControl, IComponentConnector
    {
        internal Border OverlayBorder;
        internal BusyIndicator StatusIndicator;
        internal TextBox MessageTextBox;
        private bool _contentLoaded;

        /// <summary>
        /// UC_CatencExtensions constructor.
        /// </summary>
        public LoadingOverlayView()
        {
            Telerik.Windows.Controls.StyleManager.SetTheme(this, ThemeResources.Theme);

            InitializeComponent();

            var backgroundColor = this.TryFindResource("ca60d0eea9e533631717f743a86870835Brush") as Brush;

            if (backgroundColor != null)
            {
                StatusIndicator.SpinnerPath.Fill = backgroundColor;
            }
        }

        /// <summary>
        /// Write-only view model property.
        /// </summary>
        AsyncRefreshViewModel ViewModel { set => DataContext = value; }

        /// <summary>
        /// Moves keyboard focus to the message box once the control has become visible.
        /// The work is queued on the dispatcher so it runs after the control has been loaded.
        /// </summary>
        private  void Export_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    bool setFocus = this.MessageTextBox.Focusable;
                    Keyboard.Focus(this.MessageTextBox);
                    this.MessageTextBox.Focus();
                }));
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/App;component/src/loadingoverlayview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
                this.OverlayBorder = ((System.Windows.Controls.Border)(target));
                return;
            case 2:
                this.StatusIndicator = ((BusyIndicator)(target));
                return;
            case 3:
                ((System.Windows.Controls.StackPanel)(target)).IsVisibleChanged += Export_OnIsVisibleChanged;
                return;
            case 4:
                this.MessageTextBox = ((System.Windows.Controls.TextBox)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
 }
