/*
 * Holds three flags that control deleting a record by primary key. The constructor sets all three
 * to true, and each thread gets its own lazily created Default instance.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
  [DataContract]
  public class DeleteByPrimaryKeySettings
  {
    [DataMember]
    public bool SetInvalidAtFirstIfCanNotBeDeleted { get; set; }

    [DataMember]
    public bool CheckInUseBeforeDelete { get; set; }

    [DataMember]
    public bool AllowDelete { get; set; }

    public DeleteByPrimaryKeySettings()
    {
      SetInvalidAtFirstIfCanNotBeDeleted = true;
      CheckInUseBeforeDelete = true;
      AllowDelete = true;
    }

    /// <summary>
    /// A field initializer would run for only one thread, so Default creates the instance on first
    /// access on each thread. Changes made to Default are therefore seen only by later callers on
    /// the same thread.
    /// </summary>
    [ThreadStatic]
    private static DeleteByPrimaryKeySettings _default;
    public static DeleteByPrimaryKeySettings Default => _default ?? (_default = new DeleteByPrimaryKeySettings());        
  }
}
