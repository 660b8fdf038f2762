/*
 * Saves and loads the user's custom color list as indented JSON in MyColors.json under the local
 * Snagit app-data folder. SerializeToFile calls Serialize and writes the text, and
 * DeserializeFromFile reads the text and hands it to Deserialize. When either load method returns,
 * the caller gets a non-null MyColors with a non-null Colors list, and the file save swallows
 * every exception.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using ObsaDex.DependencyInjection;

namespace SnagitCommonDotNet.Utilities
{
    public class MyColorSerialization : IMyColorsSerialization
    {
        /// <summary>
        /// Shared instance for callers outside the container; the class keeps no state, so it
        /// behaves like any new instance.
        /// </summary>
        public static MyColorSerialization Instance { get; } = new MyColorSerialization();

        /// <summary>
        /// Controls serializing MyColors to JSON and deserializing back into MyColors object
        /// </summary>
        /// <param name="myColors">The list of MyColors as a List of System.Windows.Color to be serialized to JSON</param>
        public string Serialize(MyColors myColors)
        {
            try
            {
                return JsonConvert.SerializeObject(myColors, Newtonsoft.Json.Formatting.Indented);
            }
            catch (JsonSerializationException)
            {
                return string.Empty;
            }
        }

        public void SerializeToFile(MyColors myColors)
        {
            try
            {
                // FileMode.Create replaces any earlier file, and FileShare.None keeps others from
                // opening it during the write; the path is resolved inside the try, so a failed
                // container lookup is swallowed too.
                using (FileStream fileStream = new FileStream(MyColorsJsonFilePath, FileMode.Create,
                    FileAccess.Write, FileShare.None))
                {
                    string myColorsSerialized = Serialize(myColors);
                    Byte[] bytes = new UTF8Encoding(true).GetBytes(myColorsSerialized);
                    fileStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception)
            {
                // oh well
            }
        }

        public MyColors Deserialize(string json)
        {
            MyColors myColors;
            try
            {
                myColors = JsonConvert.DeserializeObject<MyColors>(json);
            }
            catch (JsonSerializationException)
            {
                myColors = null;
            }
            catch (JsonReaderException)
            {
                myColors = null;
            }

            // Example: {"Version":1} parses but leaves Colors null, so a fresh object with an
            // empty list and Version 1 is returned instead.
            if (myColors?.Colors == null)
            {
                myColors = new MyColors
                {
                    Colors = new System.Collections.Generic.List<System.Windows.Media.Color>()
                };
            }
            return myColors;
        }

        public MyColors DeserializeFromFile()
        {
            MyColors myColors = null;
            try
            {
                if (File.Exists(MyColorsJsonFilePath))
                {
                    myColors = Deserialize(File.ReadAllText(MyColorsJsonFilePath));
                }
            }
            catch (Exception)
            {
                // oh well
            }

            if (myColors?.Colors == null)
            {
                myColors = new MyColors
                {
                    Colors = new System.Collections.Generic.List<System.Windows.Media.Color>()
                };
            }
            return myColors;
        }

        /// <summary>
        /// Resolves ISnagitPaths from the container on each access.
        /// </summary>
        private static string MyColorsJsonFilePath => Path.Combine(
            Dependency.DependencyContainer.Resolve<ISnagitPaths>().AppDataLocalSnagitDirectory, "MyColors.json");
    }
}
