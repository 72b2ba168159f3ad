/*
 * Keeps a single shared error message in a static, writable field.
 */
using System;
using System.Web;

namespace ObraTra.BelsaNixAccessManager
{
    public static class ImportError
    {
        /// <summary>
        /// Starts empty; any caller can overwrite it.
        /// </summary>
        public static String errormsg = "";
    }
}
