/*
 * Holds each URI as a const string, not a static field, so other code can use it inside its own
 * constant expressions, as the tests do when they build their namespace declarations. Lookups
 * compare these strings exactly, so a changed character means the part is no longer found.
 */
namespace WordprocessingML2HTML {

    /// <summary>
    /// The Office Open XML relationship types and namespaces that Form1 and Helper look up.
    /// </summary>
    public static class Constants {
        /// <summary>
        /// Each value is a relationship Type; in the tests Main hangs from the package itself,
        /// while every other type hangs from the main part.
        /// </summary>
        public static class Relationships {
            public const string Main = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
            public const string Styles = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
            public const string Numbering = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/numbering";
            public const string Theme = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme";
            public const string Settings = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings";
            public const string Footnotes = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/footnotes";
            public const string Endnotes = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/endnotes";
        }

        /// <summary>
        /// W is the WordprocessingML main namespace and A the DrawingML main namespace; the tests
        /// bind them to the prefixes w and a.
        /// </summary>
        public static class NameSpaces {
            public const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            public const string A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        }
    }
}
