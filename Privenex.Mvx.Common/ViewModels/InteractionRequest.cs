using System;
using Cirrious.CrossCore.Core;

namespace Privenex.Mvx.Common.ViewModels
{
    /// <summary>
    /// An interaction request that allows the view model to request an interaction from the UI through the view.
    /// </summary>
    public class InteractionRequest<T> : IInteractionRequest
    {
        public event EventHandler<MvxValueEventArgs<InteractionRequestedEventArgs>> Raised;

        /// <summary>
        /// Raises the <see cref="Raised"/> event.
        /// </summary>
        /// <param name="context">The context for the notification.</param>
        /// <param name="callback">The callback to execute when the interaction is complete.</param>
        public void Raise(T context, Action<T> callback)
        {
            // Copies the handler so an unsubscribe between the check and the call cannot cause a
            // null call.
            var handler = this.Raised;

            if (handler != null)
            {
                // The view calls Callback to finish; it passes the original context back to the
                // requester.
                handler(this, new MvxValueEventArgs<InteractionRequestedEventArgs>(new InteractionRequestedEventArgs(context, () => callback(context))));
            }
        }
    }
}
