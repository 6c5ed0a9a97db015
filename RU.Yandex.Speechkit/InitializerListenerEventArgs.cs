/*
 * Three argument holders with the same shapes as the initializer listener callbacks. The error
 * holder carries an Initializer and an Error, and the other two carry only an Initializer. Each
 * keeps what its constructor receives and exposes it through read-only P0 and P1 properties.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit
{
    public class InitializerListenerErrorEventArgs : EventArgs
    {
        private global::RU.Yandex.Speechkit.Initializer p0;
        private global::RU.Yandex.Speechkit.Error p1;

        /// <summary>
        /// Values are stored as given without null checks, so either property may return null.
        /// </summary>
        public InitializerListenerErrorEventArgs (global::RU.Yandex.Speechkit.Initializer p0, global::RU.Yandex.Speechkit.Error p1)
        {
            this.p0 = p0;
            this.p1 = p1;
        }

        public global::RU.Yandex.Speechkit.Initializer P0 {
            get { return this.p0; }
        }

        public global::RU.Yandex.Speechkit.Error P1 {
            get { return this.p1; }
        }
    }

    public class InitializerBeginEventArgs : EventArgs
    {
        private global::RU.Yandex.Speechkit.Initializer p0;

        public InitializerBeginEventArgs (global::RU.Yandex.Speechkit.Initializer p0)
        {
            this.p0 = p0;
        }

        public global::RU.Yandex.Speechkit.Initializer P0 {
            get { return this.p0; }
        }
    }

    public class InitializerDoneEventArgs : EventArgs
    {
        private global::RU.Yandex.Speechkit.Initializer p0;

        public InitializerDoneEventArgs (global::RU.Yandex.Speechkit.Initializer p0)
        {
            this.p0 = p0;
        }

        public global::RU.Yandex.Speechkit.Initializer P0 {
            get { return this.p0; }
        }
    }
}
