using System;

namespace Obnolia.Wpf.Mvvm
{
    public static class Checks
    {

        /// <summary>
        /// Boiler code to clean validation log
        /// </summary>
        /// <param name="value"></param>
        /// <param name="message"></param>
        public static void IsNotNull(object value, string message)
        {
            // The message goes in as the parameter name of the exception.
            if (value == null)
                throw new ArgumentNullException(message);
        }
    }
}
