/*
 * Models a wizard as an ordered list of steps. Each step has an optional number, a caption, a
 * last-step flag and a Processed flag for the view. WizardStepList builds the steps, keeps
 * LastStep true only on the final one, and numbers them from 1 when ShowIndex is on. Navigation
 * moves CurrentStep within the valid range and marks every step up to and including it as
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
	public class WizardStep: PropertyChangedBase
	{
		private bool _processed;
		private string _index;

		public string Index
		{
			get { return _index; }
			set
			{
				if (value == _index) return;
				_index = value;
				NotifyOfPropertyChange(() => Index);
			}
		}

		public string Caption { get; set; }
		public bool LastStep { get; set; }

		public bool Processed
		{
			get { return _processed; }
			set
			{
				if (value == _processed)
				{
					return;
				}

				_processed = value;
				NotifyOfPropertyChange(() => Processed);
			}
		}
	}

	public class WizardStepList
	{
		private bool _showIndex;

		public ObservableCollection<WizardStep> Steps { get; private set; }

		public bool ShowIndex
		{
			get { return _showIndex; }
			set
			{
				if (_showIndex == value)
				{
					return;
				}

				_showIndex = value;

				UpdateListIndex();
			}
		}

		public bool ForceUpper { get; set; }

		public int CurrentStep { get; set; }

		public WizardStepList()
		{
			// This equals the default, so the setter returns before UpdateListIndex runs while
			// Steps is still null.
			ShowIndex = false;
			ForceUpper = true;
			Steps = new ObservableCollection<WizardStep>();
		}

		/// <summary>
		/// CurrentStep is not reset here.
		/// </summary>
		public void Clear()
		{
			Steps.Clear();
		}

		public void Add(IEnumerable<string> captions)
		{
			foreach (var caption in captions)
			{
				Add(caption);
			}
		}

		public void Add(string caption)
		{
			// ForceUpper starts true, so captions are upper-cased by default, and a null caption
			// then throws.
			var newStep = new WizardStep
			{
				Index = ShowIndex ? (Steps.Count + 1).ToString() : null, Caption = ForceUpper ? caption.ToUpper() : caption, LastStep = true
			};

			if (Steps.Count != 0)
			{
				Steps[Steps.Count - 1].LastStep = false;
			}
			else
			{
				// The first step starts processed, which matches CurrentStep 0.
				newStep.Processed = true;
			}

			Steps.Add(newStep);
		}

		public void GotoNextStep()
		{
			SetCurrentStep(CurrentStep + 1);
		}

		public void SkipStep()
		{
			// The skipped step is still marked processed, because every index up to CurrentStep
			// is.
			SetCurrentStep(CurrentStep + 2);
		}

		public void GotoPreviousStep()
		{
			SetCurrentStep(CurrentStep - 1);
		}

		public void SetCurrentStep(int newIndex)
		{
			// With 4 steps, 5 clamps to 3 and -1 clamps to 0. With no steps the result is 0.
			CurrentStep = Math.Max(Math.Min(newIndex, Steps.Count - 1), 0);
			for (var i = 0; i < Steps.Count; i++)
			{
				Steps[i].Processed = (i <= CurrentStep);
			}
		}

		private void UpdateListIndex()
		{
			if (Steps == null)
			{
				return;
			}

			for (var i = 0; i < Steps.Count; i++)
			{
				Steps[i].Index = ShowIndex ? (i + 1).ToString() : null;
			}
		}
	}
}
