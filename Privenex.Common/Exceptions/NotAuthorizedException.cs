using System;

namespace Privenex.Common.Exceptions
{
    /// <summary>
    /// Thrown when a call needs a signed-in user and there is none.
    /// </summary>
    public class NotAuthorizedException : Exception
    {
    }
}
