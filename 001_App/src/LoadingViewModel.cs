/*
 * A view model, exported for composition, that turns spinner messages from the Prism event
 * aggregator into two bindable values: whether the busy spinner shows and the text shown with it.
 * The constructor builds one handler and subscribes it to SpinnerEvent, so every published
 * SpinnerMessage reaches it. A hide message turns the flag off and empties the text. Each of the
 * seven show values it tests turns the flag on and takes its text from one text source's GetText.
 */
namespace App
{
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// CatencExtensions ViewModel from Prism View pattern.
    /// </summary>
    [Export]
    internal sealed class LoadingViewModel : BindableBase
    {
        /// <summary>
        /// True to bind RadBusyIndicator control; otherwise, false.
        /// </summary>
        private bool showSpinner;

        /// <summary>
        /// Loading text the control will render.
        /// </summary>
        private string loadingText;

        /// <summary>
        /// Handler for the messages that show or hide the spinner.
        /// </summary>
        private Action<SpinnerMessage> spinnerMessageHandler;

        /// <summary>
        /// LoadingViewModel constructor.
        /// </summary>
        [ImportingConstructor]
        public LoadingViewModel(IEventAggregator eventAggregator)
        {
            if (eventAggregator == null)
            {
                // The aggregator is used only here in the constructor, so a null one fails at once
                // rather than leaving the spinner never subscribed.
                throw new ArgumentNullException("eventAggregator");
            }

            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                ShowSpinner = false;
            }

            // The delegate is kept in a field because Prism's Subscribe holds a weak reference by
            // default, and the field keeps the handler alive as long as this view model.
            this.spinnerMessageHandler = new Action<SpinnerMessage>(message =>
            {
                // These are separate ifs, not else-ifs; an Indicator matching none of them leaves
                // both ShowSpinner and LoadingText unchanged.
                if (message.Indicator ==
                    HandleBusyIndicator.HideBusyIndicator)
                {
                    ShowSpinner = false;
                    // Clearing the text on hide means no earlier message lingers for the next time
                    // the spinner shows.
                    LoadingText = string.Empty;
                }

                if (message.Indicator ==
                    HandleBusyIndicator.ShowAirspaceManagerBusyIndicator)
                {
                    ShowSpinner = true;
                    LoadingText = RefreshReconciliationText.GetText();
                }

                if (message.Indicator ==
                    HandleBusyIndicator.ShowCompressionManagerBusyIndicator)
                {
                    ShowSpinner = true;
                    LoadingText = RegeneratingHoldingsText.GetText();
                }

                if (message.Indicator ==
                    HandleBusyIndicator.ShowDocumentManagerBusyIndicator)
                {
                    ShowSpinner = true;
                    LoadingText = RefreshCatalogueText.GetText();
                }

                if (message.Indicator ==
                    HandleBusyIndicator.ShowEntityManagerBusyIndicator)
                {
                    ShowSpinner = true;
                    LoadingText = RefreshVesselPositionText.GetText();
                }

                if (message.Indicator ==
                    HandleBusyIndicator.ShowInitializeToolsBusyIndicator)
                {
                    ShowSpinner = true;
                    LoadingText = InternetLoadingText.GetText();
                }

                if (message.Indicator ==
                    HandleBusyIndicator.ShowPermitManagerBusyIndicator)
                {
                    ShowSpinner = true;
                    LoadingText = RefreshPermitsText.GetText();
                }

                if (message.Indicator ==
                    HandleBusyIndicator.ShowRouteManagerBusyIndicator)
                {
                    ShowSpinner = true;
                    LoadingText = ObtainRouteText.GetText();
                }
            });

            // With no thread option given, the handler runs on the thread that publishes the
            // message.
            eventAggregator.
                GetEvent<SpinnerEvent>().
                Subscribe(this.spinnerMessageHandler);
        }

        /// <summary>
        /// FOr RadBusyIndicator IsBusy property.
        /// </summary>
        public bool ShowSpinner
        {
            get => showSpinner;
            set
            {
                // SetProperty raises PropertyChanged only when the stored value actually changes.
                SetProperty(
                    ref this.showSpinner,
                    value,
                    "ShowSpinner");
                // This second notification is raised unconditionally, so bindings hear of every
                // assignment, even one with an equal value.
                OnPropertyChanged(() => this.ShowSpinner);
            }
        }

        /// <summary>
        /// FOr RadBusyIndicator BusyContent property.
        /// </summary>
        public string LoadingText
        {
            get => loadingText;
            set
            {
                SetProperty(
                    ref this.loadingText,
                    value,
                    "LoadingText");
                // As with ShowSpinner, bindings are notified on every set, including setting the
                // same text twice.
                OnPropertyChanged(() => this.LoadingText);
            }
        }
    }
 }
