/*
 * Reads the main document's relationships and its numbering, settings, theme, styles, footnote and
 * endnote parts from the package held in MyPackage, and answers the lookups the HTML conversion
 * needs. The constructor parses each part once into an XPathDocument, records the default style
 * ids, and builds a table of styles that carry numbering. GetNumberingDefinedInStyle advances
 * counters in that table on each call, so the numbers it returns depend on the order in which
 * styles are queried. ProcessImage writes embedded images under the output directory's media
 * folder and returns the path to use.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing;
using System.Text;

namespace WordprocessingML2HTML
{
    public class Helper
    {
        /// <summary>
        /// Relationships part of the main document; its XML, kept in xdocRel, resolves relationship
        /// ids for images and hyperlinks.
        /// </summary>
        private PackagePart relationsPart;
        private XPathDocument xdocRel;
        private XPathDocument xdocNum;
        private XPathDocument xdocSettings;
        private XPathDocument xdocTheme;
        private XPathDocument xdocStyles;
        private XPathDocument xdocFootnotes;
        private XPathDocument xdocEndnotes;
        /// <summary>
        /// One row per style whose paragraph properties name a numId, keyed by styleId so that
        /// lookups use Rows.Find. The counter column is -1 for a bullet list and otherwise holds
        /// the current number at that style's level; the table stays null without a styles or
        /// numbering part.
        /// </summary>
        private DataTable dtNumberedStyles;

        /// <summary>
        /// Each holds the styleId of the first style of its type marked w:default='1', and stays
        /// empty when the styles part or such a style is absent.
        /// </summary>
        public string DefaultStyleParagraph = string.Empty;
        public string DefaultStyleRun = string.Empty;
        public string DefaultStyleTable = string.Empty;
        public string DefaultStyleNumbering = string.Empty;
        /// <summary>
        /// When the main part has no relationships part, the constructor returns at once, leaving
        /// every document field and the table null and the default style ids empty.
        /// </summary>
        public Helper()
        {
            // Verify that the required part exists in the package.
            if (!MyPackage.package.PartExists(MyPackage.uriMainPart_Rels))
                return;                                
            // Open required parts.
            relationsPart = MyPackage.package.GetPart(MyPackage.uriMainPart_Rels);
            xdocRel = new XPathDocument(relationsPart.GetStream());
            // Each optional part loads in its own try block, so a part that GetPart cannot find
            // only leaves that one field null while the rest still load.
            PackagePart part;
            try
            {
                part = MyPackage.package.GetPart(MyPackage.uriNumbering);
                xdocNum = new XPathDocument(part.GetStream());
            }
            catch { } 
            try
            {
                part = MyPackage.package.GetPart(MyPackage.uriSettings);
                xdocSettings = new XPathDocument(part.GetStream());
            }
            catch { } 
            try
            {
                part = MyPackage.package.GetPart(MyPackage.uriTheme);
                xdocTheme = new XPathDocument(part.GetStream());
            }
            catch { } 
            try
            {
                part = MyPackage.package.GetPart(MyPackage.uriStyles);
                xdocStyles = new XPathDocument(part.GetStream());
            }
            catch { } 
            try
            {
                part = MyPackage.package.GetPart(MyPackage.uriFootnotes);
                xdocFootnotes = new XPathDocument(part.GetStream());
            }
            catch { } 
            try
            {
                part = MyPackage.package.GetPart(MyPackage.uriEndnotes);
                xdocEndnotes = new XPathDocument(part.GetStream());
            }
            catch { }
            // Get Default Styles
            XPathNavigator navStyles = xdocStyles != null ? xdocStyles.CreateNavigator() : null;
            if (navStyles != null)
            {
                // Create an XmlNamespaceManager to resolve the w prefix.
                XmlNamespaceManager manager = new XmlNamespaceManager(navStyles.NameTable);
                manager.AddNamespace("w", Constants.NameSpaces.W);
                // The trailing [1] picks the first match when several styles of one type are
                // marked default.
                XPathNavigator navDefaultParagraph = navStyles.SelectSingleNode("//w:style[@w:type = 'paragraph' and @w:default='1'][1]", manager);
                XPathNavigator navDefaultRun = navStyles.SelectSingleNode("//w:style[@w:type = 'character' and @w:default='1'][1]", manager);
                XPathNavigator navDefaultTable = navStyles.SelectSingleNode("//w:style[@w:type = 'table' and @w:default='1'][1]", manager);
                XPathNavigator navDefaultNumbering = navStyles.SelectSingleNode("//w:style[@w:type = 'numbering' and @w:default='1'][1]", manager);
                if (navDefaultParagraph != null) DefaultStyleParagraph = navDefaultParagraph.GetAttribute("styleId", Constants.NameSpaces.W);
                if (navDefaultRun != null) DefaultStyleRun = navDefaultRun.GetAttribute("styleId", Constants.NameSpaces.W);
                if (navDefaultTable != null) DefaultStyleTable = navDefaultTable.GetAttribute("styleId", Constants.NameSpaces.W);
                if (navDefaultNumbering != null) DefaultStyleNumbering = navDefaultNumbering.GetAttribute("styleId", Constants.NameSpaces.W);

                // Create a list of all styles containing numbering/bullets
                // the counter column holds the numbering counter (-1 for bullets)
                // depending on the level counter is increased or resetted to 0
                // we need this to support all kinds of numbering formats (i.e. 1.1.1)
                if (xdocNum != null)
                {
                    // The table is built only when a numbering part exists as well.
                    dtNumberedStyles = new DataTable();
                    dtNumberedStyles.Columns.Add(new DataColumn("numId"));
                    dtNumberedStyles.Columns.Add(new DataColumn("styleId"));
                    dtNumberedStyles.Columns.Add(new DataColumn("level", typeof(int)));
                    dtNumberedStyles.Columns.Add(new DataColumn("counter", typeof(int)));
                    // With styleId as primary key, a style id that occurs twice in the styles part
                    // makes Rows.Add throw a ConstraintException.
                    dtNumberedStyles.PrimaryKey = new DataColumn[] { dtNumberedStyles.Columns["styleId"] };

                    XPathNavigator navNum = xdocNum.CreateNavigator();
                    // Each style's numId is mapped through its w:num entry to the w:abstractNum
                    // that defines the list format.
                    XPathNodeIterator itStyles = navStyles.Select("//w:style[w:pPr/w:numPr/w:numId]", manager);
                    foreach (XPathNavigator s in itStyles)
                    {
                        string styleId = s.GetAttribute("styleId", Constants.NameSpaces.W);
                        string numId = s.SelectSingleNode("w:pPr/w:numPr/w:numId/@w:val", manager).ToString();
                        XPathNavigator navNumId = navNum.SelectSingleNode(string.Format("/w:numbering/w:num[@w:numId='{0}']", numId), manager);
                        // A numId with no matching w:num is skipped, so that style gets no row.
                        if (navNumId == null) continue;
                        string abstractNumId = navNumId.SelectSingleNode("w:abstractNumId/@w:val", manager).ToString();
                        // Bullet or numbered is judged from level 0 of the abstract list, not from
                        // the style's own level: a style at level 2 of a list whose level 0 is
                        // "bullet" still gets counter -1.
                        XPathNavigator navType = navNum.SelectSingleNode(string.Format("/w:numbering/w:abstractNum[@w:abstractNumId='{0}']/w:lvl[@w:ilvl='0']/w:numFmt/@w:val", abstractNumId), manager);
                        string numType = "";
                        if (navType != null) numType = navType.ToString();
                        XPathNavigator navLevel = s.SelectSingleNode("w:pPr/w:numPr/w:ilvl/@w:val", manager);
                        int iLevel;
                        // A style without w:ilvl is treated as level 0.
                        if (navLevel == null) iLevel = 0;
                        else iLevel = Convert.ToInt16(navLevel.ToString());
                        DataRow dr = dtNumberedStyles.NewRow();
                        dr["numId"] = numId;
                        dr["styleId"] = styleId;
                        dr["level"] = iLevel;
                        // Numbered rows start at 0 so that the first GetNumberingDefinedInStyle
                        // call for the style yields 1.
                        if (numType == "bullet")
                            dr["counter"] = -1; //bullet
                        else
                            dr["counter"] = 0; //numbers
                        dtNumberedStyles.Rows.Add(dr);
                    }
                }
            }
        }


        /// <summary>
        /// For an internal target the image part is copied to disk; an external target is returned
        /// unchanged and no file is written.
        /// </summary>
        public string ProcessImage(string strRelationId)
        {
            XPathNavigator navRel = xdocRel.CreateNavigator();
            XPathNavigator navImage = navRel.SelectSingleNode(string.Format("//*[@Id ='{0}']", strRelationId));
            string strTargetPath = navImage.GetAttribute("Target", "");
            string strTargetMode = navImage.GetAttribute("TargetMode", "");

            if (strTargetMode != "External")
            {
                // Targets are relative to the main part's folder, so the path is built from
                // strMainPartDirectory.
                PackagePart partImage = MyPackage.package.GetPart(new Uri(MyPackage.strMainPartDirectory + "/" + strTargetPath, UriKind.Relative));
                int iLastSlash = strTargetPath.LastIndexOf("/");
                // The name keeps its leading slash, e.g. "media/image1.png" gives "/image1.png",
                // so "media" + name forms "media/image1.png" under the output directory.
                string strImageMediaName = strTargetPath.Substring(iLastSlash, strTargetPath.Length - iLastSlash);
                Stream stream = partImage.GetStream(FileMode.Open, FileAccess.Read);
                // CreateDirectory does nothing when the folder already exists, so repeated images
                // reuse it.
                Directory.CreateDirectory(Path.Combine(MyPackage.strOutputDirectory, "media"));

                if (strTargetPath.EndsWith(".wmf"))
                {
                    //wmf images need to be converted
                    Image imgMetafile = Image.FromStream(stream);
                    // Drawing the metafile into a Bitmap rasterizes it so it can be saved as PNG;
                    // e.g. "media/image2.wmf" becomes "media/image2_converted.png".
                    Image img = new Bitmap(imgMetafile);
                    string strTargetPathNew = strTargetPath.Substring(0, strTargetPath.Length - 4) + "_converted.png";
                    int iLastSlashNew = strTargetPathNew.LastIndexOf("/");
                    string strImageMediaNameNew = strTargetPathNew.Substring(iLastSlashNew, strTargetPathNew.Length - iLastSlashNew);
                    img.Save(Path.Combine(MyPackage.strOutputDirectory, "media" + strImageMediaNameNew), ImageFormat.Png);
                    img.Dispose();
                    imgMetafile.Dispose();
                    // The returned path then names the PNG, so callers refer to the converted
                    // file.
                    strTargetPath = strTargetPathNew;
                }
                else
                {
                    //copy the image to the filesystem
                    FileStream fileOutput = new FileStream(Path.Combine(MyPackage.strOutputDirectory, "media" + strImageMediaName), FileMode.Create, FileAccess.Write);
                    // Copies in 256-byte chunks until Read returns 0 at the end of the stream.
                    int bufferSize = 256;
                    byte[] bytes = new byte[bufferSize];
                    int read = stream.Read(bytes, 0, bufferSize);
                    while (read > 0)
                    {
                        fileOutput.Write(bytes, 0, read);
                        read = stream.Read(bytes, 0, bufferSize);
                    }
                    fileOutput.Close();
                }
                stream.Close();
            }
            // The result is the relationship target relative to the main part, possibly renamed,
            // not the full output path.
            return strTargetPath;
        }

        /// <summary>
        /// Resolves the list id through w:num to its w:abstractNum and reads one property of the
        /// given level: "ind" gives the left indent, "numType" the raw w:numFmt, "start" the start
        /// value; an unknown list id or property name gives "unknown".
        /// </summary>
        public string GetListInfo(int iListId, int iLevel, string strProperty)
        {
            XPathNavigator navNum = xdocNum.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(navNum.NameTable);
            manager.AddNamespace("w", Constants.NameSpaces.W);
            XPathNavigator navNumId = navNum.SelectSingleNode(string.Format("/w:numbering/w:num[@w:numId='{0}']", iListId), manager);
            if (navNumId == null) return "unknown";
            string abstractNumId = navNumId.SelectSingleNode("w:abstractNumId/@w:val", manager).ToString();
            XPathNavigator navAbstractNum = navNum.SelectSingleNode(string.Format("/w:numbering/w:abstractNum[@w:abstractNumId='{0}']", abstractNumId), manager);

            switch (strProperty)
            {
                case "type":
                    string numFmt = navAbstractNum.SelectSingleNode(string.Format("w:lvl[@w:ilvl='{0}']/w:numFmt/@w:val", iLevel), manager).ToString();
                    // Any format other than "bullet", such as decimal or roman, counts as
                    // numbered.
                    if (numFmt != "bullet")
                        return "numbered";
                    else
                        return "bullet";
                case "ind":
                    return navAbstractNum.SelectSingleNode(string.Format("w:lvl[@w:ilvl='{0}']/w:pPr/w:ind/@w:left", iLevel), manager).ToString();
                case "numType":
                    return navAbstractNum.SelectSingleNode(string.Format("w:lvl[@w:ilvl='{0}']/w:numFmt/@w:val", iLevel), manager).ToString();
                case "start":
                    return navAbstractNum.SelectSingleNode(string.Format("w:lvl[@w:ilvl='{0}']/w:start/@w:val", iLevel), manager).ToString();
            }			
            return "unknown";			
        }

        public int GetDefaultTabStops()
        {
            // Without a settings part or its w:defaultTabStop, the default of 720 twips applies.
            if (xdocSettings == null)
                return 720;
            XPathNavigator navSettings = xdocSettings.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(navSettings.NameTable);
            manager.AddNamespace("w", Constants.NameSpaces.W);
            XPathNavigator navDefaultTabStop = navSettings.SelectSingleNode("/w:settings/w:defaultTabStop/@w:val", manager);
            // A present attribute is parsed as an integer in twips; Int32.Parse throws if it is
            // not one.
            return navDefaultTabStop != null ? Int32.Parse(navDefaultTabStop.ToString()) : 720;
        }

        /// <summary>
        /// "major" selects the theme's major font scheme; any other value selects the minor one,
        /// and the Latin typeface name is returned.
        /// </summary>
        public string GetThemeFont(string strType)
        {
            XPathNavigator navTheme = xdocTheme.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(navTheme.NameTable);
            manager.AddNamespace("a", Constants.NameSpaces.A);
            if (strType == "major")
                return navTheme.SelectSingleNode("/a:theme/a:themeElements/a:fontScheme/a:majorFont/a:latin/@typeface", manager).ToString();
            else
                return navTheme.SelectSingleNode("/a:theme/a:themeElements/a:fontScheme/a:minorFont/a:latin/@typeface", manager).ToString();
        }

        /// <summary>
        /// Returns the Target of the relationship with this Id, e.g. the address of an external
        /// hyperlink, or "targetnotfound" when no relationship matches.
        /// </summary>
        public string GetHyperlinkTarget(string strRelationId)
        {
            XPathNavigator navRel = xdocRel.CreateNavigator();
            XPathNavigator navRelationId = navRel.SelectSingleNode(string.Format("//*[@Id ='{0}']", strRelationId));
            if (navRelationId == null)
                return "targetnotfound";
            else
                return navRelationId.GetAttribute("Target", "");
        }

        /// <summary>
        /// True only when the style has a row with counter -1, that is, its list's level 0 format
        /// is bullet.
        /// </summary>
        public bool GetBullettingDefinedInStyle(string strStyle)
        {
            if (dtNumberedStyles == null) return false;
            DataRow dr = dtNumberedStyles.Rows.Find(strStyle);
            if (dr != null && (int)dr["counter"] == -1)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Builds a dotted number from all rows sharing the style's numId. With Heading1 at level 0
        /// and Heading2 at level 1 in one list, calls H1, H2, H2, H1 give "1.", "1.1.", "1.2.",
        /// "2.", because each call raises this style's counter and resets deeper levels.
        /// </summary>
        public string GetNumberingDefinedInStyle(string strStyle)
        {
            string strOutput = string.Empty;
            if (dtNumberedStyles == null) return strOutput;
            DataRow dr = dtNumberedStyles.Rows.Find(strStyle);
            if (dr == null) return strOutput;
            string numId = (string)dr["numId"];
            int iLevel = (int)dr["level"];
            // Bullet rows keep -1 so they are never mistaken for a numbered level.
            if ((int)dr["counter"] != -1) //do not increase for bullets
            {
                dr["counter"] = (int)dr["counter"] + 1;
            }
            // Sorting the view by level makes the prefix read from the outer level to the inner
            // one.
            dtNumberedStyles.DefaultView.Sort = "level";
            foreach (DataRowView rowView in dtNumberedStyles.DefaultView)
            {
                if ((string)rowView["numId"] == numId)
                {
                    // A bullet row in the list sets the whole output to "bullet", replacing
                    // anything built so far.
                    if ((int)rowView["counter"] == -1) //bullet
                    {
                        strOutput = "bullet";
                        continue;
                    }
                    // Deeper levels reset to 0, so after a new outer number they restart at 1.
                    if ((int)rowView["level"] > iLevel)
                        rowView["counter"] = 0;
                    else if ((int)rowView["counter"] == 0)
                        continue;
                    else
                        strOutput += rowView["counter"] + ".";

                }
            }
            return strOutput;
        }

        /// <summary>
        /// Joins the text of every w:t under the footnote with this w:id in document order, with no
        /// separator between runs.
        /// </summary>
        public string GetFootnoteText(string strId)
        {
            XPathNavigator navFootnotes = xdocFootnotes.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(navFootnotes.NameTable);
            manager.AddNamespace("w", Constants.NameSpaces.W);
            XPathNavigator navFootnote = navFootnotes.SelectSingleNode(string.Format("/w:footnotes/w:footnote[@w:id ='{0}']", strId), manager);
            XPathNodeIterator navText = navFootnote.Select(".//w:t", manager);
            //concatenate footnote text (all runs)
            StringBuilder sbOutput = new StringBuilder();
            foreach (XPathNavigator navT in navText)
            {
                sbOutput.Append(navT.ToString());
            }
            return sbOutput.ToString();
        }

        /// <summary>
        /// Same as GetFootnoteText, but reads the endnotes part.
        /// </summary>
        public string GetEndnoteText(string strId)
        {
            XPathNavigator navEndnotes = xdocEndnotes.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(navEndnotes.NameTable);
            manager.AddNamespace("w", Constants.NameSpaces.W);
            XPathNavigator navEndnote = navEndnotes.SelectSingleNode(string.Format("/w:endnotes/w:endnote[@w:id ='{0}']", strId), manager);
            XPathNodeIterator navText = navEndnote.Select(".//w:t", manager);
            //concatenate endnote text (all runs)
            StringBuilder sbOutput = new StringBuilder();
            foreach (XPathNavigator navT in navText)
            {
                sbOutput.Append(navT.ToString());
            }
            return sbOutput.ToString();
        }
    }
}
