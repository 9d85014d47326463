/*
 * Static helpers for ConfigurationItem that read and write where each property value came from,
 * keep the pricing-item bit at index 8 of Flags in step with its source, and roll configurator
 * validity up a tree. Property name strings are resolved to
 * ConfigurationItemPropertyWithValueSource by TryGetConfigurationItemPropertyWithValueSource,
 * while Aoselect keeps its source on its own property. Validity is worked out for one node by
 * GetSubconfigurationValidity and stored on a node and its configurator ancestors by
 * SetSubconfigurationValidityOfParents.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration {
	using global::System.Linq;
	using global::System;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

	[IsScriptRelevant]
	public static class ConfigurationItemHelper
	{
		/// <summary>
		/// Recurses top-down: the item updates against its parent's value before any child runs, so
		/// each child sees an already updated parent. The starting item must have a parent.
		/// </summary>
		public static void ChangeQuantityTotal(this TreeStructureItem<ConfigurationItem> item)
		{
			item.Value.ChangeQuantityTotal(item.Parent.Value);
			foreach(TreeStructureItem<ConfigurationItem> child in item.Children)
			{
				child.ChangeQuantityTotal();
			}
		}

		/// <summary>
		/// Setzt den Wert von "Einstellquelle" zum Namen der angegebene ConfigurationItemProperty.
		/// </summary>
		public static void SetValueSourceOnConfigurationItemProperty(ConfigurationItem configurationItem, string propertyName, PropertyValueSource propertyValueSource)
		{
			// Aoselect keeps its source in AoSelectPropertyValueSource. A Manually source there is
			// never replaced, and an equal source is not rewritten.
			if(propertyName == nameof(ConfigurationItem.Aoselect))
			{
				if((configurationItem.AoSelectPropertyValueSource != PropertyValueSource.Manually) && (configurationItem.AoSelectPropertyValueSource != propertyValueSource))
				{
					configurationItem.AoSelectPropertyValueSource = propertyValueSource;
				}
				return;
			}
			else if(TryGetConfigurationItemPropertyWithValueSource(propertyName, out ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource))
			{
				configurationItem.SetValueSource(configurationItemPropertyWithValueSource, propertyValueSource);
			}
		}

		/// <summary>
		/// Setzt den Wert von "Einstellquelle" zum Namen der angegebene ConfigurationItemProperty.
		/// </summary>
		public static void SetValueSourceOnConfigurationItemProperty(ConfigurationItem configurationItem, ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource, PropertyValueSource propertyValueSource)
		{
			configurationItem.SetValueSource(configurationItemPropertyWithValueSource, propertyValueSource);
		}


		/// <summary>
		/// Holt Wert von "Einstellquelle" zum Namen der angegebenen ConfigurationItemProperty.
		/// </summary>
		public static PropertyValueSource GetValueSourceFromConfigurationItemProperty(ConfigurationItem configurationItem, string propertyName)
		{
			if(propertyName == nameof(ConfigurationItem.Aoselect) || propertyName == (nameof(ConfigurationItem.AoSelectValueSource)))
			{
				return configurationItem.AoSelectPropertyValueSource;
			}

			// Lookup order is Aoselect, then enum-mapped properties, then custom definition
			// values. A name found nowhere, or a custom entry without a source, gives None.
			if(TryGetConfigurationItemPropertyWithValueSource(propertyName, out ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource))
			{
				return configurationItem.GetValueSource(configurationItemPropertyWithValueSource);
			}

			// If several custom entries share a property name, the first entry wins.
			var customDefinitionItem = configurationItem.ComponentCustomDefinitionValues?.FirstOrDefault(item => item.CustomPropertyName == propertyName);

			if(customDefinitionItem?.PropertyValueSource.HasValue == true)
			{
				return customDefinitionItem.PropertyValueSource.Value;
			}

			return PropertyValueSource.None;
		}

		/// <summary>
		/// Reads the source from the recorded original values. Unlike the getter above, it skips
		/// custom definition values, so a custom name gives None.
		/// </summary>
		public static PropertyValueSource GetOriginalValueSourceFromConfigurationItemProperty(ConfigurationItem configurationItem, string propertyName)
		{
			if(propertyName == nameof(ConfigurationItem.Aoselect))
			{
				// If AoSelectValueSource has no recorded original, this returns None rather than
				// the current source.
				if(configurationItem.ChangeTracker.OriginalValues.TryGetValue(nameof(ConfigurationItem.AoSelectValueSource), out object value))
				{
					var valueSourceChar = value?.ToString();

					if(!String.IsNullOrEmpty(valueSourceChar))
					{
						// The first character of the stored text is cast directly, so the values
						// of PropertyValueSource are character codes.
						return (PropertyValueSource)valueSourceChar[0];
					}
				}

				return PropertyValueSource.None;
			}

			if(TryGetConfigurationItemPropertyWithValueSource(propertyName, out ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource))
			{
				return configurationItem.GetOriginalValueSource(configurationItemPropertyWithValueSource);
			}

			return PropertyValueSource.None;
		}


		/// <summary>
		/// These three names all address one pricing-item flag, and each maps to PricingItem.
		/// </summary>
		public static bool IsPricingItemSetFieldPropertyName(string propertyName)
		{
			return propertyName == nameof(ConfigurationItem.IsPricingItemEffective)
				|| propertyName == nameof(ConfigurationItem.Flag9_PricingItem)
				|| propertyName == nameof(ConfigurationItem.IsPricingItem);
		}


		public static void WritePricingItemFlag(ConfigurationItem configurationItem, bool value)
		{
			configurationItem.MaterializePricingItemFlag(value);
		}


		/// <summary>
		/// When the pricing item was set manually, index 8 comes from IsPricingItemIgnoreBaseData
		/// instead of from newFlags. Positions missing from newFlags are filled from the element's
		/// flags.
		/// </summary>
		public static void AssignFlagsPreservingManualPricingItem(ConfigurationItem configurationItem, string newFlags)
		{
			if(configurationItem.PricingItemValueSource == PropertyValueSource.Manually)
			{
				newFlags = MergeFlagsWithPricingBit(newFlags, configurationItem.Element?.Flags, configurationItem.IsPricingItemIgnoreBaseData);
			}

			configurationItem.Flags = newFlags;
		}

		public static void AssignPricingItemFlagFromLocal(ConfigurationItem proposalConfigurationItem, ConfigurationItem localConfigurationItem)
		{
			WritePricingItemFlag(proposalConfigurationItem, localConfigurationItem.IsPricingItemEffective);
		}

		/// <summary>
		/// The result has at least 9 characters. Each position comes from componentFlags where it
		/// is long enough, otherwise from the element flags, and then index 8 is overwritten.
		/// Example: "10", "0110" and true give "10" + "1000000" = "101000000", which then becomes
		/// "101000001".
		/// </summary>
		public static string MergeFlagsWithPricingBit(string componentFlags, string elementFlags, bool pricingBit)
		{
			// Null element flags count as "0". Padding to 20 with '0' makes every position up to
			// 19 readable.
			var element = (elementFlags ?? "0").Trim().PadRight(20, '0');

			// The minimum of 9 makes sure index 8 exists for the pricing bit.
			int length = Math.Max(componentFlags?.Length ?? 0, 9);
			char[] result = new char[length];

			for(int i = 0; i < length; i++)
			{
				if(componentFlags != null && i < componentFlags.Length)
				{
					result[i] = componentFlags[i];
				}
				else if(i < element.Length)
				{
					result[i] = element[i];
				}
				else
				{
					result[i] = '0';
				}
			}

			result[8] = pricingBit ? '1' : '0';
			return new string(result);
		}


		/// <summary>
		/// Materializiert das Preisstücklisten-Flag und setzt dessen Einstellquelle auf Logik.
		/// Bei manuell gesetztem Flag wird die Einstellquelle zuvor zurückgesetzt.
		/// </summary>
		public static void ForcePricingItemValueSourceLogic(ConfigurationItem configurationItem)
		{
			// Without an Element the value that ignores base data is used; otherwise the effective
			// value is used.
			var pricingBit = configurationItem.Element == null
				? configurationItem.IsPricingItemIgnoreBaseData
				: configurationItem.IsPricingItemEffective;

			WritePricingItemFlag(configurationItem, pricingBit);

			if(configurationItem.PricingItemValueSource == PropertyValueSource.Manually)
			{
				configurationItem.SetValueSource(ConfigurationItemPropertyWithValueSource.PricingItem, PropertyValueSource.None);
			}
			configurationItem.SetValueSource(ConfigurationItemPropertyWithValueSource.PricingItem, PropertyValueSource.Logic);
		}

		/// <summary>
		/// Only pricing property names are handled. The source becomes Logic, and originalValue is
		/// recorded under IsPricingItemEffective only when no original exists yet, so the earliest
		/// value survives repeated logic writes.
		/// </summary>
		public static void ApplyPricingItemValueSourceAfterSetFieldFromLogic(ConfigurationItem configurationItem, string configurationItemPropertyName, object originalValue = null)
		{
			if(!IsPricingItemSetFieldPropertyName(configurationItemPropertyName))
			{
				return;
			}

			ForcePricingItemValueSourceLogic(configurationItem);
			if(!configurationItem.ChangeTracker.OriginalValues.ContainsKey(nameof(ConfigurationItem.IsPricingItemEffective)))
			{
				configurationItem.ChangeTracker.RecordOriginalValue(nameof(ConfigurationItem.IsPricingItemEffective), originalValue);
			}
		}

		private static bool TryGetConfigurationItemPropertyWithValueSource(string propertyName, out ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource)
		{
			if(IsPricingItemSetFieldPropertyName(propertyName))
			{
				configurationItemPropertyWithValueSource = ConfigurationItemPropertyWithValueSource.PricingItem;
				return true;
			}

			// Enum.TryParse here is case-sensitive and also accepts numeric strings.
			return Enum.TryParse(propertyName, out configurationItemPropertyWithValueSource);
		}

		/// <summary>
		/// Returns true only for null, "", decimal zero and int zero. Whitespace, a boxed long or
		/// double zero, and false all give false.
		/// </summary>
		public static bool MustSetValueSourceToNone(object value)
		{
			bool mustSetValueSourceToNone = false;

			if(value == null)
			{
				mustSetValueSourceToNone = true;
			}
			else if(value is string stringValue && stringValue == "")
			{
				mustSetValueSourceToNone = true;
			}
			else if(value is decimal decimalValue && decimalValue.Equals(decimal.Zero))
			{
				mustSetValueSourceToNone = true;
			}
			else if(value is int intValue && intValue.Equals(0))
			{
				mustSetValueSourceToNone = true;
			}

			return mustSetValueSourceToNone;
		}

		/// <summary>
		/// Scans all descendants, not only direct children, because Skip(1) removes just the node
		/// itself from the depth-first walk.
		/// </summary>
		public static ConfiguratorValidityStatus? GetSubconfigurationValidity(this TreeStructureItem<ConfigurationItem> treeItem)
		{
			if(treeItem.Value == null)
			{
				return null;
			}

			var configuratorChildItems = treeItem.DepthFirstTreeItemEnumerator
				.Skip(1)
				.Where(item => item.Value != null && item.Value.HasConfigurator)
				.ToList();

			ConfiguratorValidityStatus? subconfigurationValidity = ConfiguratorValidityStatus.Valid;

			if(!configuratorChildItems.Any())
			{
				// Wenn es keine Unterkonfigurationen gibt, und komponente selbst ist auch von Konfigurator, dann ist es valid
				if(treeItem.Value.HasConfigurator)
				{
					return subconfigurationValidity;
				}

				// Wenn es keine Unterkonfigurationen gibt, und die Komponente ist von nicht Konfigurator, dann ist die Validität nicht vorhanden
				return null;
			}

			// InvalidAttributes wins and stops the scan; otherwise any NotConfigured wins over
			// Valid. Example: NotConfigured then InvalidAttributes gives InvalidAttributes, while
			// NotConfigured and Valid give NotConfigured.
			foreach(var childItem in configuratorChildItems)
			{
				if(childItem.Value.ConfiguratorValidity == ConfiguratorValidityStatus.InvalidAttributes)
				{
					subconfigurationValidity = ConfiguratorValidityStatus.InvalidAttributes;
					break;
				}
				else if(childItem.Value.ConfiguratorValidity == ConfiguratorValidityStatus.NotConfigured)
				{
					subconfigurationValidity = ConfiguratorValidityStatus.NotConfigured;
				}
			}

			return subconfigurationValidity;
		}

		/// <summary>
		/// Setzt die Validität der SubKonfigurationen auf alle übergeordneten Parent Konfigurationen
		/// </summary>
		/// <param name="treeItem">Treeitem, wo es gesetzt werden muss</param>
		public static void SetSubconfigurationValidityOfParents(this TreeStructureItem<ConfigurationItem> treeItem)
		{
			if(treeItem.Value == null)
			{
				return;
			}

			if(treeItem.Value.HasConfigurator)
			{
				treeItem.Value.SubconfigurationValidity = treeItem.GetSubconfigurationValidity();
			}

			var parent = treeItem.Parent;

			// Visits every ancestor up to the root, and each one rescans its whole subtree.
			// Ancestors without a value or a configurator are skipped, but the walk continues past
			// them.
			while(parent != null)
			{
				if(parent.Value != null)
				{
					// Wenn parent von Konfigurator ist, dann sollte die Validität gesetzt werden
					if(parent.Value.HasConfigurator)
					{
						parent.Value.SubconfigurationValidity = parent.GetSubconfigurationValidity();
					}
				}

				parent = parent.Parent;
			}
		}

		public static bool IsValueSourceManually(ConfigurationItem configurationItem, ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource)
		{
			// A null item counts as not manual.
			if(configurationItem == null) return false;

			return configurationItem.GetValueSource(configurationItemPropertyWithValueSource) == PropertyValueSource.Manually;
		}

	}
}
