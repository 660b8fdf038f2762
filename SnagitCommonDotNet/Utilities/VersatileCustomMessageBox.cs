using System;
using System.Windows;
using WPFCommonViewModel.Command;

namespace SnagitCommonDotNet.Utilities
{
    /// <summary>
    ///     A balloon message box that allows you to specify your own buttons.
    ///     Note that this will always be a Balloon message box.
    /// </summary>
    public class VersatileCustomMessageBox : CustomMessageBox
    {
        public VersatileCustomMessageBox(string message, string title)
            : base(message, title)
        {
        }

        /// <summary>
        /// Handlers may set close to false to keep the dialog open after the button is clicked.
        /// </summary>
        public delegate void ButtonSelectedDelegate(uint uButton, ref bool close);
        public event ButtonSelectedDelegate ButtonSelected;

        /// <summary>
        /// Only returned when a button closes the dialog; ShowDialog gives 0 otherwise.
        /// </summary>
        uint _response = UInt32.MaxValue;

        // ReSharper disable once TooManyArguments
        public void AddButton(string text, uint id, bool isCancel, bool isDefault)
        {
            AddButton(new ButtonVm
            {
                Text = text,
                IsCancel = isCancel,
                IsDefault = isDefault,
                ClickedCommand = new RelayCommand(() =>
                {
                    var close = true;

                    // ReSharper disable once UseNullPropagation
                    if (ButtonSelected != null)
                    {
                        ButtonSelected(id, ref close);
                    }

                    if (close)
                    {
                        // Recorded before DialogResult is set, because setting it closes the
                        // window and ShowDialog then reads this value.
                        _response = id;
                        DialogResult = true;
                        Close();
                    }
                })
            });
        }

        // Show a dialog. Returns 0 if closed with X, otherwise one of the IDs passed

        public new uint ShowDialog()
        {
            // Closing with the title-bar X leaves DialogResult unset, so 0 is returned; button IDs
            // should therefore not be 0.
            uint response = 0;
            var ret = base.ShowDialog();
            if (ret.HasValue && ret.Value)
            {
                response = _response;
            }
            return response;
        }
    }
}
