/*
 * Declares TemplateSetMatrix, the LeegooBuilderContainer of TemplateSetMatrixItem entries that a
 * header item exposes through its TemplateSetMatrix navigation property. Its three constructors
 * only forward to the base container: one creates an empty container, one takes a List and one
 * takes any sequence of items.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.Data;
    using global::System.Diagnostics;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using global::System.Linq;
    

    /// <summary>
    /// document template relationships
    /// MDCATSERVICE: TemplateSetMatrix
    /// MDCAT: STAMM_DGTEMPLATEMATRIX
    /// </summary>
    #pragma warning disable 1591

    /// <summary>
    /// There are no comments for Model.TemplateSetMatrix in the schema.
    /// </summary>
    public class TemplateSetMatrix: LeegooBuilderContainer<TemplateSetMatrixItem> 
    {
        public TemplateSetMatrix() { }
        public TemplateSetMatrix(global::System.Collections.Generic.List<TemplateSetMatrixItem> list) : base(list) { }
        public TemplateSetMatrix(global::System.Collections.Generic.IEnumerable<TemplateSetMatrixItem> collection) : base(collection) { }
    }
}
#pragma warning restore 1591
