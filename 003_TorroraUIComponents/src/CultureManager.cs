/*
 * Holds the user interface culture that the application chose, shared by everyone through one
 * instance. It starts as the thread's UI culture.
 */
using System.Globalization;

namespace Torrora.UI.Components
{
    public sealed class CultureManager
    {
        private static readonly CultureManager Instance = new CultureManager();

        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        private CultureManager()
        {
        }

        public static CultureManager GetInstance()
        {
            return Instance;
        }

        public CultureInfo Culture
        {
            get { return _culture; }
            set { _culture = value; }
        }
    }
}
