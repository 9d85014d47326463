/*
 * Typed LeegooBuilderContainer of ElementVarField items; the three constructors pass an empty
 * start, a list or any sequence straight to the base container.
 */
using System.Collections.Generic;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region gen_container_clazz file:\Templates\gentool\templates\CodeGenerationEngine\Container.t4 clazzname:ElementVarFields baseclass:LeegooBuilderContainer`1
	public class ElementVarFields:LeegooBuilderContainer<ElementVarField>
	{
        public ElementVarFields() : base() { }
        public ElementVarFields(List<ElementVarField> list) : base(list) { }
        public ElementVarFields(IEnumerable<ElementVarField> collection) : base(collection) { }
	}
	#endregion
}
