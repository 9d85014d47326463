using System;
using System.Linq.Expressions;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses
{
    /// <summary>
    /// Reads the property name out of a property expression such as () => Name.
    /// </summary>
    public static class PropertySupport
    {
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException(nameof(propertyExpression));

            // Converting the value makes the body a Convert node instead of a member access. For
            // example, an int property read as Expression<Func<object>> is rejected here.
            if (propertyExpression.Body is not MemberExpression memberExpression)
                throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));

            var property = memberExpression.Member as PropertyInfo;
            // A field access yields a FieldInfo, so fields fail here.
            if (property == null)
                throw new ArgumentException("The member access expression does not access a property.", nameof(propertyExpression));

            // Write-only properties also fail here, because GetMethod is null.
            if (property.GetMethod == null || property.GetMethod.IsStatic)
                throw new ArgumentException("The referenced property is a static property.", nameof(propertyExpression));

            return memberExpression.Member.Name;
        }
    }
}
