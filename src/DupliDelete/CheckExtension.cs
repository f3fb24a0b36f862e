/*
 * Static state shared by all callers: one flag and an extension list.
 */
using System.Collections;

namespace DupliDelete
{
    public static class CheckExtension
    {
        static public bool persistent_check = false;
        /// <summary>
        /// ArrayList is untyped, and the capacity of 1 only sets its starting size.
        /// </summary>
        public static ArrayList extensions_to_check = new ArrayList(1);
    }
}
