/*
 * Common base for the one-to-one converters that adds an empty virtual Dispose. The description
 * constructor repeats the Description and HideButtons settings of the base.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class OneToOneValueConverterBase : ValueConverterBase, IDisposable
    {
        public OneToOneValueConverterBase(string description):base(description)
        {
            Description = description;
            HideButtons = false;
        }

        /// <summary>
        /// Leaves Id at Guid.Empty, because the base's parameterless constructor sets nothing.
        /// </summary>
        public OneToOneValueConverterBase()
        {
            
        }
        public virtual void Dispose()
        {
        }


    }
}
