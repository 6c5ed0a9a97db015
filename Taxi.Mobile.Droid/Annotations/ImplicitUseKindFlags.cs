using System;

namespace Taxi.Mobile.Droid.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines access, assignment and fixed-constructor instantiation, value 1 | 2 | 4
        /// = 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// Only entity marked with attribute considered used.
        /// </summary>
        Access = 1,
        /// <summary>
        /// Indicates implicit assignment to a member.
        /// </summary>
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Indicates implicit instantiation of a type.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
