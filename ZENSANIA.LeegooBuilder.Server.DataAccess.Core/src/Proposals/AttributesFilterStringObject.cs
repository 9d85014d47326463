namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;

    using global::System.Collections.Generic;

    using global::System.Runtime.Serialization;

    /// <summary>
    /// Dieses Object dient dazu den SQL Suchstring für einen bestimmtenSourcetypen mit den Attributsnamen und dem eigentlichen FilterString zu kapseln.
    /// </summary>
    [DataContract]
    public class AttributesFilterStringObject : ICloneable
    {
        /// <summary>
        /// Liste von AttributesNames für diesen Sourcetyp.
        /// </summary>
        [DataMember]
        public List<string> AttributeNames { get; set; }

        /// <summary>
        /// SQL Suchstring für diesen Bereich...
        /// </summary>
        [DataMember]
        public string FilterString { get; set; }

        #region Implementation of ICloneable

        /// <summary>
        /// Erzeugt eine Kopie der überlassenen Info.
        /// </summary>
        /// <returns>Kopie der überlassenen Info.</returns>
        public object Clone()
        {
            // The clone copies AttributeNames into a new list so that changes to one object do not
            // affect the other. A null list stays null and is not replaced with an empty one.
            var _retval = new AttributesFilterStringObject();

            if (this.AttributeNames != null)
            {
                _retval.AttributeNames = new List<string>();
                _retval.AttributeNames.AddRange(this.AttributeNames);
            }

            _retval.FilterString = this.FilterString;

            return _retval;
        }

        #endregion
    }
}
