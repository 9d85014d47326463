/*
 * Serializable element record holding a dictionary from short text to a flag. The constructor
 * creates the dictionary empty, so constructed instances never hold null there.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region Datenklasse für Info

	[DataContract]
	public class WithoutDescriptionInfo
	{
		public WithoutDescriptionInfo()
		{
			WithoutDescription = new WithoutDescriptionDictionary();
		}

		[DataMember]
		public string ElementID { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public WithoutDescriptionDictionary WithoutDescription { get; private set; }
	}
	#endregion

	#region Dictionary
	/// <summary>
	/// The data contract names are shortened, so serialized entries appear as WD items with
	/// ShortText and Exists.
	/// </summary>
	[CollectionDataContract(Name = "WDic", ItemName = "WD", KeyName = "ShortText", ValueName = "Exists")]
	public class WithoutDescriptionDictionary : Dictionary<string, bool>
	{
	}
	#endregion

}
