/*
 * Holds one shared language binder for the common text resources, created once by the static
 * constructor.
 */
using Cirrious.MvvmCross.Localization;

namespace Privenex.Mvx.Common
{
    public static class TextSource
    {
        static TextSource()
        {
            Common = new MvxLanguageBinder(Constants.GeneralNamespace, Constants.Common);
        }

        public static MvxLanguageBinder Common { get; private set; }
    }
}
