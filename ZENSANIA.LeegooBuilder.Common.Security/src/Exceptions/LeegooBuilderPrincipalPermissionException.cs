using System;
using System.Globalization;
using System.Security;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;

using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;

namespace ZENSANIA.LeegooBuilder.Common.Security.Exceptions;

/// <summary>
/// Exception class that's thrown whenever access to a specific securable action is requested but the calling Windows(TM) user lacks the required permissions.
/// </summary>
/// <seealso cref="System.Security.SecurityException" />
internal class LeegooBuilderPrincipalPermissionException : SecurityException
{
    /// <summary>
    /// Name of the resource that has been requested access to.
    /// </summary>
    public string Resource { get; private set; }

    /// <summary>
    /// Name of the action that has been requested on the resource.
    /// </summary>
    public string Action { get; private set; }

    /// <summary>
    /// Resource and action joined by a dot, e.g. "Res" and "Act" give "Res.Act", matching the claim
    /// value format of LeegooBuilderClaim.Create.
    /// </summary>
    public string ResourceAction { get; private set; }

    /// <summary>
    /// The claims principal
    /// </summary>
    public IPrincipal ClaimsPrincipal { get; private set; }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="LeegooBuilder.Common.Security.Exceptions.LeegooBuilderPrincipalPermissionException" /> class.
    /// </summary>
    /// <param name="message">The custom message of this exception.</param>
    /// <param name="resource">The requested resource name.</param>
    /// <param name="action">The requested action name.</param>
    /// <param name="claimsPrincipal">The claims principal.</param>
    protected LeegooBuilderPrincipalPermissionException(string message, string resource, string action, IPrincipal claimsPrincipal)
        : base(message)
    {
        // Only the static Create methods call this constructor. The class is internal and the
        // constructor protected.
        Resource = resource;
        Action = action;
        this.ResourceAction = $"{resource}.{action}";
        ClaimsPrincipal = claimsPrincipal;
    }

    /// <summary>
    /// Initializes a new <see cref="LeegooBuilderPrincipalPermissionException" />.
    /// </summary>
    /// <typeparam name="T">
    /// Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/>.
    /// </typeparam>
    /// <param name="propertyExpression">The property expression.</param>
    /// <returns>A new <see cref="LeegooBuilderPrincipalPermissionException" />.</returns>
    public static LeegooBuilderPrincipalPermissionException Create<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression) where T : SecurityResource
    {
        // ClaimsPrincipal.Current can be null and the null is passed on. Reading Identity in the
        // called overload then throws NullReferenceException instead of returning this exception.
        return Create(System.Security.Claims.ClaimsPrincipal.Current!, propertyExpression);
    }

    /// <summary>
    /// Initializes a new <see cref="LeegooBuilderPrincipalPermissionException" />
    /// </summary>
    /// <param name="resource">The required resource name.</param>
    /// <param name="action">The required action name.</param>
    /// <returns>A new <see cref="LeegooBuilderPrincipalPermissionException" />.</returns>
    public static LeegooBuilderPrincipalPermissionException Create(string resource, string action)
    {
        // Same as above: with no current ClaimsPrincipal, building the message throws
        // NullReferenceException.
        return Create(System.Security.Claims.ClaimsPrincipal.Current!, resource, action);
    }

    /// <summary>
    /// Initializes a new <see cref="LeegooBuilderPrincipalPermissionException" />.
    /// </summary>
    /// <typeparam name="T">
    /// Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/>.
    /// </typeparam>
    /// <param name="claimsPrincipal">The claims principal.</param>
    /// <param name="propertyExpression">The property expression.</param>
    /// <returns>A new <see cref="LeegooBuilderPrincipalPermissionException" />.</returns>
    public static LeegooBuilderPrincipalPermissionException Create<T>(ClaimsPrincipal claimsPrincipal, System.Linq.Expressions.Expression<Func<T>> propertyExpression) where T : SecurityResource
    {
        // Identity must not be null. A null Name leaves empty quotes in the message, and a null
        // GetString result leaves the action part empty.
        string customMsg = $"Benutzer \"{claimsPrincipal.Identity!.Name}\" hat keine Berechtigung zum Ausführen der Aktion \"{LeegooBuilderPrincipalPermission.GetString(propertyExpression)}\"!";

        // This splits the same string used in the message, so the Resource and Action properties
        // agree with the text. An expression string without a dot throws here.
        LeegooBuilderPrincipalPermission.GetResourceAction(propertyExpression, out string resource, out string action);

        return new LeegooBuilderPrincipalPermissionException(customMsg, resource, action, Thread.CurrentPrincipal);
    }

    /// <summary>
    /// Initializes a new <see cref="LeegooBuilderPrincipalPermissionException" />.
    /// </summary>
    /// <param name="claimsPrincipal">The claims principal.</param>
    /// <param name="resource">The required resource name.</param>
    /// <param name="action">The required action name.</param>
    /// <returns>A new <see cref="LeegooBuilderPrincipalPermissionException" />.</returns>
    public static LeegooBuilderPrincipalPermissionException Create(ClaimsPrincipal claimsPrincipal, string resource, string action)
    {
        // All arguments are strings, so CurrentCulture does not change the output. The message
        // text is fixed in German.
        return
            new LeegooBuilderPrincipalPermissionException(
                string.Format(CultureInfo.CurrentCulture,
                              "Benutzer \"{0}\" hat keine Berechtigung zum Ausführen der Aktion \"{1}.{2}\"!",
                              claimsPrincipal.Identity!.Name, resource, action),
                resource,
                action,
                Thread.CurrentPrincipal);
    }
}
