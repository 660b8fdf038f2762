using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SnagitCommonDotNet.Utilities;

namespace SnagitCommonDotNet.ShareHistory
{
	/// <summary>
	/// One document shared to one destination.
	/// </summary>
	public class ShareEvent
	{
		public string DocumentName { get; set; }
		public string DestinationName { get; set; }
		public string DestinationLink { get; set; }
		public DateTime Date { get; set; }
		public Bitmap Thumbnail { get; set; }
	}

	/// <summary>
	/// Records what was shared where, and lists it in a window. It keeps no WPF type, so recording
	/// works without the window.
	/// </summary>
	public class DotNetShareHistory : IShareHistory, IShareHistoryInterop
	{
		private readonly List<ShareEvent> _shareEvents = new List<ShareEvent>();
		private Action _reloadWindow;

		/// <summary>
		/// The thumbnail is copied during the call: the caller deletes its bitmap afterwards.
		/// </summary>
		public void AddShareEvent(string documentName, string destinationName, string destinationLink, IntPtr documentHBitmap)
		{
			lock (_shareEvents)
			{
				_shareEvents.Add(new ShareEvent
				{
					DocumentName = documentName,
					DestinationName = destinationName,
					DestinationLink = destinationLink,
					Date = DateTime.Now,
					Thumbnail = documentHBitmap == IntPtr.Zero ? null : Image.FromHbitmap(documentHBitmap),
				});
			}
			Refresh();
		}

		public IList<ShareEvent> GetShareEvents(SortingType sorting)
		{
			lock (_shareEvents)
			{
				switch (sorting)
				{
					case SortingType.Name:
						return _shareEvents.OrderBy(e => e.DocumentName, StringComparer.CurrentCultureIgnoreCase).ToList();
					case SortingType.Destination:
						return _shareEvents.OrderBy(e => e.DestinationName, StringComparer.CurrentCultureIgnoreCase).ToList();
					default:
						return _shareEvents.OrderByDescending(e => e.Date).ToList();
				}
			}
		}

		public void OpenShareHistoryWindow()
		{
			UtilityMethods.CallOnUIThread(ShowWindow);
		}

		private void ShowWindow()
		{
			var window = new ShareHistoryWindow(this);
			_reloadWindow = window.Reload;
			window.Closed += (sender, e) => _reloadWindow = null;
			window.Show();
		}

		public void Refresh()
		{
			_reloadWindow?.Invoke();
		}
	}
}
