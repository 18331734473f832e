// Stand-in for Unity's RequireComponent and DisallowMultipleComponent attributes.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Names a component that AddComponent adds first when it is missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        public Type m_Type0;

        public RequireComponentAttribute(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>
    /// Marks a component that an object should hold at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponentAttribute : Attribute
    {
    }
}
