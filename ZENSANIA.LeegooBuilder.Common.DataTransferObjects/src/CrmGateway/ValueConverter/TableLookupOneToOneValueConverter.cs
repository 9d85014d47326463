using System;
using System.Linq;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using MoreLinq;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class TableLookupOneToOneValueConverter : OneToOneValueConverterBase
    {
        private TableLookupValueDictionary _convertDictionary;

        /// <summary>
        /// Set only after the delegate returns a non-null sequence. Until then, each read of
        /// ConvertDictionary calls the delegate again.
        /// </summary>
        private bool AlreadyLoaded { get; set; }

        public TableLookupOneToOneValueConverter(string description,
            string tableName, string externalValueFielName, string internalValueFielName) : base(description)
        {
            ConvertDictionary = new TableLookupValueDictionary();
            ConverterType = AvailableCrmDataValueConverterTypes.TableLookupValueConverter;
            AlreadyLoaded = false;
            TableName = tableName;
            ExternalValueFieldName = externalValueFielName;
            InternalValueFieldName = internalValueFielName;
        }

        /// <summary>
        /// Sets nothing. ConverterType stays 0 and the dictionary stays null until deserialization
        /// or the caller assigns them.
        /// </summary>
        public TableLookupOneToOneValueConverter() : base(null)
        {
        }

        /// <summary>
        /// Gets or sets the name of the user table.
        /// </summary>
        /// <value>
        /// The name of the user table.
        /// </value>
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets the name of the external value field.
        /// </summary>
        /// <value>
        /// The name of the external value field.
        /// </value>
        public string ExternalValueFieldName { get; set; }

        /// <summary>
        /// Gets or sets the name of the internal value field.
        /// </summary>
        /// <value>
        /// The name of the internal value field.
        /// </value>
        public string InternalValueFieldName { get; set; }

        /// <summary>
        /// Assigning the dictionary does not set AlreadyLoaded, so a later read still loads and can
        /// replace it.
        /// </summary>
        public TableLookupValueDictionary ConvertDictionary
        {
            get
            {
                if (!AlreadyLoaded)
                {
                    Load();
                }

                return _convertDictionary;
            }

            set => _convertDictionary = value;
        }

        /// <summary>
        /// Delegates cannot be XML-serialized. After deserialization this must be assigned again
        /// before the first lookup.
        /// </summary>
        [XmlIgnore]
        public LoadDictionaryDelegate OnLoadDictionary { get; set; }

        private void Load()
        {
            var result =
                OnLoadDictionary?.Invoke(new UserTableInfo(-1, TableName), ExternalValueFieldName,
                    InternalValueFieldName);
            if (result != null)
            {
                var newDictionary = new TableLookupValueDictionary();
                // Pairs are copied into a new list, and the delegate's sequence is enumerated once
                // here.
                result.ForEach(item => { newDictionary.Add(new CrmValuePair(item.External, item.Internal)); });
                ConvertDictionary = newDictionary;
                AlreadyLoaded = true;
            }
        }


        public override string Convert(string inputValue)
        {
            return ConvertDictionary.FirstOrDefault(item => item.External == inputValue)?.Internal ?? inputValue;
        }

        public override string ConvertBack(string inputValue)
        {
            return ConvertDictionary.FirstOrDefault(item => item.Internal == inputValue)?.External ?? inputValue;
        }

        public delegate System.Collections.Generic.IEnumerable<CrmValuePair> LoadDictionaryDelegate(
            UserTableInfo userTableInfo, string externalFieldName, string internalFieldName);
    }
}
