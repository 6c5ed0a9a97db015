using System;
using Android.Content;
using Android.Runtime;

namespace Privenex.Droid.Common.Views
{
    /// <summary>
    /// Listener that runs a callback when the user dismisses a dialog box or taps its OK button
    /// </summary>
    public class DialogDismissListener
        : Java.Lang.Object, IDialogInterfaceOnDismissListener, IDialogInterfaceOnClickListener
    {
        #region Private properties

        /// <summary>
        /// Main callback function
        /// </summary>
        private Action Callback { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The callback may be null; it is then skipped on click and on dismiss.
        /// </summary>
        public DialogDismissListener(Action callback)
        {
            Callback = callback;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Dropping the callback after release stops it from holding the screen or view model once
        /// the Java peer is gone.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            Callback = null;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            if (Callback != null)
                Callback();
        }

        public void OnDismiss(IDialogInterface dialog)
        {
            if (Callback != null)
                Callback();
        }

        #endregion
    }
}
