/*
 * Defines the data contracts for company address data. There is a response that wraps Companies,
 * an error tag that carries a record count and a filter row limit, and a Guid-keyed dictionary of
 * company items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
  [DataContract]
  public class CompaniesResponse : CoreResponse<Companies>
  { }

  [DataContract]
  public class CompaniesErrorInfoTag
  {
    [DataMember]
    public int NumberOfRecords { get; set; }
    [DataMember]
    public long FilterMaxRowNumber { get; set; }
  }

  /// <summary>
  /// Each entry is serialized as a Company element with ID and Item inside a CompanyDic collection,
  /// so renaming these changes the wire format.
  /// </summary>
  [CollectionDataContract(Name = "CompanyDic", ItemName = "Company", KeyName = "ID", ValueName = "Item")]
  public class CompanyDictionary : Dictionary<Guid, CompanyItem>
  {
    // The companies keyed by their internal company ID, as the project list expects them.
    public global::System.Collections.Hashtable ToHashtable() => new global::System.Collections.Hashtable(this);
  }
}
