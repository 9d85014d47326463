/*
 * Wraps one GUI definition record and answers questions about the control it describes. The
 * constructor parses the record's GUIProperties text once into a key/value dictionary, which
 * AttributeName and LinkedAttributeName then query, while ControlName and ObjectType come straight
 * from the record. ObjectType decides the IsEdit, IsContainer, IsTabSheet and IsStatic
 * classification, and Children lets callers build a tree of these wrappers.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class GuiDefinitionInfo
    {
        private readonly GUIDefinition _guiDefinition;

        public string ControlName
        {
            get { return _guiDefinition?.ObjectName; }
        }

        public string ObjectType
        {
            get { return _guiDefinition?.ObjectType; }
        }

        public Guid? ConfiguratorGUIDefinitionID
        {
            get { return _guiDefinition?.ConfiguratorGUIDefinitionID; }
        }

        /// <summary>
        /// Filled once by the constructor and never rebuilt, so later changes to the wrapped
        /// record's property text are not reflected here.
        /// </summary>
        public Dictionary<string,string> GuiPropertiesDictionary { get; }


        public VisibilityStatus VisibilityStatus { get; set; }


        public List<GuiDefinitionInfo> Children { get; set; }


        public override string ToString()
        {
            if (!String.IsNullOrEmpty(ControlName))
                return ControlName;

            return base.ToString();
        }


        
        /// <summary>
        /// 
        /// AttributeName ist der Name des Attributes zu In - und Output
        /// 
        /// Mit Eigenschaft "Hint" koennen wir beim Edit den Name bestimmen (was davor über den Controlnamen festgelegt werden sollte)
        /// 
        /// Bei BLOB-Bildern wird Picture als Name des Primary-Images erwartet.
        /// 
        /// </summary>
        public string AttributeName
        {
            get
            {
                // Edit controls, cloned ones included, take their attribute name from the Hint
                // property; without a Hint the code falls through to the image check below.
                if (ControlName != null && (ControlName.StartsWith("CloneZENSANIAEdit_") || ControlName.StartsWith("ZENSANIAEdit_")))
                {
                    string hint;
                    if (GuiPropertiesDictionary.TryGetValue("Hint", out hint))
                    {
                        return hint;
                    }
                }
                // BLOB Bild --> Source=Attribute
                if (ObjectType == "TImage")
                {
                    string source;
                    // Only an image whose Source is exactly "Attribute" returns its Picture value;
                    // any other source, or a missing Picture key, ends in null.
                    if (GuiPropertiesDictionary.TryGetValue("Source", out source) && source == "Attribute")
                    {
                        string picture;
                        if (GuiPropertiesDictionary.TryGetValue("Picture", out picture))
                        {
                            return picture;
                        }
                    }
                }

                return null;
            }
        }


        /// <summary>
        /// (AttributeName ist der Name des Attributes zu In - und Output)
        /// 
        /// Mit Eigenschaft "LinkedAttribute" koennen wir beim Image oder z.B. beim Label den Linked LBAttribute Nmane bestimmen
        /// 
        /// </summary>
        public string LinkedAttributeName
        {
            get
            {
                string linkedAttribute;
                if (GuiPropertiesDictionary.TryGetValue("LinkedAttribute", out linkedAttribute))
                {
                    return linkedAttribute;
                }

                return null;
            }
        }

        public bool IsEdit
        {
            get { return ObjectType == "TEASEdit"; }
        }
        
        public bool IsContainer
        {
            get { return ObjectType.EqualsAny("TGroupBox", "TPanel"); }
        }
        
        public bool IsTabSheet
        {
            get { return ObjectType == "TTabSheet"; }
        }
       
        public bool IsStatic
        {
            // Any object type not matched by the three checks above counts as static.
            get { return !IsEdit && !IsContainer && !IsTabSheet; }
        }

        /// <summary>
        /// guiDefinition and its GUIProperties must be non-null, because
        /// BuildGuiPropertiesDictionary dereferences both; new instances start hidden.
        /// </summary>
        public GuiDefinitionInfo(GUIDefinition guiDefinition)
        {
            _guiDefinition = guiDefinition;
            
            VisibilityStatus = VisibilityStatus.Hide;

            GuiPropertiesDictionary = BuildGuiPropertiesDictionary(guiDefinition);
        }

        // als statisch ausgelagert, damit andere aussen verwenden können.
        public static Dictionary<string, string> BuildGuiPropertiesDictionary(GUIDefinition guiDefinition)
        {
            var lookup = new Dictionary<string, string>();

            // Rows are separated by CRLF only, with empty rows skipped. Each row is split at '=',
            // the first piece becomes the key and the rest is rejoined, so "Caption=a=b" gives key
            // Caption and value "a=b". A row without '=' gives an empty value, and a repeated key
            // keeps its last value.
            foreach (var row in guiDefinition.GUIProperties.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var tuple = row.Split('=');
                lookup[tuple[0]] = String.Join("=", tuple.Skip(1));
            }

            return lookup;
        }
    }
}
