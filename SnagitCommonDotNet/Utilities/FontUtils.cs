using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using SnagitCommonDotNet.Controls;
using static ObsaDex.DependencyInjection.Dependency;

namespace SnagitCommonDotNet.Utilities
{
	/// <summary>
	/// The font families for the font combo: the installed ones, and the recently chosen ones,
	/// kept across runs in the local app-data folder.
	/// </summary>
	public static class FontUtils
	{
		/// <summary>
		/// At most 10 recent families are kept.
		/// </summary>
		private const int MaxRecentFonts = 10;

		private static string RecentFontsFilePath => Path.Combine(
			DependencyContainer.Resolve<ISnagitPaths>().AppDataLocalSnagitDirectory, "RecentFonts.txt");

		/// <summary>
		/// Loaded once, on first use of the class. Names compare ignoring case, so "arial" and
		/// "Arial" are one entry.
		/// </summary>
		public static ObservableMruList<string> RecentFontFamilies { get; } =
			new ObservableMruList<string>(LoadRecentFonts(), MaxRecentFonts, StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// A snapshot taken on first use; fonts installed later are not listed until the next run.
		/// </summary>
		public static IEnumerable<string> AvailableFontFamilies { get; } =
			Fonts.SystemFontFamilies.Select(family => family.Source).OrderBy(name => name).ToList();

		private static IEnumerable<string> LoadRecentFonts()
		{
			try
			{
				// A missing or unreadable file gives an empty recent list.
				return File.Exists(RecentFontsFilePath) ? File.ReadAllLines(RecentFontsFilePath) : new string[0];
			}
			catch (IOException)
			{
				return new string[0];
			}
		}

		/// <summary>
		/// Write failures are swallowed; the recent list just is not kept for the next run.
		/// </summary>
		public static void SaveRecentFonts()
		{
			try
			{
				// The folder is created first, since WriteAllLines does not create it.
				Directory.CreateDirectory(Path.GetDirectoryName(RecentFontsFilePath));
				File.WriteAllLines(RecentFontsFilePath, RecentFontFamilies);
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
			}
		}
	}
}
