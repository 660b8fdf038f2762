using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tests.Selection
{
    /// <summary>
    /// Real WinForms windows, shown under Xvfb, for the window finder to find.
    /// </summary>
    internal sealed class WinFormsWindows : IDisposable
    {
        public readonly Form Form;
        public readonly Panel Child;

        public WinFormsWindows(Rectangle bounds, Rectangle childBounds)
        {
            // Manual placement with no border makes Bounds the on-screen rectangle and puts the
            // client origin at its top-left corner.
            Form = new Form { StartPosition = FormStartPosition.Manual, FormBorderStyle = FormBorderStyle.None, Bounds = bounds };
            Child = new Panel { Bounds = childBounds };
            Form.Controls.Add(Child);
            Form.Show();
            // Lets handle creation and the show messages be processed before any finder looks for
            // the windows.
            Application.DoEvents();
        }

        public Rectangle ChildOnScreen => Form.RectangleToScreen(Child.Bounds);

        public void Dispose()
        {
            Form.Dispose();
            // Pumps the destroy messages so the next test does not find a closed window still on
            // screen.
            Application.DoEvents();
        }
    }
}
