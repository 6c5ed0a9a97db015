using System;

namespace Taxi.Mobile.Droid.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default covers only the marked entity itself, not its members.
        /// </summary>
        Default = Itself,
        Itself = 1,
        /// <summary>
        /// Members of entity marked with attribute are considered used.
        /// </summary>
        Members = 2,
        /// <summary>
        /// Combined value 1 | 2 = 3: the entity and its members.
        /// </summary>
        WithMembers = Itself | Members
    }
}
