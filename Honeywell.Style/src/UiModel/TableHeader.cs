/*
 * Describes the columns of a sortable table and sizes them to fit their content. Columns are
 * appended with Index equal to their position. Each column holds a back reference to this header
 * and the View current at the time, so View should be set before columns are added. Sized columns
 * also store the public getter of the named property on T. CalculateHeaderSizes uses that getter
 * to format each row's value and measure it with the text typeface at size 16. Reset clears the
 * sort direction on every column but one and removes the view's sort descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Honeywell.Style.UiModel
{
	public class TableHeader
	{
		public static Typeface HeaderTypeface;
		public static Typeface TextTypeface;
		public static NumberSubstitution NumberStyle;

		private readonly List<ColumnHeader> _columns = new List<ColumnHeader>();
		public List<ColumnHeader> Columns => _columns;
		public ICollectionView View { get; set; }

		static TableHeader()
		{
			// Both typefaces use the same font family resource; the header one is bold oblique and
			// the text one is regular.
			HeaderTypeface = new Typeface(new FontFamily("../Resources/Fonts/#HoneywellSansTT-Book"), FontStyles.Oblique, FontWeights.Bold, FontStretches.Normal);
			TextTypeface = new Typeface(new FontFamily("../Resources/Fonts/#HoneywellSansTT-Book"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
			NumberStyle = new NumberSubstitution();
		}

		public void AddSizedColumn<T>(string property)
		{
			var type = typeof(T);
			// Getter is null when T has no public property of that name. CalculateHeaderSizes
			// skips such columns.
			_columns.Add(new ColumnHeader
			{
				Caption = property,
				PropertyName = property,
				View = View,
				Index = _columns.Count,
				Header = this,
				Getter = type.GetProperty(property)?.GetMethod,
			});
		}

		public void AddColumn(string property)
		{
			_columns.Add(new ColumnHeader
			{
				Caption = property,
				PropertyName = property,
				View = View,
				Index = _columns.Count,
				Header = this
			});
		}

		public void AddSizedColumn<T>(string caption, string property)
		{
			var type = typeof(T);
			_columns.Add(new ColumnHeader
			{
				Caption = caption,
				PropertyName = property,
				View = View,
				Index = _columns.Count,
				Header = this,
				Getter = type.GetProperty(property)?.GetMethod,
			});
		}

		public void AddColumn(string caption, string property)
		{
			_columns.Add(new ColumnHeader
			{
				Caption = caption,
				PropertyName = property,
				View = View,
				Index = _columns.Count,
				Header = this
			});
		}

		public void Reset(ColumnHeader exceptionColumn)
		{
			_columns.ForEach(c =>
			{
				// Only the column passed in keeps its Ascending value; passing null resets every
				// column.
				if (c != exceptionColumn)
				{
					c.Ascending = null;
				}
			});

			View.SortDescriptions.Clear();
		}

		public void CalculateHeaderSizes<T>()
		{
			var columns = _columns.Where(c => c.Getter != null).ToList();
			// Cast throws if a row in View is not a T.
			foreach (T item in View.Cast<T>())
			{
				foreach (var column in columns)
				{
					var st = $"{column.Getter.Invoke(item, null)}";
					// Width only grows. A value measuring 60 becomes 100 with the 40 padding, and
					// a later, shorter value leaves it at 100. Captions are not measured here.
					column.Width = Math.Max(column.Width, this.MeasureString(st, false).Width + 40.0);
				}
			}
		}

		private Size MeasureString(string text, bool header)
		{
			var formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, header ? HeaderTypeface : TextTypeface, 16, Brushes.Black);
			return new Size(formattedText.Width, formattedText.Height);
		}
	}
}
