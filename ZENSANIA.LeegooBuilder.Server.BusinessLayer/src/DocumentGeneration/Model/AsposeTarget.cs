/*
 * Wraps an Aspose hyperlink field so that the generator can read or replace its displayed result
 * text through ITarget.
 */
using Aspose.Words;
using Aspose.Words.Fields;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;

public class AsposeTarget : ITarget
{
    public FieldHyperlink Link { get; set; }

    /// <summary>
    /// Range and Text both go through Link.Result, so Link must be set before either is used.
    /// </summary>
    public object Range => Link.Result;

    public string Text
    {
        get => Link.Result;
        set => Link.Result = value;
    }

    public AsposeTarget()
    {
    }
}
