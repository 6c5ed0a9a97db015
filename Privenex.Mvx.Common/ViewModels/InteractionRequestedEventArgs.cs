using System;
using Cirrious.CrossCore.Core;

namespace Privenex.Mvx.Common.ViewModels
{
    /// <summary>
    /// Event args for requesting an interaction.
    /// </summary>
    public class InteractionRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the callback to execute when the interaction is complete.
        /// </summary>
        public Action Callback { get; private set; }

        /// <summary>
        /// Gets the context.
        /// </summary>
        public object Context { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionRequestedEventArgs"/> class.
        /// </summary>
        /// <param name="context">The context data for the interaction.</param>
        /// <param name="callback">The callback to execute when the interaction is complete.</param>
        public InteractionRequestedEventArgs(object context, Action callback)
        {
            // Context is kept untyped so views can handle any request type through one event.
            this.Context = context;
            this.Callback = callback;
        }
    }
}
