/*
 * Persists a UserProfile as indented XML encrypted through Crypto, and reads such files back into
 * any XML-serializable type. DeserializeCacheFile reverses each step of CacheUserProfile: it
 * copies the file into memory, decrypts it, then deserializes. Failures on either side are logged
 * and swallowed, so callers see only an unwritten file or a default result. MaskedKey hides all
 * but the last five characters of a key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Identity.Product.Services.Model;
using NeverTranslateNS;
using ObsaDex.Logging;
namespace Identity.Product.Services.Impl
{
    internal static class HelpersImpl
    {
        #region API

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void CacheUserProfile(UserProfile data, string filename)
        {
            string path = new FileInfo(filename).DirectoryName;
            // No directory is created: if the target folder is missing, nothing is written and
            // nothing is logged.
            if (path == null || !Directory.Exists(path))
            {
                return;
            }

            try
            {
                XmlSerializer oXmlSerializer = new XmlSerializer(typeof(UserProfile));
                XmlSerializerNamespaces oXmlSerializerNamespaces = new XmlSerializerNamespaces();
                // Mapping an empty prefix to the empty namespace keeps the serializer from adding
                // its default xsi and xsd declarations to the root element.
                oXmlSerializerNamespaces.Add(string.Empty, string.Empty);

                using (Stream stream = new MemoryStream())
                {
                    using (XmlTextWriter oXmlTextWriter = new XmlTextWriter(stream, new UTF8Encoding()))
                    {
                        oXmlTextWriter.Indentation = 4;
                        oXmlTextWriter.IndentChar = ' ';
                        oXmlTextWriter.Formatting = Formatting.Indented;
                        oXmlSerializer.Serialize(oXmlTextWriter, data, oXmlSerializerNamespaces);

                        // Crypto.Encrypt rewinds the memory stream itself and reads all of it, so
                        // the serialized XML is encrypted from its first byte.
                        using (Stream encryptedData = Crypto.Encrypt(stream))
                        {
                            // FileMode.Create replaces any earlier cache file at this path.
                            using (Stream cacheFile = new FileStream(filename, FileMode.Create))
                            {
                                encryptedData.CopyTo(cacheFile);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        public static void RestoreUserProfileFromCache(UserProfile data, string filename)
        {
            UserProfile cachedData = DeserializeCacheFile<UserProfile>(filename);
            if (cachedData == null)
            {
                return;
            }

            // Updates the caller's existing object through MemberwiseCopy rather than replacing
            // it.
            data.MemberwiseCopy(cachedData);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static T DeserializeCacheFile<T>(string filename)
        {
            // Check for existence of the file before attempting to read it
            if (!File.Exists(filename))
            {
                // For a reference type such as UserProfile this is null, which
                // RestoreUserProfileFromCache treats as no cache.
                return default(T);
            }

            try
            {
                using (Stream remoteStream = new MemoryStream())
                {
                    using (Stream localStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    {
                        // Decryption requires a Stream, and Stream can only be copied not seeked
                        localStream.CopyTo(remoteStream);
                        remoteStream.Position = 0;

                        XmlSerializer oXmlSerializer = new XmlSerializer(typeof(T));
                        using (XmlTextReader oXmlTextReader = new XmlTextReader(Crypto.Decrypt(remoteStream)))
                        {
                            // With DTDs prohibited and no resolver, a file carrying a DTD throws
                            // instead of being processed; the catch logs it and the method returns
                            // default(T).
                            oXmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                            oXmlTextReader.XmlResolver = null;
                            return (T)oXmlSerializer.Deserialize(oXmlTextReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Also reached when decryption fails, such as for a file protected under another
                // user account.
                Log.Exception(ex);
            }

            return default(T);
        }

        public static string MaskedKey(this string key)
        {
            if (key.Length == 0)
                return string.Empty;

            // A key of at least five characters keeps its last five: "ABCDE-12345" gives
            // "xxxxx-xxxxx-xxxxx-12345". A shorter key is left-padded with 'x': "AB" gives
            // "xxxxx-xxxxx-xxxxx-xxxAB".
            return NeverTranslateClass.NeverTranslate(string.Format("xxxxx-xxxxx-xxxxx-{0}", key.Length < 5 ? key.PadLeft(5, 'x') : key.Substring(key.Length - 5)));
        }

        #endregion API
    }
}
