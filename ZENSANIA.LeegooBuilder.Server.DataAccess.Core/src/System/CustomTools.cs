/*
 * Holds CustomTool items in a tree. Its value-change hook returns early while deserializing or
 * loading and otherwise does nothing, and its tree-item hook is empty.
 */
using System.Data.Common;
using System.Xml.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class CustomTools:TreeStructure<CustomTool>	
	{		
        protected override void OnValueChanged(TreeStructureEventArgs<CustomTool> e)
        {
            if (IsDeserializing)
                return;

            if (IsLoading)
                return;
        }

        protected override void OnTreeItemChanged(TreeStructureEventArgs<CustomTool> e)
        {
            
        }

        public CustomTools()
        {            			
		}

        public CustomTools(CustomTool rootItemValue) : base(rootItemValue)
        {            
		}        
	}
}
