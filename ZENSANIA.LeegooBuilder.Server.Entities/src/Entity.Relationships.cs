using System.Collections;
using System.Reflection;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity
    {
        /// <summary>
        /// Called last in OnModelCreating. An entity reached only through navigations that has no key and no DbSet is
        /// not mapped. Each reference navigation to another mapped entity is bound to its
        /// foreign key property: the one named after the navigation (Creator → CreatorID), else the one starting
        /// with the navigation's name (SystemViewWeb → SystemViewWebHeaderID), preferring the target's key name; its type must be the key's.
        /// A collection on the target is paired with that reference: the only one, else the one ending like the
        /// collection (SystemUserRoleWeb ↔ SystemViewWeb). A collection no reference points back at is bound to the element's property named after
        /// it (FO_MERKMALDEF_FO_CONFIGURATORKP_ID → FO_CONFIGURATORKP_ID) or after the owner's key, by property or column name (never to a shadow
        /// property EF's conventions made, whose column would clash with the real one). A navigation without a key is not mapped. Entities sharing one table are linked
        /// one-to-one on their keys to the one named after the table (else the one with most properties), through the navigation between them if any.
        /// </summary>
        private void RelationshipsMapping(ModelBuilder modelBuilder)
        {
            var model = modelBuilder.Model;
            var sets = GetType().GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0]).ToHashSet();
            foreach (var unmapped in model.GetEntityTypes().Where(t => t.FindPrimaryKey() == null && !sets.Contains(t.ClrType)).Select(t => t.ClrType).ToList())
            {
                modelBuilder.Ignore(unmapped);
            }

            var references = new List<(Type Type, PropertyInfo Navigation, string ForeignKey)>();
            var sharing = new Dictionary<(Type, Type), string>();
            foreach (var entityType in model.GetEntityTypes().ToList())
            {
                var type = entityType.ClrType;
                var keyName = KeyName(entityType);
                var candidates = entityType.GetProperties().Where(p => !p.IsShadowProperty()).Select(p => p.Name)
                    .Where(name => name.EndsWith("ID", StringComparison.OrdinalIgnoreCase) && name != keyName).ToList();
                foreach (var navigation in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var target = model.FindEntityType(navigation.PropertyType);
                    if (target == null || entityType.FindProperty(navigation.Name) != null)
                    {
                        continue;
                    }

                    if (target != entityType && entityType.GetTableName() != null && target.GetTableName() == entityType.GetTableName() && target.GetSchema() == entityType.GetSchema())
                    {
                        sharing[(type, target.ClrType)] = navigation.Name;
                        continue;
                    }

                    var targetKey = target.FindPrimaryKey()?.Properties.FirstOrDefault();
                    var keyType = targetKey == null ? null : Underlying(targetKey.ClrType);
                    var matches = candidates.Where(name => name.StartsWith(navigation.Name, StringComparison.OrdinalIgnoreCase)
                                                           && Underlying(entityType.FindProperty(name).ClrType) == keyType).ToList();
                    var foreignKey = NamedForeignKeys.TryGetValue((type, navigation.Name), out var named) ? named
                                     : matches.FirstOrDefault(name => name.Equals(navigation.Name + "ID", StringComparison.OrdinalIgnoreCase))
                                     ?? (matches.Count == 1 ? matches[0] : matches.FirstOrDefault(name => name == targetKey?.Name));
                    if (foreignKey == null)
                    {
                        modelBuilder.Entity(type).Ignore(navigation.Name);
                        continue;
                    }

                    references.Add((type, navigation, foreignKey));
                }
            }

            var inverses = new Dictionary<PropertyInfo, string>();
            var claimed = new HashSet<(Type, string)>(references.Select(r => (r.Type, r.ForeignKey)));
            foreach (var entityType in model.GetEntityTypes().ToList())
            {
                foreach (var collection in entityType.ClrType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var element = collection.PropertyType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(collection.PropertyType)
                        ? collection.PropertyType.GetGenericArguments()[0]
                        : null;
                    var pointing = references.Where(r => r.Type == element && r.Navigation.PropertyType == entityType.ClrType).ToList();
                    if (pointing.Count == 0)
                    {
                        var elementType = element == null ? null : model.FindEntityType(element);
                        if (elementType != null)
                        {
                            var ownerKey = KeyName(entityType);
                            var foreignKey = new[] { collection.Name.StartsWith(element.Name + "_", StringComparison.Ordinal) ? collection.Name.Substring(element.Name.Length + 1) : null, ownerKey, entityType.ClrType.Name + "ID" }
                                .Select(name => elementType.GetProperties().FirstOrDefault(p => !p.IsShadowProperty() && (p.Name == name || p.GetColumnName() == name))?.Name)
                                .FirstOrDefault(name => name != null && name != KeyName(elementType));
                            if (foreignKey != null && claimed.Add((element, foreignKey)))
                                modelBuilder.Entity(entityType.ClrType).HasMany(element, collection.Name).WithOne().HasForeignKey(foreignKey);
                            else
                                modelBuilder.Entity(entityType.ClrType).Ignore(collection.Name);
                        }

                        continue;
                    }

                    var suffix = collection.Name.StartsWith(element.Name, StringComparison.Ordinal) ? collection.Name.Substring(element.Name.Length) : "";
                    var paired = pointing.Count == 1
                        ? pointing[0]
                        : pointing.FirstOrDefault(r => suffix.Length > 0 ? r.Navigation.Name.EndsWith(suffix, StringComparison.Ordinal)
                                                                          : !pointing.Any(o => o.Navigation != r.Navigation && r.Navigation.Name.StartsWith(o.Navigation.Name, StringComparison.Ordinal)));
                    if (paired.Navigation != null && !inverses.ContainsKey(paired.Navigation))
                    {
                        inverses[paired.Navigation] = collection.Name;
                    }
                    else
                    {
                        modelBuilder.Entity(entityType.ClrType).Ignore(collection.Name);
                    }
                }
            }

            foreach (var shared in model.GetEntityTypes().Where(t => t.GetTableName() != null && t.FindPrimaryKey() != null)
                         .GroupBy(t => (t.GetSchema(), t.GetTableName())).Where(g => g.Count() > 1).ToList())
            {
                var principal = shared.FirstOrDefault(t => t.ClrType.Name == shared.Key.Item2) ?? shared.OrderByDescending(t => t.GetProperties().Count()).First();
                foreach (var dependent in shared.Where(t => t != principal))
                {
                    var toPrincipal = sharing.Remove((dependent.ClrType, principal.ClrType), out var name) ? name : null;
                    var toDependent = sharing.Remove((principal.ClrType, dependent.ClrType), out name) ? name : null;
                    modelBuilder.Entity(dependent.ClrType).HasOne(principal.ClrType, toPrincipal).WithOne(toDependent)
                        .HasForeignKey(dependent.ClrType, dependent.FindPrimaryKey().Properties.Select(p => p.Name).ToArray());
                }
            }

            foreach (var ((type, _), navigation) in sharing)
            {
                modelBuilder.Entity(type).Ignore(navigation);
            }

            foreach (var (type, navigation, foreignKey) in references)
            {
                var relationship = modelBuilder.Entity(type).HasOne(navigation.PropertyType, navigation.Name)
                    .WithMany(inverses.TryGetValue(navigation, out var collection) ? collection : null)
                    .HasForeignKey(foreignKey);
                if (navigation.PropertyType == type) relationship.OnDelete(DeleteBehavior.ClientNoAction); // trees are removed node by node
            }
        }

        /// <summary>
        /// Reference navigations whose foreign key the naming rule cannot find (its name does not start with the navigation's).
        /// </summary>
        private static readonly Dictionary<(Type, string), string> NamedForeignKeys = new()
        {
            [(typeof(Common.DataTransferObjects.Entity.ConfigurationItem), "Element")] = "InternalElementID",
            [(typeof(Common.DataTransferObjects.Entity.ComponentDocument), "ConfigurationItem")] = "ComponentID",
            [(typeof(Common.DataTransferObjects.Entity.ScriptDocumentation), "File")] = "StoredFileID",
            [(typeof(Common.DataTransferObjects.Entity.LBUser), "PersonItem")] = "PersonID",
        };

        private static string KeyName(Microsoft.EntityFrameworkCore.Metadata.IMutableEntityType entityType)
            => entityType.FindPrimaryKey()?.Properties.FirstOrDefault()?.Name;

        private static Type Underlying(Type type) => Nullable.GetUnderlyingType(type) ?? type;
    }
}
