/*
 * Turns WPF keys and modifier flags into shortcut display text, built up in a StringBuilder.
 * Whitelist maps keys to fixed resource text, where null means the name comes from Windows, and it
 * lists the three modifiers in the order they are written. AddModifiers and AddKey both go through
 * AddToken, which puts the resource separator between tokens, so the text follows call order. For
 * example, Control and Shift followed by A give the Control text, separator, the Shift text,
 * separator, A.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Input;
using SnagitCommonDotNetRes;
using ObsaDex.Win32;

namespace SnagitCommonDotNet.Utilities
{
    /// <summary>
    /// Only keys/buttons with string-representation defined in this dictionary can be valid shortcuts!
    /// To add any other allowed key/button simply add it to this dictionary.
    /// </summary>
    internal static class Whitelist
    {
        // ReSharper disable once AssignNullToNotNullAttribute
        public static readonly Dictionary<Key, string> Shortcuts = new Dictionary<Key, string>
        {
            { Key.Snapshot, Resources.PrintScreenHotKeyText },

            { Key.A, null },
            { Key.B, null },
            { Key.C, null },
            { Key.D, null },
            { Key.E, null },
            { Key.F, null },
            { Key.G, null },
            { Key.H, null },
            { Key.I, null },
            { Key.J, null },
            { Key.K, null },
            { Key.L, null },
            { Key.M, null },
            { Key.N, null },
            { Key.O, null },
            { Key.P, null },
            { Key.Q, null },
            { Key.R, null },
            { Key.S, null },
            { Key.T, null },
            { Key.U, null },
            { Key.V, null },
            { Key.W, null },
            { Key.X, null },
            { Key.Y, null },
            { Key.Z, null },

            {Key.D0, null},
            {Key.D1, null},
            {Key.D2, null},
            {Key.D3, null},
            {Key.D4, null},
            {Key.D5, null},
            {Key.D6, null},
            {Key.D7, null},
            {Key.D8, null},
            {Key.D9, null},

            { Key.F1, null },
            { Key.F2, null },
            { Key.F3, null },
            { Key.F4, null },
            { Key.F5, null },
            { Key.F6, null },
            { Key.F7, null },
            { Key.F8, null },
            { Key.F9, null },
            { Key.F10, null },
            { Key.F11, null },
            { Key.F12, null },
            { Key.F13, null },
            { Key.F14, null },
            { Key.F15, null },
            { Key.F16, null },
            { Key.F17, null },
            { Key.F18, null },
            { Key.F19, null },
            { Key.F20, null },
            { Key.F21, null },
            { Key.F22, null },
            { Key.F23, null },
            { Key.F24, null },
            
            { Key.Insert, Resources.InsertHotKeyText },
            { Key.Delete, Resources.DeleteHotKeyText },
            { Key.Home, Resources.HomeHotKeyText },
            { Key.End, Resources.EndHotKeyText },
            { Key.Prior, Resources.PageUpHotKeyText },
            { Key.Next, Resources.PageDownHotKeyText },
            
            { Key.Divide, Resources.DivideHotKeyText },
            { Key.Multiply, null },
            { Key.Add, null },
            { Key.Subtract, null },
            
            { Key.OemMinus, Resources.MinusHotKeyText },
            { Key.OemPlus, Resources.PlusHotKeyText }
        };

        /// <summary>
        /// The array order fixes the order of modifier text. AddModifiers writes only these three
        /// flags, so other flags such as Windows are dropped.
        /// </summary>
        public static readonly ModifierKeys[] Modifiers = { ModifierKeys.Control, ModifierKeys.Alt, ModifierKeys.Shift };
    }

    /// <summary>
    ///     Handles the creation of an (multi-key) action string from an Key enum.
    ///     Used by the in-built and user-defined actions.
    /// </summary>
    public static class ShortcutExtensions
    {
        internal static void AddToken(this StringBuilder sb, string token)
        {
            // The separator goes before every token but the first, and text already in the builder
            // counts, so an empty builder gets no leading separator.
            if (sb.Length > 0)
            {
                sb.Append(Resources.CombineModifierAndKeyChar);
            }
            sb.Append(token);
        }

        internal static void AddKey(this StringBuilder sb, Key key)
        {
            // Key.None adds nothing, not even a separator.
            if (key == Key.None)
                return;

            // Buffer capacity in characters, also passed to GetKeyNameTextW as its maximum length.
            const int size = 260;
            var keyName = new StringBuilder(size);

            // Whitelist text wins only when it is present and non-empty. A null entry, or a key
            // missing from the table, falls through to the name Windows reports.
            if (Whitelist.Shortcuts.ContainsKey(key) && !string.IsNullOrEmpty(Whitelist.Shortcuts[key]))
            {
                keyName.Append(Whitelist.Shortcuts[key]);
            }
            else
            {
                // Map type 0 converts the virtual-key code to a scan code, and GetKeyNameTextW
                // reads the scan code from bits 16-23 of its lParam, hence the shift: scan code
                // 0x1E becomes 0x1E0000.
                var keyScanCode = User32.MapVirtualKeyW((uint) KeyInterop.VirtualKeyFromKey(key), 0);
                var lParamValue = keyScanCode << 16;
                var result = User32.GetKeyNameTextW(lParamValue, keyName, size);

                // A zero result means Windows gave no name. The buffer is cleared of anything
                // partial and the key is written as its Key enum name.
                if (result == 0)
                {
                    keyName.Clear();
                    keyName.Append(key.ToString());
                }
            }
            sb.AddToken(keyName.ToString());
        }

        internal static void AddModifier(this StringBuilder sb, ModifierKeys modifierKey)
        {
            switch (modifierKey)
            {
                // The three whitelisted modifiers use localized resource text. Any other value,
                // including combined flags, goes to the WinForms KeysConverter for its text.
                case ModifierKeys.Control:
                    sb.AddToken(Resources.ModifierKeyControl);
                    break;
                case ModifierKeys.Alt:
                    sb.AddToken(Resources.ModifierKeyAlt);
                    break;
                case ModifierKeys.Shift:
                    sb.AddToken(Resources.ModifierKeyShift);
                    break;
                default:
                    sb.AddToken(new System.Windows.Forms.KeysConverter().ConvertToString(null, CultureInfo.CurrentCulture,
                        modifierKey));
                    break;
            }
        }

        internal static void AddModifiers(this StringBuilder sb, ModifierKeys activeModifierKeys)
        {
            foreach (var modifier in Whitelist.Modifiers)
            {
                // A flag is written only if all of its bits are set in activeModifierKeys; for
                // Control|Shift the loop writes Control, skips Alt, then writes Shift.
                if ((activeModifierKeys & modifier) == modifier)
                {
                    sb.AddModifier(modifier);
                }
            }
        }
    }
}
