using System;
using System.Xml.Serialization;

using ObsaDex.Logging;

namespace Identity.Product.Services.Model
{
    /// <summary>
    /// Key data for the product. Only SendKeyPending is written to the XML cache; every other
    /// member is marked XmlIgnore.
    /// </summary>
    public sealed class License
    {
        #region Types

        public enum KeySourceEnum
        {
            Invalid,

            ObsaDex,
            CompactDisc,
        }

        public enum KeyTypeEnum
        {
            Evaluation,

            SingleUser,
            MultiUser,
            Academic,
        }

        #endregion Types

        #region Member Variables

        [XmlIgnore]
        public string Key { get; set; }

        [XmlIgnore]
        public KeyTypeEnum KeyType { get; set; }

        [XmlIgnore]
        public KeySourceEnum KeySource { get; set; }

        [XmlIgnore]
        public int KeyVersion { get; set; }

        [XmlIgnore]
        public int ProductId { get; set; }

        [XmlIgnore]
        public string ProductVersion { get; set; }

        [XmlIgnore]
        public DateTime CreateTime { get; set; }

        [XmlIgnore]
        public bool KeyRegistered { get; set; }

        [XmlIgnore]
        public bool IsCounterfeitKey { get; set; }

        public bool SendKeyPending { get; set; }

        [XmlIgnore]
        public bool RetrieveKeyPending { get; set; }

        #endregion Member Variables

        #region Operations

        /// <summary>
        /// RetrieveKeyPending and IsCounterfeitKey are not reset here.
        /// </summary>
        public void Clear()
        {
            Key = string.Empty;
            KeyType = KeyTypeEnum.Evaluation;
            KeySource = KeySourceEnum.Invalid;
            KeyVersion = 0;
            KeyRegistered = false;
            ProductId = 0;
            ProductVersion = string.Empty;
            CreateTime = DateTime.MinValue;
            SendKeyPending = false;
        }

        /// <summary>
        /// A null source clears this license. RetrieveKeyPending and IsCounterfeitKey are not
        /// copied.
        /// </summary>
        public void MemberwiseCopy(License copy)
        {
            if (copy == null)
            {
                Clear();
                return;
            }

            Key = copy.Key;
            KeyType = copy.KeyType;
            KeySource = copy.KeySource;
            KeyVersion = copy.KeyVersion;
            KeyRegistered = copy.KeyRegistered;
            ProductId = copy.ProductId;
            ProductVersion = copy.ProductVersion;

            // A missing date or one before the year 1601 is replaced by 1 January 1601, so a
            // default DateTime is never copied.
            if (copy.CreateTime.Ticks != 0 && copy.CreateTime.Year >= 1601)
            {
                CreateTime = copy.CreateTime;
            }
            else
            {
                // DateTime.MinValue can causes an out of range exception when the class is serialized
                // so we are using this value which is assumed to be the oldest value possible
                CreateTime = new DateTime(1601, 01, 01);
            }

            SendKeyPending = copy.SendKeyPending;
        }

        #endregion Operations
    }
}
