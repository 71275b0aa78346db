// Stand-in for Enterprise Library Logging, which the NuGet registry here does not serve:
// marks a property that names an element of another configuration collection.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Design
{
    #region Using Directives

    using System;

    #endregion

    [AttributeUsage(AttributeTargets.Property)]
    public class ReferenceAttribute : Attribute
    {
        public ReferenceAttribute(Type scopeType, Type targetType)
        {
            ScopeType = scopeType;
            TargetType = targetType;
        }

        public Type ScopeType { get; private set; }
        public Type TargetType { get; private set; }
    }
}
