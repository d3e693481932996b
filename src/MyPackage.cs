/*
 * Keeps every value in static fields, so only one package and one set of conversion choices exist
 * per process, and each value lasts until something overwrites it. Because of this shared state
 * the tests stay in a single class that runs one test at a time.
 */
using System;
using System.Collections.Specialized;
using System.IO.Packaging;

namespace WordprocessingML2HTML {

    /// <summary>
    /// The state of the chosen package that Form1 gathers and Helper and the stylesheet runs read.
    /// </summary>
    public static class MyPackage {
        public static Package package;
        public static string packagePath;
        public static Uri uriMainPart;
        public static Uri uriMainPart_Rels;
        public static string strMainPartDirectory;
        public static Uri uriStyles;
        public static Uri uriNumbering;
        public static Uri uriTheme;
        public static Uri uriSettings;
        public static Uri uriFootnotes;
        public static Uri uriEndnotes;
        /// <summary>
        /// Created once with the type and never replaced here, so its entries stay until something
        /// empties this same collection.
        /// </summary>
        public static StringCollection scDividingStyles = new StringCollection();
        public static string dividingStyle;
        public static bool bDivideBySections;
        public static string strOutputDirectory;
        public static string strStylesheetsPath;
    }
}
