/*
 * List formatting for bullet, numbered and outline lists. Each list kind is held as an array of
 * ListLevelSettings, and DataContract serializes the arrays in the given order.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  [Serializable]
  [DataContract]
  public class ListStyleSettings
  {
    [DataMember(Order = 10)]
    public ListLevelSettings[] BulletListStyle { get; set; }

    [DataMember(Order = 20)]
    public ListLevelSettings[] NumberedListStyle { get; set; }

    [DataMember(Order = 30)]
    public ListLevelSettings[] OutlineListStyle { get; set; }

    /// <summary>
    /// Never less than 1: a null or empty BulletListStyle gives 1, and three entries give 3.
    /// </summary>
    public int GetBulletLevelLimit()
    {
      return Math.Max(1, BulletListStyle?.Length ?? 0);
    }
  }

  [Serializable]
  [DataContract]
  public class ListLevelSettings
  {
    [DataMember(Order = 10)]
    public string FontName { get; set; }

    [DataMember(Order = 20)]
    public string NumberFormat { get; set; }

    [DataMember(Order = 30)]
    public double TextPostition { get; set; }

    [DataMember(Order = 40)]
    public double NumberPosition { get; set; }

    [DataMember(Order = 50)]
    public string NumberingType { get; set; }
  }
}
