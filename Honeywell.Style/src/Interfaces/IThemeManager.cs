/*
 * Declares selecting a theme by name and adding resource dictionaries, either as objects or by
 * URI.
 */
namespace Honeywell.Style.Interfaces
{
	using System;
	using System.Windows;

	public interface IThemeManager
	{
		void SelectTheme(string themeName);

		void AddResource(ResourceDictionary resource);

		void AddResource(Uri uri);
	}
}
