/*
 * Holds an attribute's names, descriptions, type strings and owning configurator for document
 * generation, and derives two display strings from them.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	using System;

	public class AttributeInfo
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public string DescriptionLanguage { get; set; }

		public string DatType { get; set; }

		public Guid ConfiguratorKPID { get; set; }

		public string ConfiguratorName { get; set; }

		public string ConfiguratorDescription { get; set; }

		// filled by DocumentCreatorRepository for global attributes (sys codes, countries) and proposal attributes
		public int? AttributeID { get; set; }

		public string AttributeId { get; set; }

		public string AttributeName { get; set; }

		public string AttributeNameDescriptor { get; set; }

		public string Attribute { get; set; }

		public string AttrType { get; set; }

		public string RefTable { get; set; }

		public bool TranslatableAttribute { get; set; }

		public string AttributeFullName
		{
			// Joins the two names with a dot, so ConfiguratorName "Door" and Name "Width" give
			// "Door.Width"; a null part becomes empty, giving ".Width".
			get { return this.ConfiguratorName + "." + this.Name; }
		}

		public string DisplayText
		{
			get
			{
				// Only a null Description drops the suffix; an empty one still gives "Width - ".
				if (this.Description == null)
				{
					return this.Name;
				}
				return this.Name + " - " + this.Description;
			}
		}
	}
}
