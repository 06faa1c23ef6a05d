/*
 * Temporarily sets the current thread's formatting and UI culture to one given culture and
 * restores both previous values on Dispose, for use in a using block.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Garsania
{
    public class CultureSwitcher : IDisposable
    {
        private readonly CultureInfo _previousCulture;
        private readonly CultureInfo _previousUiCulture;

        /// <summary>
        /// An unknown culture name makes the CultureInfo constructor throw before the thread is
        /// changed.
        /// </summary>
        public CultureSwitcher(string culture) : this(new CultureInfo(culture)) {}

        public CultureSwitcher(CultureInfo culture)
        {
            _previousCulture = Thread.CurrentThread.CurrentCulture;
            _previousUiCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = culture;
        }
        
        /// <summary>
        /// Must run on the thread that created the switcher, since it writes to
        /// Thread.CurrentThread.
        /// </summary>
        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = _previousUiCulture;
            Thread.CurrentThread.CurrentCulture = _previousCulture;
        }
    }
}
