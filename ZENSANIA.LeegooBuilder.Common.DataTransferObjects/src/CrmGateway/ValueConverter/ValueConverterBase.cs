/*
 * Holds the shared identity and settings of the CRM value converters. The XmlInclude list lets
 * XmlSerializer write and read each listed subtype through a base-typed reference, so a new
 * converter type needs an entry here.
 */
using System;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [XmlInclude(typeof(CustomScriptOneToOneValueConverter))]
    [XmlInclude(typeof(FastOneToOneValueConverter))]
    [XmlInclude(typeof(OneToOneValueConverterBase))]
    [XmlInclude(typeof(SysCodesOneToOneValueConverter))]
    [XmlInclude(typeof(TableLookupOneToOneValueConverter))]
    [XmlInclude(typeof(EmptyValueConverter))]
    [Serializable]
    public partial class ValueConverterBase : ICrmDataValueConverter
    {
        public ValueConverterBase(string description)
        {
            // A converter created with a description gets a fresh Id, while the parameterless
            // constructor leaves Id as Guid.Empty until the setter runs.
            Id = Guid.NewGuid();
            Description = description;
            HideButtons = false;
        }

        public ValueConverterBase()
        {
            
        }
        #region Implementation of ICrmDataValueConverter

        public Guid Id { get; set; }

        /// <summary>
        /// Defaults to the runtime type name, for example "FastOneToOneValueConverter"; subclasses
        /// may override it, as EmptyValueConverter does.
        /// </summary>
        public virtual string Name => GetType().Name;

        public string Description { get; set; }

        public bool HideButtons { get; set; }

        public AvailableCrmDataValueConverterTypes ConverterType { get; set; }

        #endregion
    }
}
