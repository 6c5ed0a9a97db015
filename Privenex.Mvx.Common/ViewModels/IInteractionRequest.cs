using System;
using Cirrious.CrossCore.Core;

namespace Privenex.Mvx.Common.ViewModels
{
    /// <summary>
    /// The interaction request interface.
    /// </summary>
    public interface IInteractionRequest
    {
        /// <summary>
        /// The event that is raised when the interaction should occur.
        /// </summary>
        event EventHandler<MvxValueEventArgs<InteractionRequestedEventArgs>> Raised;
    }
}
