/*
 * Serializable map from a component ID to that component's LocalAttributes, with short
 * data-contract element, key and value names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes
{
	[CollectionDataContract(Name = "LocalAttrDic", ItemName = "LocalAttrItem", KeyName = "ComponentID", ValueName = "LocalAttrs")]
	public class LocalAttributesDictionary : Dictionary<Guid, LocalAttributes>
	{
	}
}
