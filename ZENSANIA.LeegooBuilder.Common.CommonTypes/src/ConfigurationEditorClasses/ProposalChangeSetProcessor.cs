/*
 * Applies one recorded change, an Alteration, to an in-memory Proposal and its configuration tree.
 * Process turns the alteration's TypeName string into a Type through GetTypeFrom. It then hands
 * the alteration to the handler for that target: the proposal itself, the configuration tree, a
 * configuration item, a company or person slot, or a component's dictionary entries, var fields,
 * global attributes or local attributes. Each handler branches on the concrete alteration subclass
 * (change, add child or entry, delete) and throws ArgumentException for a subclass it does not
 * handle. Tree items are found by component id with FindInDepth, and the records inside them by
 * SecondId or FieldId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
   /// <summary>
   /// Has no fields, so one instance can process any number of alterations in turn; each call works
   /// only on the proposal it is given.
   /// </summary>
   public class ProposalChangeSetProcessor
   {
      /// <summary>
      /// Resolves a type name in up to three passes and returns the first match, or null when no
      /// pass finds it.
      /// </summary>
      private Type GetTypeFrom(string valueType)
      {
         // Type.GetType only finds a type in the calling assembly or the core library unless the
         // name is assembly-qualified, so a plain full name from another assembly yields null here
         // and falls through to the searches below.
         Type type = Type.GetType(valueType);

         if (type == null)
         {
            try
            {
               // First fallback: ask every assembly already loaded in the AppDomain, stopping at
               // the first one that knows the name.
               Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

               foreach (Assembly assembly in loadedAssemblies)
               {
                  type = assembly.GetType(valueType);
                  if (type != null)
                     break;
               }

               if (type != null)
                  return type;

               // Second fallback walks the references of each loaded assembly, keeping a growing
               // list of assemblies already searched.
               var alreadyTriedAssemblies = loadedAssemblies.ToList();

               //Iterate loaded assemblies, use all "where is a reference to"
               foreach (Assembly assembly in loadedAssemblies)
               {
                  AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

                  foreach (var referencedAssemblyName in referencedAssemblies)
                  {
                     if (!alreadyTriedAssemblies.All(x => x.GetName() != referencedAssemblyName))
                     {
                        try
                        {
                           // Reads the bytes of the file at the current loaded assembly's Location
                           // and loads them; any failure in this step is swallowed and the loop
                           // moves on.
                           Assembly otherAssembly = Assembly.Load(File.ReadAllBytes(new Uri(assembly.Location).AbsolutePath));

                           type = otherAssembly.GetType(valueType);
                           if (type != null)
                              break;

                           //Add the other assembly to the list
                           alreadyTriedAssemblies.Add(otherAssembly);
                        }
                        catch
                        {
                           //ignored

                        }
                     }
                  }
               }
            }
            catch (Exception)
            {
               // wenn etwas schief geht egal
            }
         }

         // Any exception in the fallback search is ignored, so the result is whatever was found so
         // far; when it is null, Process matches no branch and the alteration changes nothing.
         return type;
      }

      /// <summary>
      /// Proposal-level changes accept only ChangeAlteration and pass the value on unconverted,
      /// unlike SetTypedChangedValue, so a GUID-looking string stays a string here.
      /// </summary>
      private void ProcessProposalChanges(Proposal proposal, Alteration alteration)
      {
         if (alteration is ChangeAlteration)
            proposal.SetValue((alteration as ChangeAlteration).PropertyName, (alteration as ChangeAlteration).PropertyValue);
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in proposal");
      }

      /// <summary>
      /// Handles structural changes to the tree: inserting a new child component or deleting an
      /// existing one.
      /// </summary>
      private void ProcessConfigurationChanges(Configuration configuration, Alteration alteration)
      {
         if (alteration is AddChildAlteration)
         {
            // The parent is looked up by alteration.Id and must exist in the tree, because its
            // TreeItem is used below without a null check.
            var parentItem = configuration.FindInDepth(item => item.ComponentID == alteration.Id);

            var newComponent = (alteration as AddChildAlteration).NewConfigurationItem;

            //if the component already exists? Do nothing.
            if (configuration.FindInDepth(item => item.ComponentID == newComponent.ComponentID) != null)
               return;

            //create new tree item for the configurationItem
            var newItem = new TreeStructureItem<ConfigurationItem>(configuration)
            {
               Value = newComponent
            };

            //And now add it to the parent Item
            var pos = (alteration as AddChildAlteration).Position;
            // Position is the index among the parent's children, so 0 makes the new item the first
            // child.
            parentItem.TreeItem.Children.InsertAt(pos, newItem);
         }
         else if (alteration is DeleteAlteration)
         {
            var deleteItem = configuration.FindInDepth(item => item.ComponentID == alteration.Id);

            // Deleting an id that is not in the tree is a no-op.
            if (deleteItem != null)
            {
               // The Delete call is bracketed by the owner's BeginInit and EndInit, which must
               // stay paired around it.
               deleteItem.TreeItem.Owner.BeginInit();
               deleteItem.TreeItem.Delete();
               deleteItem.TreeItem.Owner.EndInit();
            }
         }
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in configuration");
      }

      /// <summary>
      /// Converts the alteration's value to a Guid when it parses as one and otherwise passes it on
      /// unchanged, then sets the named property on the target.
      /// </summary>
      public void SetTypedChangedValue(ChangeAlteration changeAlteration, IObjectWithChangeTracker destinationObject)
      {
         object changedValue = null;

         // Braces are added before parsing, so "3f2504e0-4f89-11d3-9a0c-0305e82c3301" parses as a
         // Guid, while "42" or a value that already has braces fails and is stored as the original
         // value.
         if (Guid.TryParse("{" + changeAlteration.PropertyValue + "}", out var changedId))
            changedValue = changedId;
         else
            changedValue = changeAlteration.PropertyValue;

         destinationObject.SetValue(changeAlteration.PropertyName, changedValue);
      }

      /// <summary>
      /// Configuration items accept only ChangeAlteration; the item comes from Process, found by
      /// alteration.Id.
      /// </summary>
      private void ProcessConfigurationItemChanges(ConfigurationItem configurationItem, Alteration alteration)
      {
         if (alteration is ChangeAlteration)
            SetTypedChangedValue(alteration as ChangeAlteration, configurationItem);
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in configurationItem");
      }

      /// <summary>
      /// The company comes from GetCompany, which yields null when no slot on the proposal carries
      /// the alteration's id.
      /// </summary>
      private void ProcessCompany(CompanyItem companyItem, Alteration alteration)
      {
         if (alteration is ChangeAlteration)
            SetTypedChangedValue(alteration as ChangeAlteration, companyItem);
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in CompanyItem");
      }

      /// <summary>
      /// The person comes from GetPerson, which yields null when no person slot carries the
      /// alteration's id.
      /// </summary>
      private void ProcessPerson(PersonItem personItem, Alteration alteration)
      {
         if (alteration is ChangeAlteration)
            SetTypedChangedValue(alteration as ChangeAlteration, personItem);
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in PersonItem");
      }

      /// <summary>
      /// Dictionary entries live on a configuration item. Changes and deletions find the item by Id
      /// and the entry by SecondId matched against ComponentDescriptionID. Additions use the
      /// ComponentID carried by the new entry itself.
      /// </summary>
      private void ProcessDictionaryEntry(Proposal proposal, Alteration alteration)
      {
         if (alteration is ChangeAlteration)
         {
            var changeAlteration = alteration as ChangeAlteration;
            // The component must exist; the entry lookup can yield null when no description id
            // matches.
            var dictEntry=proposal.Configuration.FindInDepth(item => item.ComponentID == changeAlteration.Id).Dictionary
               .FirstOrDefault(x => x.ComponentDescriptionID == changeAlteration.SecondId);

            dictEntry.SetValue(changeAlteration.PropertyName, changeAlteration.PropertyValue);
         }
         else if (alteration is AddDictionaryEntryAlteration)
         {
            var addAlteration = alteration as AddDictionaryEntryAlteration;
            var newComponentDictionaryEntry = addAlteration.NewComponentDictionaryEntry;

            // The owning item is taken from the new entry's ComponentID, not from alteration.Id.
            proposal.Configuration.FindInDepth(item => item.ComponentID == newComponentDictionaryEntry.ComponentID)
               .Dictionary.Add(newComponentDictionaryEntry);
         }
         else if (alteration is DeleteAlteration)
         {
            var deleteAlteration = alteration as DeleteAlteration;

            // Lookup and removal each search the tree by the same Id, so both reach the same item.
            var selectedRecord = proposal.Configuration.FindInDepth(item => item.ComponentID == deleteAlteration.Id)
               .Dictionary.FirstOrDefault(x => x.ComponentDescriptionID == deleteAlteration.SecondId);

            proposal.Configuration
               .FindInDepth(item => item.ComponentID == deleteAlteration.Id).Dictionary.Remove(selectedRecord);
         }
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in DictionaryEntry");
      }

      /// <summary>
      /// Var fields are found on the item named by alteration.Id and matched by VarFieldType
      /// against FieldId, except for additions, which carry the whole new record.
      /// </summary>
      private void ProcessComponentVarFieldChanges(Proposal proposal, Alteration alteration)
      {
         var selectedConfigItem = proposal.Configuration.FindInDepth(item => item.ComponentID == alteration.Id);

         if (alteration is AddVarFieldAlteration)
         {
            var addVarFieldAlert = (AddVarFieldAlteration)alteration;
            // The new record is marked Added before it joins the collection, so the change tracker
            // treats it as a new row.
            addVarFieldAlert.NewComponentVarFieldEntry.ChangeTracker.State = ObjectState.Added;
            selectedConfigItem.ComponentVarfields.Add(addVarFieldAlert.NewComponentVarFieldEntry);

         }
         else
         {
            // Yields null when the item has no var field of that type.
            var selectedVarField = selectedConfigItem.ComponentVarfields.FirstOrDefault(x =>
                                                     x.VarFieldType == alteration.FieldId);

            if (alteration is DeleteAlteration)
            {
               // The removal is wrapped in the collection's BeginTrackingDeletedItem and
               // EndTrackingDeletedItem pair, which must stay balanced around it.
               selectedConfigItem.ComponentVarfields.BeginTrackingDeletedItem();
               selectedConfigItem.ComponentVarfields.Remove(selectedVarField);
               selectedConfigItem.ComponentVarfields.EndTrackingDeletedItem();
            }
            else if (alteration is ChangeAlteration)
            {
               // The Added state is saved before SetValue and put back after it, so a field not
               // yet stored keeps Added instead of the state SetValue leaves it in.
               var stateIsToBeAdded = selectedVarField.State() == ObjectState.Added;

               selectedVarField.SetValue((alteration as ChangeAlteration).PropertyName, (alteration as ChangeAlteration).PropertyValue);

               if (stateIsToBeAdded)
                  selectedVarField.ChangeTracker.State = ObjectState.Added;
            }
            else
               throw new ArgumentException("Unsupported Alteration-Class to process changes in VarField");
         }
      }

      /// <summary>
      /// Same pattern as dictionary entries: records are matched by GlobalConfigurationAttributeID
      /// against SecondId, and added records go to the item named by their own ComponentID.
      /// </summary>
      private void ProcessGlobalAttribute(Proposal proposal, Alteration alteration)
      {
         if (alteration is ChangeAlteration)
         {
            var changeAlteration  = (ChangeAlteration) alteration;
            // Both the item and the attribute must exist, because SetValue is called straight on
            // the lookup result.
            proposal.Configuration.FindInDepth(item => item.ComponentID == changeAlteration.Id).GlobalAttributes
               .FirstOrDefault(x => x.GlobalConfigurationAttributeID == changeAlteration.SecondId)
                 .SetValue(changeAlteration.PropertyName,changeAlteration.PropertyValue);
         }
         else if (alteration is AddGlobalAttributeAlteration)
         {
            var addAlteration = (AddGlobalAttributeAlteration)alteration;
            var newGlobalAttribute = addAlteration.NewGlobalAttribute;

            proposal.Configuration.FindInDepth(item => item.ComponentID == newGlobalAttribute.ComponentID)
               .GlobalAttributes.Add(newGlobalAttribute);
         }
         else if (alteration is DeleteAlteration)
         {
            var deleteAlteration = (DeleteAlteration)alteration;

            var configItem = proposal.Configuration.FindInDepth(item => item.ComponentID == deleteAlteration.Id);

            var selectedRecord = configItem.GlobalAttributes.FirstOrDefault(x => x.GlobalConfigurationAttributeID == deleteAlteration.SecondId);
            
            configItem.GlobalAttributes.Remove(selectedRecord);
         }
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in GlobalAttriutes");
      }

      /// <summary>
      /// Mirror of ProcessGlobalAttribute for local attributes, matched by
      /// LocalConfigurationAttributeID against SecondId.
      /// </summary>
      private void ProcessLocalAttribute(Proposal proposal, Alteration alteration)
      {
         if (alteration is ChangeAlteration)
         {
            var changeAlteration = (ChangeAlteration)alteration;
            proposal.Configuration.FindInDepth(item => item.ComponentID == changeAlteration.Id).LocalAttributes
               .FirstOrDefault(x => x.LocalConfigurationAttributeID == changeAlteration.SecondId)
                 .SetValue(changeAlteration.PropertyName, changeAlteration.PropertyValue);
         }
         else if (alteration is AddLocalAttributeAlteration)
         {
            var addAlteration = (AddLocalAttributeAlteration)alteration;
            var newLocalAttribute = addAlteration.NewLocalAttribute;

            proposal.Configuration.FindInDepth(item => item.ComponentID == newLocalAttribute.ComponentID)
               .LocalAttributes.Add(newLocalAttribute);
         }
         else if (alteration is DeleteAlteration)
         {
            var deleteAlteration = (DeleteAlteration)alteration;

            var configItem = proposal.Configuration.FindInDepth(item => item.ComponentID == deleteAlteration.Id);

            var selectedRecord = configItem.LocalAttributes.FirstOrDefault(x => x.LocalConfigurationAttributeID == deleteAlteration.SecondId);

            configItem.LocalAttributes.Remove(selectedRecord);
         }
         else
            throw new ArgumentException("Unsupported Alteration-Class to process changes in LocalAttriutes");
      }

      /// <summary>
      /// Checks the four numbered company slots, then the representative, and returns the first
      /// whose id matches; if one id sits in several slots, the earliest slot wins.
      /// </summary>
      private CompanyItem GetCompany(Proposal proposal,Guid internalCompanyId)
      {
         if (proposal.Company1ID == internalCompanyId)
            return proposal.Company1;
         if (proposal.Company2ID == internalCompanyId)
            return proposal.Company2;
         if (proposal.Company3ID == internalCompanyId)
            return proposal.Company3;
         if (proposal.Company4ID == internalCompanyId)
            return proposal.Company4;
         if (proposal.RepresentativeCompanyID == internalCompanyId)
            return proposal.RepresentativeCompany;

         return null;
      }

      /// <summary>
      /// Checks the four numbered person slots, the two signature slots, then the representative
      /// person, in that order; the first match wins, otherwise null.
      /// </summary>
      private PersonItem GetPerson(Proposal proposal, Guid personId)
      {
         if (proposal.Person1ID == personId)
            return proposal.Person1;
         if (proposal.Person2ID == personId)
            return proposal.Person2;
         if (proposal.Person3ID == personId)
            return proposal.Person3;
         if (proposal.Person4ID == personId)
            return proposal.Person4;
         if (proposal.PersonSignature1ID == personId)
            return proposal.PersonSignature1;
         if (proposal.PersonSignature2ID == personId)
            return proposal.PersonSignature2;
         if (proposal.RepresentativePersonID == personId)
            return proposal.RepresentativePerson;

         return null;
      }

      /// <summary>
      /// Finds the entry whose component and description ids match those of the entry carried by
      /// the alteration, or null if there is none.
      /// </summary>
      private ComponentDictionaryEntry GetDictionaryEntry(Proposal proposal,AddDictionaryEntryAlteration alteration)
      {
         return
           proposal.Configuration.FindInDepth(item => item.ComponentID == alteration.NewComponentDictionaryEntry.ComponentID).Dictionary
               .FirstOrDefault(
                  x => x.ComponentDescriptionID == alteration.NewComponentDictionaryEntry.ComponentDescriptionID);
      }

      /// <summary>
      /// Returns the first var field of the given type on the given component, or null; the
      /// component itself must exist.
      /// </summary>
      private ComponentVarField GetVarField(Proposal proposal, Guid componentId,int varFieldType)
      {
         return proposal.Configuration.FindInDepth(item => item.ComponentID == componentId).ComponentVarfields.FirstOrDefault(x =>
                                    x.VarFieldType == varFieldType);

      }

      /// <summary>
      /// The branches below are separate ifs rather than else-ifs, but each compares against a
      /// distinct type, so at most one handler runs per alteration.
      /// </summary>
      public void Process(Proposal proposal, Alteration alteration)
      {
         // TypeName must resolve to exactly one of the types listed below; any other type, or
         // null, leaves the proposal untouched without an error.
         var type = GetTypeFrom(alteration.TypeName);

         if (type == typeof(Proposal))
            ProcessProposalChanges(proposal, alteration);

         if (type == typeof(Configuration))
            ProcessConfigurationChanges(proposal.Configuration, alteration);

         if (type == typeof(ConfigurationItem))
            ProcessConfigurationItemChanges(proposal.Configuration.FindInDepth(item => item.ComponentID == alteration.Id), alteration);

         if (type == typeof(CompanyItem))
            ProcessCompany(GetCompany(proposal,alteration.Id), alteration);

         if (type == typeof(PersonItem))
            ProcessPerson(GetPerson(proposal,alteration.Id), alteration);

         if (type == typeof(ComponentDictionaryEntry))
            ProcessDictionaryEntry(proposal, alteration);

         if (type == typeof(ComponentVarField))
            ProcessComponentVarFieldChanges(proposal, alteration);

         if (type == typeof(GlobalAttribute))
            ProcessGlobalAttribute(proposal, alteration);

         if (type == typeof(LocalAttribute))
            ProcessLocalAttribute(proposal, alteration);

      }
   }
}
