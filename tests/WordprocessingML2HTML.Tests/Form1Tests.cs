/*
 * Tests of the convertor's jobs through Form1's own methods, called as its handlers call them, on a
 * small .docx built here with System.IO.Packaging. MyPackage is static, so all tests stay in this
 * one class, which xunit runs one test at a time. No test may reach a MessageBox or a dialog.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace WordprocessingML2HTML.Tests {

    /// <summary>
    /// xunit makes a new instance per test, so each test gets its own random temp folder and its
    /// own Form1, and Dispose removes both; the static MyPackage state is not reset here, and each
    /// test sets what it needs through Load and Convert.
    /// </summary>
    public class Form1Tests : IDisposable {
        /// <summary>
        /// Declared on the root of every XML part, so the w, r and a prefixes in the body strings
        /// resolve; r carries the r:id and r:embed attributes.
        /// </summary>
        const string strNameSpaces = "xmlns:w=\"" + Constants.NameSpaces.W + "\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:a=\"" + Constants.NameSpaces.A + "\"";
        /// <summary>
        /// Prefix for the image and hyperlink relationship types, which Constants does not hold;
        /// MakeDocx appends the type name to it.
        /// </summary>
        const string strRelationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
        /// <summary>
        /// A fresh random name per instance, so the docx and its out folder never meet those of
        /// another test.
        /// </summary>
        readonly string strTempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Form1 form = new Form1();

        public Form1Tests() {
            Directory.CreateDirectory(strTempDir);
        }

        /// <summary>
        /// Deleting recursively removes test.docx and the whole out folder with it.
        /// </summary>
        public void Dispose() {
            form.Dispose();
            Directory.Delete(strTempDir, true);
        }

        [Fact]
        public void TheMainWindowOpensWithStepsTwoAndThreeDisabled() {
            Assert.Equal("WordprocessingML to HTML convertor", form.Text);
            Assert.False(Field<GroupBox>("gbStep2").Enabled);
            Assert.False(Field<GroupBox>("gbStep3").Enabled);
        }

        [Fact]
        public void ChoosingAFileFindsItsPartsAndListsItsParagraphStyles() {
            // The asserted part URIs are absolute part names, resolved from the relative targets
            // that AddPart puts under /word/.
            Assert.True(Load());
            Assert.Equal("/word/document.xml", MyPackage.uriMainPart.ToString());
            Assert.Equal("/word/styles.xml", MyPackage.uriStyles.ToString());
            Assert.Equal("/word/numbering.xml", MyPackage.uriNumbering.ToString());
            Assert.Equal("/word/theme/theme1.xml", MyPackage.uriTheme.ToString());
            Assert.Equal("/word/settings.xml", MyPackage.uriSettings.ToString());
            Assert.Equal("/word/footnotes.xml", MyPackage.uriFootnotes.ToString());
            Assert.Equal("/word/endnotes.xml", MyPackage.uriEndnotes.ToString());
            DataTable dtStyles = (DataTable)Field<ComboBox>("ddlStyles").DataSource;
            // Row 0 is the placeholder, then the paragraph styles by display name in their
            // styles.xml order; DefaultParagraphFont is a character style and does not appear.
            Assert.Equal(new[] { "-- choose style --", "Normal", "Title", "heading 1", "List Number" },
                dtStyles.Rows.Cast<DataRow>().Select(row => (string)row["styleName"]));
            // Chosen again without its numbering part, the file keeps no URI for that part.
            using (Package package = Package.Open(MyPackage.packagePath, FileMode.Open)) {
                // Only the relationship is removed, so numbering.xml stays in the package but can
                // no longer be reached from the main part.
                PackagePart main = package.GetPart(MyPackage.uriMainPart);
                main.DeleteRelationship(main.GetRelationshipsByType(Constants.Relationships.Numbering).First().Id);
            }
            // Called directly, since Load would rebuild the file with its numbering part.
            Assert.True((bool)Call("InitializeMyPackage"));
            Assert.Null(MyPackage.uriNumbering);
        }

        [Fact]
        public void AddPutsAStyleOnceAndNeverThePlaceholderAndClearEmptiesTheSelection() {
            Load();
            ComboBox ddlStyles = Field<ComboBox>("ddlStyles");
            TextBox tbSelectedStyles = Field<TextBox>("tbSelectedStyles");
            // Index 0 is the placeholder row, which Add must leave out.
            ddlStyles.SelectedIndex = 0;
            Click("btnAddStyle_Click");
            Assert.Empty(MyPackage.scDividingStyles);
            // SelectedValue takes the style id, while the text box shows the style's name.
            ddlStyles.SelectedValue = "Heading1";
            Click("btnAddStyle_Click");
            // A second click with the same id checks that duplicates are skipped.
            Click("btnAddStyle_Click");
            Assert.Equal(new[] { "Heading1" }, MyPackage.scDividingStyles.Cast<string>());
            Assert.Equal("heading 1" + Environment.NewLine, tbSelectedStyles.Text);
            Click("btnClear_Click");
            Assert.Empty(MyPackage.scDividingStyles);
            Assert.Equal("", tbSelectedStyles.Text);
        }

        [Fact]
        public void ConvertWritesTheWholeBodyWithWhatTheHelperFinds() {
            // No division by sections, and a style id that no paragraph in MakeDocx has, so the
            // whole body goes into index.html.
            string strDir = Convert(false, "dividingStyle");
            string strHtml = File.ReadAllText(Path.Combine(strDir, "index.html"));
            Assert.Contains("<link rel=\"stylesheet\" type=\"text/css\" href=\"styles.css\" />", strHtml);
            // The class is the paragraph's style id, not its name.
            Assert.Contains("<p class=\"Heading1\"> Chapter one</p>", strHtml);
            Assert.Contains("Plain <span style=\"font-weight:bold;\">bold</span>", strHtml);
            Assert.Contains("<a href=\"https://example.com/\">link</a>", strHtml);
            // 36pt is settings.xml's defaultTabStop: 720 twentieths of a point divided by 20.
            Assert.Contains("<span class=\"tab\" style=\"display:inline-block;width:36pt\">", strHtml);
            // padding-left is the list level's w:ind left of 720 divided by 20, which is 36pt.
            Assert.Contains("<ol start=\"2\" type=\"1\" style=\"margin-top:0;margin-bottom:0;padding-left:36pt\">", strHtml);
            Assert.Contains("<p class=\"ListNumber\">1.  Step</p>", strHtml);
            Assert.Contains("<p class=\"ListNumber\">2.  Step</p>", strHtml);
            // A table cell paragraph without pStyle gets an empty class.
            Assert.Contains("<p class=\"\"> Cell</p>", strHtml);
            Assert.Contains("</sup> Footnote text.</p>", strHtml);
            Assert.Contains("</sup> Endnote text.</p>", strHtml);
            Assert.Contains("<img src=\"media/image1.png\"", strHtml);
            // The metafile is referred to under its converted PNG name, while image1.png keeps its
            // own name.
            Assert.Contains("<img src=\"media/image2_converted.png\"", strHtml);
            Assert.Contains("Last words", strHtml);
            Assert.True(File.Exists(Path.Combine(strDir, "media", "image1.png")));
            // A PNG signature begins with the byte 0x89, so this checks that the converted file
            // holds PNG data and not the copied metafile.
            Assert.Equal(0x89, File.ReadAllBytes(Path.Combine(strDir, "media", "image2_converted.png"))[0]);
            Assert.False(File.Exists(Path.Combine(strDir, "part1.html")));
        }

        [Fact]
        public void DividingBySectionsWritesAPagePerSectionAndLinksEach() {
            // Two w:sectPr, one in the pPr of "End of section one" and one at the end of the body,
            // make two sections and so two pages.
            string strDir = Convert(true, "dividingStyle");
            string strIndex = File.ReadAllText(Path.Combine(strDir, "index.html"));
            Assert.Contains("<a href=\"part1.html\">Section 1</a>", strIndex);
            Assert.Contains("<a href=\"part2.html\">Section 2</a>", strIndex);
            Assert.DoesNotContain("Chapter", strIndex);
            string strPart1 = File.ReadAllText(Path.Combine(strDir, "part1.html"));
            Assert.Contains("Report", strPart1);
            Assert.Contains("End of section one", strPart1);
            Assert.DoesNotContain("Chapter two", strPart1);
            string strPart2 = File.ReadAllText(Path.Combine(strDir, "part2.html"));
            // Each part page is a whole HTML document of its own, not a fragment.
            Assert.StartsWith("<!DOCTYPE html>", strPart2);
            Assert.Contains("Chapter two", strPart2);
            Assert.Contains("Last words", strPart2);
            Assert.False(File.Exists(Path.Combine(strDir, "part3.html")));
        }

        [Fact]
        public void DividingByStylesStartsAPageAtEachParagraphOfTheJoinedStyles() {
            // "Title" and "Heading1" joined as btnConvert_Click joins the chosen ids; the
            // "Normal" paragraphs, contained in neither, divide nothing.
            string strDir = Convert(false, "Heading1Title");
            // Report (Title) starts part1, Chapter one (Heading1) starts part2 and Chapter two
            // starts part3; each index link is named after the text of the paragraph that starts
            // the page.
            Assert.Contains("<a href=\"part3.html\">Chapter two</a>", File.ReadAllText(Path.Combine(strDir, "index.html")));
            Assert.DoesNotContain("Chapter one", File.ReadAllText(Path.Combine(strDir, "part1.html")));
            string strPart2 = File.ReadAllText(Path.Combine(strDir, "part2.html"));
            // A page's title element holds the text of the paragraph that starts it.
            Assert.Contains("<title>Chapter one</title>", strPart2);
            Assert.Contains("End of section one", strPart2);
            Assert.DoesNotContain("Chapter two", strPart2);
            Assert.Contains("Last words", File.ReadAllText(Path.Combine(strDir, "part3.html")));
            Assert.False(File.Exists(Path.Combine(strDir, "part4.html")));
        }

        [Fact]
        public void ConvertWritesEachStyleAsACssRuleAfterTheStyleItIsBasedOn() {
            string strCss = File.ReadAllText(Path.Combine(Convert(false, "dividingStyle"), "styles.css"));
            Assert.Equal("body, p { font-family:'Verdana'; font-size:11pt; }\n" +
                "p { color:#333333; }\n" +
                "span { }\n" +
                ".Normal { color:#333333; }\n" +
                ".DefaultParagraphFont { }\n" +
                ".Title { color:#333333; text-align:center; margin-top:12pt; line-height:1.5; font-family:'Georgia'; }\n" +
                ".Heading1 { color:#333333; font-weight:bold; font-size:16pt; }\n" +
                ".ListNumber { color:#333333; margin-left:36pt; text-indent:-18pt; }\n", strCss);
        }

        [Fact]
        public void AboutShowsTheProgramsNameAndVersion() {
            using (AboutBox1 about = new AboutBox1()) {
                // Joins the texts of all controls, so the test does not depend on the control
                // names.
                string strText = string.Join(" ", about.Controls.Cast<Control>().Select(control => control.Text));
                Assert.Contains("WordprocessingML to HTML convertor", strText);
                Assert.Contains(typeof(Form1).Assembly.GetName().Version.ToString(), strText);
                Assert.Equal(DialogResult.OK, ((Button)about.AcceptButton).DialogResult);
            }
        }

        T Field<T>(string strName) {
            // A wrong field name gives a null FieldInfo, and the GetValue call then throws
            // NullReferenceException.
            return (T)typeof(Form1).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        object Call(string strName, params object[] args) {
            // Reflection wraps any exception the method throws in a TargetInvocationException.
            return typeof(Form1).GetMethod(strName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        void Click(string strHandler) {
            // Handlers take (sender, EventArgs); the test instance stands in as sender.
            Call(strHandler, this, EventArgs.Empty);
        }

        /// <summary>
        /// Loads the test package as btnChooseFile_Click does once a file is chosen.
        /// </summary>
        bool Load() {
            MyPackage.packagePath = MakeDocx();
            // The bool that InitializeMyPackage returns tells whether the chosen file was taken
            // up.
            return (bool)Call("InitializeMyPackage");
        }

        /// <summary>
        /// Converts the test package into a new folder as btnConvert_Click does once the folder is
        /// chosen, and returns that folder.
        /// </summary>
        string Convert(bool bDivideBySections, string strDividingStyle) {
            Load();
            MyPackage.bDivideBySections = bDivideBySections;
            MyPackage.dividingStyle = strDividingStyle;
            MyPackage.strOutputDirectory = Path.Combine(strTempDir, "out");
            // The XSLT files must lie in a Stylesheets folder inside the test run's base
            // directory.
            MyPackage.strStylesheetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Stylesheets");
            Call("ConvertProcess");
            return MyPackage.strOutputDirectory;
        }

        /// <summary>
        /// The extra properties, such as numPr or sectPr, go into pPr after pStyle; the text is not
        /// escaped, so callers pass plain text only.
        /// </summary>
        static string Paragraph(string strStyle, string strText, string strProperties = "") {
            return "<w:p><w:pPr><w:pStyle w:val=\"" + strStyle + "\"/>" + strProperties + "</w:pPr><w:r><w:t>" + strText + "</w:t></w:r></w:p>";
        }

        static string Style(string strType, string strId, string strName, string strProperties) {
            // Ids starting with "Default", and Normal, get w:default="1", which makes them the
            // default styles of their type.
            return "<w:style w:type=\"" + strType + "\" w:styleId=\"" + strId + "\"" + (strId.StartsWith("Default") || strId == "Normal" ? " w:default=\"1\"" : "") + "><w:name w:val=\"" + strName + "\"/>" + strProperties + "</w:style>";
        }

        string MakeDocx() {
            // List level 0 of numId 1, the numbering that numbering.xml defines as decimal and
            // starting at 1.
            string strList = "<w:numPr><w:ilvl w:val=\"0\"/><w:numId w:val=\"1\"/></w:numPr>";
            // Order of the body: Title, Heading1, a mixed paragraph, two images, two numbered
            // Normal items, two ListNumber steps, a table, the end of the first section, the
            // second Heading1 and the last paragraph.
            string strBody = Paragraph("Title", "Report") + Paragraph("Heading1", "Chapter one") +
                "<w:p><w:r><w:t xml:space=\"preserve\">Plain </w:t></w:r><w:r><w:rPr><w:b/></w:rPr><w:t>bold</w:t></w:r>" +
                "<w:hyperlink r:id=\"rIdLink\"><w:r><w:t>link</w:t></w:r></w:hyperlink><w:r><w:footnoteReference w:id=\"1\"/></w:r>" +
                "<w:r><w:endnoteReference w:id=\"1\"/></w:r><w:r><w:tab/><w:t>tabbed</w:t></w:r></w:p>" +
                "<w:p><w:r><w:drawing><a:blip r:embed=\"rIdPng\"/></w:drawing><w:drawing><a:blip r:embed=\"rIdWmf\"/></w:drawing></w:r></w:p>" +
                Paragraph("Normal", "Item", strList) + Paragraph("Normal", "Item", strList) +
                Paragraph("ListNumber", "Step") + Paragraph("ListNumber", "Step") +
                "<w:tbl><w:tr><w:tc><w:p><w:r><w:t>Cell</w:t></w:r></w:p></w:tc></w:tr></w:tbl>" +
                Paragraph("Normal", "End of section one", "<w:sectPr/>") + Paragraph("Heading1", "Chapter two") +
                Paragraph("Normal", "Last words") + "<w:sectPr/>";
            string strStyles = "<w:docDefaults><w:rPrDefault><w:rPr><w:rFonts w:asciiTheme=\"minorHAnsi\"/><w:sz w:val=\"22\"/></w:rPr></w:rPrDefault></w:docDefaults>" +
                Style("paragraph", "Normal", "Normal", "<w:rPr><w:color w:val=\"333333\"/></w:rPr>") +
                Style("character", "DefaultParagraphFont", "Default Paragraph Font", "") +
                Style("paragraph", "Title", "Title", "<w:basedOn w:val=\"Normal\"/><w:pPr><w:jc w:val=\"center\"/><w:spacing w:before=\"240\" w:line=\"360\"/></w:pPr><w:rPr><w:rFonts w:ascii=\"Arial\" w:asciiTheme=\"majorHAnsi\"/></w:rPr>") +
                Style("paragraph", "Heading1", "heading 1", "<w:basedOn w:val=\"Normal\"/><w:rPr><w:b/><w:sz w:val=\"32\"/></w:rPr>") +
                Style("paragraph", "ListNumber", "List Number", "<w:basedOn w:val=\"Normal\"/><w:pPr><w:numPr><w:numId w:val=\"1\"/></w:numPr><w:ind w:left=\"720\" w:hanging=\"360\"/></w:pPr>");
            // The smallest placeable metafile: its headers and the closing record.
            byte[] wmf = new byte[46];
            ushort[] words = { 0xCDD7, 0x9AC6, 0, 0, 0, 200, 100, 1440, 0, 0, 0x521D, 1, 9, 0x300, 12, 0, 0, 3, 0, 0, 3, 0, 0 };
            // 23 two-byte words fill the 46-byte array exactly; BlockCopy copies raw memory, so
            // the words land in the machine's byte order.
            Buffer.BlockCopy(words, 0, wmf, 0, wmf.Length);

            string strPath = Path.Combine(strTempDir, "test.docx");
            using (Package package = Package.Open(strPath, FileMode.Create)) {
                // The main part is added first, without a parent, so it gets the package-level
                // relationship; every later part hangs from it.
                PackagePart main = AddPart(package, null, "document.xml", Constants.Relationships.Main, "w:document", "<w:body>" + strBody + "</w:body>");
                AddPart(package, main, "styles.xml", Constants.Relationships.Styles, "w:styles", strStyles);
                AddPart(package, main, "numbering.xml", Constants.Relationships.Numbering, "w:numbering",
                    "<w:abstractNum w:abstractNumId=\"0\"><w:lvl w:ilvl=\"0\"><w:start w:val=\"1\"/><w:numFmt w:val=\"decimal\"/><w:pPr><w:ind w:left=\"720\"/></w:pPr></w:lvl></w:abstractNum>" +
                    "<w:num w:numId=\"1\"><w:abstractNumId w:val=\"0\"/></w:num>");
                AddPart(package, main, "theme/theme1.xml", Constants.Relationships.Theme, "a:theme",
                    "<a:themeElements><a:fontScheme><a:majorFont><a:latin typeface=\"Georgia\"/></a:majorFont><a:minorFont><a:latin typeface=\"Verdana\"/></a:minorFont></a:fontScheme></a:themeElements>");
                AddPart(package, main, "settings.xml", Constants.Relationships.Settings, "w:settings", "<w:defaultTabStop w:val=\"720\"/>");
                AddPart(package, main, "footnotes.xml", Constants.Relationships.Footnotes, "w:footnotes", "<w:footnote w:id=\"1\"><w:p><w:r><w:t>Footnote text.</w:t></w:r></w:p></w:footnote>");
                AddPart(package, main, "endnotes.xml", Constants.Relationships.Endnotes, "w:endnotes", "<w:endnote w:id=\"1\"><w:p><w:r><w:t>Endnote text.</w:t></w:r></w:p></w:endnote>");
                // The explicit id rIdPng is the one the body's r:embed refers to.
                AddPart(package, main, "media/image1.png", strRelationships + "image", "rIdPng", System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYPj/HwADAgH/eL9mWQAAAABJRU5ErkJggg=="));
                AddPart(package, main, "media/image2.wmf", strRelationships + "image", "rIdWmf", wmf);
                // An external target creates no part; rIdLink matches the r:id on the body's
                // w:hyperlink.
                main.CreateRelationship(new Uri("https://example.com/"), TargetMode.External, strRelationships + "hyperlink", "rIdLink");
            }
            return strPath;
        }

        static PackagePart AddPart(Package package, PackagePart main, string strName, string strType, string strRoot, string strXml) {
            // Puts the content in a root element that declares all three namespaces, and encodes
            // the result as UTF-8 bytes.
            string strPart = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><" + strRoot + " " + strNameSpaces + ">" + strXml + "</" + strRoot + ">";
            // The id is null, so the package makes up the relationship id for each XML part.
            PackagePart part = AddPart(package, main, strName, strType, null, Encoding.UTF8.GetBytes(strPart));
            // The byte overload relates a part only to a parent part, so the main part's
            // relationship to the package is made here.
            if (main == null) {
                package.CreateRelationship(part.Uri, TargetMode.Internal, strType);
            }
            return part;
        }

        static PackagePart AddPart(Package package, PackagePart main, string strName, string strType, string strId, byte[] data) {
            // Every part lies under /word/ and gets the same generic content type here.
            PackagePart part = package.CreatePart(new Uri("/word/" + strName, UriKind.Relative), "application/octet-stream");
            using (Stream stream = part.GetStream()) {
                stream.Write(data, 0, data.Length);
            }
            if (main != null) {
                // The target is relative to the main part's folder /word/, so theme/theme1.xml
                // resolves to /word/theme/theme1.xml, the URI the tests assert.
                main.CreateRelationship(new Uri(strName, UriKind.Relative), TargetMode.Internal, strType, strId);
            }
            return part;
        }
    }
}
