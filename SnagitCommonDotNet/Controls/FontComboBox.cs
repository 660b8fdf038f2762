using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives; // Needed for Selector
using System.Windows.Data;
using System.Windows.Media;
using SnagitCommonDotNet.Utilities;

namespace SnagitCommonDotNet.Controls
{
    /// <summary>
    /// Combo box listing recent fonts above all system fonts; SelectedFont is kept in sync with
    /// SelectedIndex through FontIndexConverter.
    /// </summary>
    public class FontComboBox : ComboBox
    {
        public static readonly DependencyProperty SelectedFontProperty;

        /// <summary>
        /// True only while the drop-down is opening, to suppress FontSelected for the programmatic
        /// reselection.
        /// </summary>
        private bool _stopFiringSelectionChanged = false;
        private string _selectionBeforeOpen;

        public event EventHandler FontSelected;

        #region constructors
        static FontComboBox()
        {
            SelectedFontProperty = DependencyProperty.Register("SelectedFont", typeof(string), typeof(FontComboBox), new PropertyMetadata(""));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FontComboBox), new FrameworkPropertyMetadata(typeof(FontComboBox)));
        }

        public FontComboBox()
        {
            Loaded += FontComboBox_Loaded;
        }
        #endregion

        public string SelectedFont
        {
            get { return (string)GetValue(SelectedFontProperty); }
            set { SetValue(SelectedFontProperty, value); }
        }

        // Hooks up drop down open/close events to control the SelectedItem.
        private void FontComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooked at once so reloading the control, such as moving it between visual trees,
            // does not attach handlers or rebuild the items twice.
            Loaded -= FontComboBox_Loaded;

            // Monitor the open/close state of the drop down. 
            DropDownOpened += FontComboBox_DropDownOpened;
            DropDownClosed += FontComboBox_DropDownClosed;

            // Fire an event if the SelectedItem changes
            SelectionChanged += FontComboBox_SelectionChanged;

            Binding myBinding = new Binding("SelectedFont");
            myBinding.Converter = new FontIndexConverter(Items);
            myBinding.Source = this;
            myBinding.Mode = BindingMode.TwoWay;
            // SelectedIndex, not SelectedItem, is bound so the converter can map a font name to
            // its position in the composite item list.
            BindingOperations.SetBinding(this, Selector.SelectedIndexProperty, myBinding);

            PopulateFonts();
        }

        // Makes up the CompositeCollection for this combo. 
        private void PopulateFonts()
        {
            // Use composite collection of static list containing "Font Style" and "All Fonts", dynamic list of Top Fonts, and "All Fonts" containing all system fonts...this is the perfect storm!
            var myCompCollection = new CompositeCollection();

            // Build our top item
            var titleTopFonts = new ComboBoxItem();
            titleTopFonts.Content = SnagitCommonDotNetRes.Resources.FontComboRecentFonts;
            titleTopFonts.Style = (Style)FindResource("FontComboHeaderItem");

            // Use binding to control the visibility of "Recent Fonts" by binding to the number
            // of available items in the recent font list
            Binding visibilityBinding = new Binding("Count");
            // Binding to Count lets the header appear or disappear as fonts are added to the
            // recent list.
            visibilityBinding.Source = FontUtils.RecentFontFamilies;
            visibilityBinding.Converter = new RecentFontVisibilityConverter();
            BindingOperations.SetBinding(titleTopFonts, UIElement.VisibilityProperty, visibilityBinding);

            // Build our top hits
            var collectionContainerRecent = new CollectionContainer();
            Binding recentFontsBinding = new Binding(".");
            recentFontsBinding.Source = FontUtils.RecentFontFamilies;
            BindingOperations.SetBinding(collectionContainerRecent, CollectionContainer.CollectionProperty, recentFontsBinding);

            // Build our second item
            var titleAllFonts = new ComboBoxItem();
            titleAllFonts.Content = SnagitCommonDotNetRes.Resources.FontComboAllFonts;
            titleAllFonts.Style = (Style)FindResource("FontComboHeaderItem");

            // Build our all fonts list
            var collectionContainerAll = new CollectionContainer();
            Binding allFontsBinding = new Binding(".");
            allFontsBinding.Source = FontUtils.AvailableFontFamilies;
            BindingOperations.SetBinding(collectionContainerAll, CollectionContainer.CollectionProperty, allFontsBinding);

            // This order defines item indices: header, recent fonts, header, all fonts. A font in
            // both lists has two indices, and IndexOf finds the recent entry first.
            myCompCollection.Add(titleTopFonts);
            myCompCollection.Add(collectionContainerRecent);
            myCompCollection.Add(titleAllFonts);
            myCompCollection.Add(collectionContainerAll);

            // Replaces any items set earlier; the header items need the "FontComboHeaderItem"
            // style resource, otherwise FindResource throws.
            this.ItemsSource = myCompCollection;
        }

        // Fire our event only if the user selected a new font from the displayed list.  
        // If a user opens list and presses Esc or back clicks we don't care about that.
        private void FontComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Generate an event only if the selection was caused by the user (see FontComboBox_DropDownOpend() )
            if (!_stopFiringSelectionChanged)
            {
                FontSelected?.Invoke(sender, EventArgs.Empty); // Fire an event based that a font was set
            }
        }

        private void FontComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // ContextIdle defers the update until the popup has finished closing. Changing the
            // recent list sooner shifts items under the open popup and throws
            // InvalidOperationException.
            Dispatcher.BeginInvoke(new Action(AddUserSelectionToRecentFonts), System.Windows.Threading.DispatcherPriority.ContextIdle); // Important: Popup window must be done closing before we move it or we get an InvalidOperationException.
        }

        // Add the newly selected font to the recent list...but only if it was really a change
        private void AddUserSelectionToRecentFonts()
        {
            // Header items are not strings, so choosing one leaves the recent list unchanged.
            string selectedFont = this.SelectedItem as string;
            // Reopening and closing without a new choice does not reorder the recent list or write
            // it to disk.
            if (selectedFont != null && selectedFont != _selectionBeforeOpen)
            {
                FontUtils.RecentFontFamilies.Add(selectedFont);
                FontUtils.SaveRecentFonts();
            }
        }

        private void FontComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // Make a note of what was selected before getting into here
            _selectionBeforeOpen = this.SelectedItem as string;

            // Don't follow the SelectionChanged event in the following call to FontComboBox_SelectionChanged
            _stopFiringSelectionChanged = true;

            // Select the guilty party, I mean text we are currently on.
            SelectFontInRecentList();

            // Okay it's safe to listen for the SelectionChanged event again
            _stopFiringSelectionChanged = false;
        }

        /// <summary>
        /// Forces SelectedIndex to be re-evaluated through the converter. After the recent list is
        /// reordered, the stored index may point at the wrong font, so it is reset to -1 and the
        /// binding is reapplied.
        /// </summary>
        private void SelectFontInRecentList()
        {
            var b = BindingOperations.GetBinding(this, Selector.SelectedIndexProperty);
            if (b != null)
            {
                // The binding is cleared first; setting -1 while it is bound would push an empty
                // font name back into SelectedFont.
                BindingOperations.ClearBinding(this, Selector.SelectedIndexProperty);
                SetCurrentValue(Selector.SelectedIndexProperty, -1);
                BindingOperations.SetBinding(this, SelectedIndexProperty, b);
                // Pulls SelectedFont back through the converter to get the font's current index.
                BindingOperations.GetBindingExpression(this, SelectedIndexProperty).UpdateTarget();
            }
        }
    }
}
