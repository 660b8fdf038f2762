/*
 * Looks up locale names through native calls: a numeric locale id becomes a name, and the user's
 * default UI language is resolved to its locale name.
 */
using System;
using System.Text;

namespace SnagitCommonDotNet.Utilities
{
    public class LocaleInfoFromKernel32
    {
        public static string LocaleNameFromLocalId(UInt16 localeId)
        {
            const int LOCALE_NAME_MAX_LENGTH = 500;
            StringBuilder bldr = new StringBuilder(LOCALE_NAME_MAX_LENGTH);
            // The name is read only from the buffer, which holds at most 500 characters.
            NativeMethods.LCIDToLocaleName(localeId, bldr, bldr.Capacity, 0);
            return bldr.ToString();
        }

        public static string LocaleNameUserDefault()
        {
            UInt16 userDefaultLanguageId = NativeMethods.GetUserDefaultUILanguage();
            string locale = LocaleNameFromLocalId(userDefaultLanguageId);
            StringBuilder bldr = new StringBuilder(500);
            // Asks for LOCALE_SNAME of that name, filling a second 500-character buffer whose text
            // is returned.
            NativeMethods.GetLocaleInfoEx(locale, NativeMethods.LCTYPE.LOCALE_SNAME, bldr, bldr.Capacity);

            return bldr.ToString();
        }
    }
}
