using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Permissions;

namespace ZENSANIA.LeegooBuilder.Common.Security
{
    [SuppressMessage( "Microsoft.Interoperability", "CA1405:COMVisibleTypeBaseTypesShouldBeCOMVisible" )]
    [AttributeUsage( AttributeTargets.Method | AttributeTargets.Class, Inherited = false, AllowMultiple = true )]
    public class PrincipalPermissionAttribute : CodeAccessSecurityAttribute
    {
        public PrincipalPermissionAttribute( SecurityAction action )
            : base( default( SecurityAction ) )
        {
            //if this attribute is used, any operation that it is applied will satisfy the permission regardless of user
        }

        public bool Authenticated { get; set; }
        public String Name { get; set; }
        public String Role { get; set; }

        public override System.Security.IPermission CreatePermission()
        {
            return null;
        }
    }
}
