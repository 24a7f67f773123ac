using System;
using System.ComponentModel;

namespace Obrimex
{
    class LanguageHelper
    {
        /// <summary>
        /// Reads the string for key from the resources of the given type, such as Form1.resx.
        /// </summary>
        public static string getStr(string key, Type type)
        {
            ComponentResourceManager resources = new ComponentResourceManager(type);
            return resources.GetString(key);
        }
    }
}
