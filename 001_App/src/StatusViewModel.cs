using Microsoft.Practices.Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Prism.PubSubEvents;


namespace App
{
	/// <summary>
	/// Data for the status panel. Every subscribed event hides the panel, whatever its payload.
	/// </summary>
	public sealed class StatusViewModel : BindableBase
	{
		#region Properties
		string _activity;
		public string Activity
		{
			get { return _activity; }
			set { SetProperty(ref _activity, value); }
		}

		string _message;
		public string Message
		{
			get { return _message; }
			set { SetProperty(ref _message, value); }
		}

		string _advice;
		public string Advice
		{
			get { return _advice; }
			set { SetProperty(ref _advice, value); }
		}

		bool _visible;
		public bool Visible
		{
			get { return _visible; }
			set { SetProperty(ref _visible, value); }
		}

		// The names the main window uses for the same values.
		public string Title
		{
			get { return Activity; }
			set { Activity = value; }
		}

		public string Text
		{
			get { return Message; }
			set { Message = value; }
		}

		public string Severity
		{
			get { return Advice; }
			set { Advice = value; }
		}

		public bool IsVisible
		{
			get { return Visible; }
			set { Visible = value; }
		}
		#endregion Properties

		#region Construction
		public StatusViewModel(IEventAggregator eventAggregator)
		{
			// Sample text lets the designer show a filled, visible panel. At runtime the text
			// starts null and the panel hidden.
			if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
			{
				Activity = "Creëren koppel- en koersdata";
				Message = "Er is niets berekend";
				Advice = @"Selecteer menupunt 'Details/NavData' om de instellingen te controleren";
				Visible = true;
			}
			InitializeEvents(eventAggregator);
		}

		void InitializeEvents(IEventAggregator eventAggregator)
		{
			// No ThreadOption is given, so handlers run on the thread that publishes.
			eventAggregator.GetEvent<ProcessingStateChangedEvent>().Subscribe(OnCancelMessage);
			eventAggregator.GetEvent<ChartSelectionEvent>().Subscribe(OnMessage);
			eventAggregator.GetEvent<AdviceEvent>().Subscribe(OnAdvice);
			eventAggregator.GetEvent<DepthEvent>().Subscribe(OnDepth);
			eventAggregator.GetEvent<WindEvent>().Subscribe(OnWind);
			eventAggregator.GetEvent<CurrentEvent>().Subscribe(OnCurrent);
			eventAggregator.GetEvent<SpeedEvent>().Subscribe(OnSpeed);
		}
		#endregion Construction

		void Reset()
		{
			// SetProperty raises no change for an equal value, so hiding an already hidden panel
			// has no effect.
			if (Visible)
			{
				Visible = false;
			}
		}

		void OnCancelMessage(bool value)
		{ Reset(); }

		void OnMessage(bool value)
		{ Reset(); }

		void OnAdvice(bool value)
		{ Reset(); }

		void OnDepth(bool value)
		{ Reset(); }

		void OnWind(bool value)
		{ Reset(); }

		void OnCurrent(bool value)
		{ Reset(); }

		/// <summary>
		/// SpeedEvent carries SpeedData rather than bool, and its payload is ignored too.
		/// </summary>
		void OnSpeed(SpeedData value)
		{ Reset(); }
	}
}
