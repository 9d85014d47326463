using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{


    /// <summary>
    /// Defines a converter for CRM data
    /// </summary>
    public interface ICrmDataValueConverter
    {
        /// <summary>
        /// Gets or sets a unique identifier of the data
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Gets the data set name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets ot sets a description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets a value which indicates whether the converter shall be visibile ot not
        /// </summary>
        bool HideButtons { get; set; }

        /// <summary>
        /// Gets or sets the type of the converter
        /// </summary>
        AvailableCrmDataValueConverterTypes ConverterType { get; set; }

        /// <summary>
        /// Converts an input value in a output value
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        string Convert(string inputValue);


        /// <summary>
        /// Converts an input value in a output value
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        string ConvertBack(string inputValue);
    }

    /// <summary>
    /// Selects a direction. In the one-to-one converters, Convert looks up a pair by External and
    /// returns Internal, and ConvertBack looks up by Internal and returns External.
    /// EmptyValueConverter returns null for both.
    /// </summary>
    public enum InvocationMode
    {
        Convert =0,
        ConvertBack =1
    }
}
