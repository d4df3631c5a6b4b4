/*
 * Exposes the executing assembly's title attribute as a static property.
 */
using System;
using System.Reflection;

namespace MCiTunesSynchronizer
{
    public static class AboutBox
    {
        public static string AssemblyTitle
        {
            get
            {
                // Without the attribute the cast gives null, and reading Title then throws.
                AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(
                    Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
                return title.Title;
            }
        }
    }
}
