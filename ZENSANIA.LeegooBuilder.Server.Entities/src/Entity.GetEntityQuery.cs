using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity
    {
        /// <summary>
        /// The rows of the table that <typeparamref name="TRow"/> maps, each read as a new <typeparamref name="TEntity"/>:
        /// the row's values are copied to the entity's writable properties of the same name and type.
        /// </summary>
        public IEnumerable<TEntity> GetEntityQuery<TRow, TEntity>() where TRow : class where TEntity : new()
        {
            var targets = typeof(TEntity).GetProperties().Where(property => property.CanWrite && property.GetIndexParameters().Length == 0)
                .GroupBy(property => property.Name).ToDictionary(group => group.Key, group => group.First());
            var sources = typeof(TRow).GetProperties().Where(property => property.CanRead && targets.TryGetValue(property.Name, out var target)
                && target.PropertyType == property.PropertyType).ToList();
            foreach (var row in Set<TRow>().AsNoTracking())
            {
                var entity = new TEntity();
                foreach (var source in sources)
                    targets[source.Name].SetValue(entity, source.GetValue(row));
                yield return entity;
            }
        }
    }
}
