/*
 * Converts a .docx package into index.html and styles.css in a chosen folder through a three-step
 * Windows Forms dialog. Choosing a file opens the package read-only. It follows the package
 * relationships to the main document part, collects the URIs of the styles, numbering, theme,
 * settings, footnotes and endnotes parts, and fills the style list from the styles part. All of
 * this lives in static fields of MyPackage, which the convert handler and the static Transform and
 * MakeCssFile methods read later, so a file must be chosen before converting. The package is
 * closed after each step and reopened from MyPackage.packagePath whenever it is needed again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.Text;
using System.Xml;
using System.IO.Packaging;
using WordprocessingML2HTML.Properties;
using MultiOutput;

namespace WordprocessingML2HTML {

    /// <summary>
    /// Form1 holds no conversion state of its own. Every value it gathers goes into MyPackage, and
    /// the group boxes gbStep2 and gbStep3 stay disabled until a package has loaded successfully.
    /// </summary>
    public class Form1 : Form {
        public Form1() {
            InitializeComponent();
        }

        private void btnChooseFile_Click(object sender, EventArgs e) {
            DialogResult dr = openFileDialog1.ShowDialog();
            if (dr == DialogResult.OK) {
                // The path is stored before InitializeMyPackage runs because that method opens the
                // package from this field. A file that is not a valid package throws there, and
                // the catch below shows the message box.
                MyPackage.packagePath = openFileDialog1.FileName;
                tbProcess.Text = "Selected file: " + openFileDialog1.FileName + Environment.NewLine + Environment.NewLine;
                try {
                    if (InitializeMyPackage()) {
                        lblSelectedFile.Text = Path.GetFileName(openFileDialog1.FileName);
                        gbStep2.Enabled = true;
                        gbStep3.Enabled = true;
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns true once the main part URI and the related part URIs are stored in MyPackage
        /// and the style list is bound. It returns false, after a message box, when no main
        /// relationship exists or its target part is missing.
        /// </summary>
        private bool InitializeMyPackage() {
            string strRelativeUri = "";
            // The URIs of a file chosen before are cleared, so a part this file lacks stays null.
            MyPackage.uriMainPart = MyPackage.uriStyles = MyPackage.uriNumbering = MyPackage.uriTheme = MyPackage.uriSettings = MyPackage.uriFootnotes = MyPackage.uriEndnotes = null;
            // MyPackage.package is assigned here because DataBindStyles reads the package through
            // that field rather than through the local variable.
            using (Package package = MyPackage.package = Package.Open(MyPackage.packagePath, FileMode.Open, FileAccess.Read)) {
                PackageRelationshipCollection prc = MyPackage.package.GetRelationships();
                
                // Only the first package-level relationship whose type equals
                // Constants.Relationships.Main is taken. Its target, for example
                // "word/document.xml", becomes "/word/document.xml", because part URIs in
                // System.IO.Packaging must begin with a slash.
                foreach (PackageRelationship pr in prc) {
                    if (pr.RelationshipType == Constants.Relationships.Main) {
                        strRelativeUri = pr.TargetUri.ToString();
                        MyPackage.uriMainPart = new Uri(AddSlash(pr.TargetUri.ToString()), UriKind.Relative);
                        break;
                    }
                }

                // For "word/document.xml", iSlash is 4, so strMainPartDirectory becomes "/word".
                // The related targets below are resolved against this directory.
                int iSlash = strRelativeUri.LastIndexOf("/");
                if (iSlash >= 0) {
                    MyPackage.strMainPartDirectory = AddSlash(strRelativeUri.Substring(0, iSlash));
                }

                if (MyPackage.uriMainPart == null) {
                    package.Close();
                    MessageBox.Show("Main part is not defined in relationships!");
                    return false;
                }

                if (!package.PartExists(MyPackage.uriMainPart)) {
                    package.Close();
                    MessageBox.Show("Main part doesn't exist in the package!");
                    return false;
                }
                iSlash = strRelativeUri.LastIndexOf('/');

                // Inserting "/_rels" at the last slash and appending ".rels" turns
                // "word/document.xml" into "word/_rels/document.xml.rels". That is the
                // relationships part of the main document.
                string strMainPart_Rels = strRelativeUri.Insert(iSlash, "/_rels") + ".rels";
                MyPackage.uriMainPart_Rels = new Uri(AddSlash(strMainPart_Rels), UriKind.Relative);

                if (MyPackage.package.PartExists(MyPackage.uriMainPart_Rels)) {
                    PackagePart pr_rels = package.GetPart(MyPackage.uriMainPart_Rels);
                    XPathDocument xRels = new XPathDocument(pr_rels.GetStream());
                    XPathNavigator xpnRelsNav = xRels.CreateNavigator();

                    // Each related part is found by its relationship Type attribute, and only the
                    // first match is used. The Target is relative to the main part's directory, so
                    // "styles.xml" becomes "/word" + "/styles.xml" = "/word/styles.xml". A type
                    // with no match leaves its URI null.
                    XPathNavigator xpn = xpnRelsNav.SelectSingleNode(String.Format("//*[@Type ='{0}']/@Target", Constants.Relationships.Styles));
                    if (xpn != null) {
                        MyPackage.uriStyles = new Uri(MyPackage.strMainPartDirectory + AddSlash(xpn.ToString()), UriKind.Relative);
                    }
                    xpn = xpnRelsNav.SelectSingleNode(String.Format("//*[@Type ='{0}']/@Target", Constants.Relationships.Numbering));
                    if (xpn != null) {
                        MyPackage.uriNumbering = new Uri(MyPackage.strMainPartDirectory + AddSlash(xpn.ToString()), UriKind.Relative);
                    }
                    xpn = xpnRelsNav.SelectSingleNode(String.Format("//*[@Type ='{0}']/@Target", Constants.Relationships.Theme));
                    if (xpn != null) {
                        MyPackage.uriTheme = new Uri(MyPackage.strMainPartDirectory + AddSlash(xpn.ToString()), UriKind.Relative);
                    }
                    xpn = xpnRelsNav.SelectSingleNode(String.Format("//*[@Type ='{0}']/@Target", Constants.Relationships.Settings));
                    if (xpn != null) {
                        MyPackage.uriSettings = new Uri(MyPackage.strMainPartDirectory + AddSlash(xpn.ToString()), UriKind.Relative);
                    }
                    xpn = xpnRelsNav.SelectSingleNode(String.Format("//*[@Type ='{0}']/@Target", Constants.Relationships.Footnotes));
                    if (xpn != null) {
                        MyPackage.uriFootnotes = new Uri(MyPackage.strMainPartDirectory + AddSlash(xpn.ToString()), UriKind.Relative);
                    }
                    xpn = xpnRelsNav.SelectSingleNode(String.Format("//*[@Type ='{0}']/@Target", Constants.Relationships.Endnotes));
                    if (xpn != null) {
                        MyPackage.uriEndnotes = new Uri(MyPackage.strMainPartDirectory + AddSlash(xpn.ToString()), UriKind.Relative);
                    }
                }

                // DataBindStyles must run while the package is still open, since it reads the
                // styles part through MyPackage.package.
                DataBindStyles();

                MyPackage.package.Close();
            }
            return true;
        }

        /// <summary>
        /// Builds a two-column table of paragraph styles and binds it to ddlStyles. The styleId is
        /// the value and the w:name value is the displayed text. Row one is a "none" placeholder,
        /// which btnAddStyle_Click ignores.
        /// </summary>
        private void DataBindStyles() {
            // A package without a styles part has no styles to list.
            if (MyPackage.uriStyles == null) {
                ddlStyles.DataSource = null;
                return;
            }
            PackagePart p = MyPackage.package.GetPart(MyPackage.uriStyles);
            var x = new XPathDocument(p.GetStream());
            var xNav = x.CreateNavigator();
            var nsManager = new XmlNamespaceManager(xNav.NameTable);
            nsManager.AddNamespace("w", Constants.NameSpaces.W);

            DataTable dtStyles = new DataTable();
            dtStyles.Columns.Add(new DataColumn("styleId", typeof(string)));
            dtStyles.Columns.Add(new DataColumn("styleName", typeof(string)));

            DataRow row = dtStyles.NewRow();
            row["styleId"] = "none";
            row["styleName"] = "-- choose style --";
            dtStyles.Rows.Add(row);

            // Only styles with w:type "paragraph" are listed, because dividing is done on
            // paragraph styles.
            foreach (XPathNavigator style in xNav.Select("//w:style[@w:type = 'paragraph']", nsManager)) {
                DataRow rowStyle = dtStyles.NewRow();
                rowStyle["styleId"] =  style.GetAttribute("styleId", Constants.NameSpaces.W); // value
                rowStyle["styleName"] = (style.SelectSingleNode("w:name/@w:val", nsManager) ?? style.SelectSingleNode("@w:styleId", nsManager)).ToString(); // displayed, the id when unnamed
                dtStyles.Rows.Add(rowStyle);
            }

            ddlStyles.ValueMember = "styleId";
            ddlStyles.DisplayMember = "styleName";
            ddlStyles.DataSource = dtStyles;
        }

        private void btnAddStyle_Click(object sender, EventArgs e) {
            // SelectedValue is null before the list is bound. The placeholder "none" is never
            // added, and a style already in scDividingStyles is skipped, so each id is stored
            // once.
            if (ddlStyles.SelectedValue != null && ddlStyles.SelectedValue.ToString() != "none") {
                if (!MyPackage.scDividingStyles.Contains(ddlStyles.SelectedValue.ToString())) {
                    MyPackage.scDividingStyles.Add(ddlStyles.SelectedValue.ToString());
                    // The id goes into scDividingStyles, while the human-readable name is what the
                    // text box shows.
                    tbSelectedStyles.Text += ((DataRowView)ddlStyles.SelectedItem)["styleName"] + Environment.NewLine;
                    btnClear.Enabled = true;
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e) {
            MyPackage.scDividingStyles.Clear();
            tbSelectedStyles.Text = string.Empty;
            btnClear.Enabled = false;
        }

        private void btnConvert_Click(object sender, EventArgs e) {
            tbProcess.Text += Environment.NewLine + "Converting..." + Environment.NewLine;

            // With "none" chosen, the collected styles are not used: dividingStyle keeps the
            // literal "dividingStyle" below. The prompt lets the user back out.
            if (rbNone.Checked && MyPackage.scDividingStyles.Count > 0) {
                DialogResult drNone = MessageBox.Show("Really 'none' dividing style?", "None?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (drNone == DialogResult.No) {
                    tbProcess.Text += "Canceled." + Environment.NewLine;
                    return;
                }
            }
            if (rbStyles.Checked && MyPackage.scDividingStyles.Count == 0) {
                MessageBox.Show("No dividing style selected!", "Select style...", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                tbProcess.Text += "No dividing style selected - action aborted." + Environment.NewLine;
                return;
            }

            // This default is what reaches the stylesheet's DividingStyle parameter for the none
            // and sections choices. Only the styles choice replaces it.
            string strDividingStyle = "dividingStyle";
            MyPackage.dividingStyle = strDividingStyle;
            int iDivCount = 0; // count of 'dividing' paragraphs

            if (rbStyles.Checked) {
                try {
                    // The chosen ids are joined with no separator. For example, "Heading1" and
                    // "Title" give "Heading1Title", and this one string is passed to the
                    // stylesheet.
                    strDividingStyle = string.Empty;
                    foreach (string str in MyPackage.scDividingStyles) {
                        strDividingStyle += str;
                    }
                    MyPackage.dividingStyle = strDividingStyle;

                    using (Package package = MyPackage.package = Package.Open(MyPackage.packagePath, FileMode.Open, FileAccess.Read)) {
                        PackagePart p = MyPackage.package.GetPart(MyPackage.uriMainPart);
                        var x = new XPathDocument(p.GetStream());
                        var xNav = x.CreateNavigator();
                        var nsManager = new XmlNamespaceManager(xNav.NameTable);
                        nsManager.AddNamespace("w", Constants.NameSpaces.W);

                        // Counts body paragraphs whose w:pStyle value occurs anywhere inside the
                        // joined string, using XPath contains(). This count is what the prompt
                        // reports as the number of files that will be created.
                        XPathNodeIterator xpni = xNav.Select(String.Format("/w:document/w:body/w:p/w:pPr/w:pStyle[contains('{0}', @w:val)]", strDividingStyle), nsManager);
                        iDivCount = xpni.Count;
                        MyPackage.package.Close();
                    }
                    // Above 100 dividing paragraphs, the user is asked to confirm before any
                    // output is written.
                    if (iDivCount > 100) {
                        DialogResult drCount = MessageBox.Show(String.Format("It will be created {0} files, continue?", iDivCount), "Many files...", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drCount == DialogResult.No) {
                            tbProcess.Text += "Canceled." + Environment.NewLine;
                            return;
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                    tbProcess.Text += "Failed." + Environment.NewLine;
                    return;
                }
            }

            // This is reset on every run so that a previous sections choice does not carry over.
            MyPackage.bDivideBySections = false;
            if (rbSections.Checked) {
                MyPackage.bDivideBySections = true;
            }

            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                tbProcess.Text += "Selected output directory: " + folderBrowserDialog1.SelectedPath + Environment.NewLine;
                MyPackage.strOutputDirectory = folderBrowserDialog1.SelectedPath;
                // MainPart.xslt and Styles.xslt are loaded from a Stylesheets folder beside the
                // executable.
                MyPackage.strStylesheetsPath = Path.Combine(Application.StartupPath, "Stylesheets");
                try {
                    tbProcess.SelectionStart = tbProcess.Text.Length;
                    // All step groups are disabled during conversion. Afterwards, also after a
                    // failure, only gbStep1 is re-enabled, so the steps start again from choosing
                    // a file.
                    gbStep1.Enabled = false;
                    gbStep2.Enabled = false;
                    gbStep3.Enabled = false;

                    ConvertProcess();

                    gbStep1.Enabled = true;
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                    tbProcess.Text += "Failed." + Environment.NewLine;
                    gbStep1.Enabled = true;
                }

                // after conversion
                MyPackage.packagePath = string.Empty;
                // The path, the chosen styles and the labels are cleared, so a second conversion
                // requires choosing a file again.
                MyPackage.scDividingStyles.Clear();
                lblSelectedFile.Text = string.Empty;
                tbSelectedStyles.Text = string.Empty;
                tbProcess.Text += "Done.";
                tbProcess.SelectionStart = tbProcess.Text.Length;
                tbProcess.ScrollToCaret();
            }
            else {
                tbProcess.Text += "Canceled." + Environment.NewLine;
            }
        }

        /// <summary>
        /// Opens the package, transforms the main part into index.html, and then writes styles.css.
        /// Both calls happen inside this using block because Transform and MakeCssFile read
        /// MyPackage.package.
        /// </summary>
        private void ConvertProcess() {
            using (Package package = MyPackage.package = Package.Open(MyPackage.packagePath, FileMode.Open, FileAccess.Read)) {
                PackagePart part = MyPackage.package.GetPart(MyPackage.uriMainPart);
                var x = new XPathDocument(part.GetStream());
                Transform(x, Path.Combine(MyPackage.strStylesheetsPath, "MainPart.xslt"));
                tbProcess.Text += "HTML file created." + Environment.NewLine;
                MakeCssFile();
                tbProcess.Text += "Styles file created." + Environment.NewLine + Environment.NewLine;
                MyPackage.package.Close();
            }
        }

        /// <summary>
        /// Prefixes a slash only when one is missing: "word/styles.xml" becomes "/word/styles.xml",
        /// and "/word/styles.xml" is returned unchanged.
        /// </summary>
        static string AddSlash(string str) {
            if (!str.StartsWith("/")) {
                str = "/" + str;
            }
            return str;
        }
        /// <summary>
        /// Runs the XSLT at strXslPath over xPathDoc into index.html in the output directory,
        /// creating that directory if needed. The stylesheet receives DivideBySection and
        /// DividingStyle as parameters in the empty namespace. Any exception is shown in a message
        /// box here and then passed on to the caller.
        /// </summary>
        public static void Transform(XPathDocument xPathDoc, string strXslPath) {
            try {
                var xsl = new XslCompiledTransform();
                xsl.Load(strXslPath);
                Directory.CreateDirectory(MyPackage.strOutputDirectory);
                using (var xsltWriter = new MultiXmlTextWriter(Path.Combine(MyPackage.strOutputDirectory, "index.html"), Encoding.UTF8)) {
                    XsltArgumentList xslArg = new XsltArgumentList();
                    xsltWriter.Formatting = Formatting.Indented;
                    Helper helper = new Helper();
                    // The Helper extension object under "urn:convertor.helper" is registered only when
                    // the main part's relationships part exists.
                    if (MyPackage.package.PartExists(MyPackage.uriMainPart_Rels)) {
                        xslArg.AddExtensionObject("urn:convertor.helper", helper);
                    }
                    xslArg.AddParam("DivideBySection", "", MyPackage.bDivideBySections);
                    xslArg.AddParam("DividingStyle", "", MyPackage.dividingStyle); // for dividing by style
                    xsl.Transform(xPathDoc, xslArg, xsltWriter);
                    xsltWriter.Close();
                }
            }
            catch (Exception e) {
                MessageBox.Show(string.Format("Exception: {0}", e.ToString()));
                throw;
            }
        }

        /// <summary>
        /// Does nothing when the relationships gave no styles part. Otherwise it transforms that
        /// part with Styles.xslt into styles.css. The Helper is registered as an extension object,
        /// and four of its DefaultStyle properties are passed as stylesheet parameters.
        /// </summary>
        public static void MakeCssFile() {
            if (MyPackage.uriStyles != null) {
                PackagePart part = MyPackage.package.GetPart(MyPackage.uriStyles);
                var x = new XPathDocument(part.GetStream());
                var xsl = new XslCompiledTransform();
                xsl.Load(Path.Combine(MyPackage.strStylesheetsPath, "Styles.xslt"));
                using (var wr = new XmlTextWriter(Path.Combine(MyPackage.strOutputDirectory, "styles.css"), Encoding.UTF8)) {
                    var xslArg = new XsltArgumentList();
                    var helper = new Helper();
                    xslArg.AddExtensionObject("urn:convertor.helper", helper);
                    xslArg.AddParam("DefaultStyleParagraph", "", helper.DefaultStyleParagraph);
                    xslArg.AddParam("DefaultStyleRun", "", helper.DefaultStyleRun);
                    xslArg.AddParam("DefaultStyleTable", "", helper.DefaultStyleTable);
                    xslArg.AddParam("DefaultStyleNumbering", "", helper.DefaultStyleNumbering);
                    xsl.Transform(x, xslArg, wr);
                    wr.Close();
                }
            }
        }

        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e) {
            AboutBox1 abo = new AboutBox1();
            abo.ShowDialog();
        }

        /// <summary>
        /// components is never assigned in this class, so only the base disposal does any work.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the initial state the handlers rely on. gbStep2 and gbStep3 start disabled, rbNone
        /// starts checked, btnClear starts disabled, and the open dialog lists only *.docx files.
        /// Equal minimum and maximum sizes keep the window at a fixed size.
        /// </summary>
        private void InitializeComponent() {
            this.openFileDialog1 = new OpenFileDialog();
            this.btnChooseFile = new Button();
            this.gbStep1 = new GroupBox();
            this.lblSelectedFile = new Label();
            this.label1 = new Label();
            this.gbStep2 = new GroupBox();
            this.btnClear = new Button();
            this.tbSelectedStyles = new TextBox();
            this.label2 = new Label();
            this.btnAddStyle = new Button();
            this.ddlStyles = new ComboBox();
            this.rbStyles = new RadioButton();
            this.rbSections = new RadioButton();
            this.rbNone = new RadioButton();
            this.menuStrip1 = new MenuStrip();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new ToolStripMenuItem();
            this.gbStep3 = new GroupBox();
            this.btnConvert = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.groupBox1 = new GroupBox();
            this.tbProcess = new TextBox();
            this.gbStep1.SuspendLayout();
            this.gbStep2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.gbStep3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // openFileDialog1
            this.openFileDialog1.Filter = "WordprocessingML files|*.docx";
            // btnChooseFile
            this.btnChooseFile.Location = new Point(9, 42);
            this.btnChooseFile.Name = "btnChooseFile";
            this.btnChooseFile.Size = new Size(100, 36);
            this.btnChooseFile.TabIndex = 0;
            this.btnChooseFile.Text = "Choose file...";
            this.btnChooseFile.UseVisualStyleBackColor = true;
            this.btnChooseFile.Click += new EventHandler(this.btnChooseFile_Click);
            // gbStep1
            this.gbStep1.Controls.Add(this.lblSelectedFile);
            this.gbStep1.Controls.Add(this.label1);
            this.gbStep1.Controls.Add(this.btnChooseFile);
            this.gbStep1.Location = new Point(12, 36);
            this.gbStep1.Name = "gbStep1";
            this.gbStep1.Size = new Size(372, 123);
            this.gbStep1.TabIndex = 1;
            this.gbStep1.TabStop = false;
            this.gbStep1.Text = "Step 1 - Choose file";
            // lblSelectedFile
            this.lblSelectedFile.AutoSize = true;
            this.lblSelectedFile.Location = new Point(80, 94);
            this.lblSelectedFile.Name = "lblSelectedFile";
            this.lblSelectedFile.Size = new Size(0, 13);
            this.lblSelectedFile.TabIndex = 3;
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 94);
            this.label1.Name = "label1";
            this.label1.Size = new Size(68, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Selected file:";
            // gbStep2
            this.gbStep2.Controls.Add(this.btnClear);
            this.gbStep2.Controls.Add(this.tbSelectedStyles);
            this.gbStep2.Controls.Add(this.label2);
            this.gbStep2.Controls.Add(this.btnAddStyle);
            this.gbStep2.Controls.Add(this.ddlStyles);
            this.gbStep2.Controls.Add(this.rbStyles);
            this.gbStep2.Controls.Add(this.rbSections);
            this.gbStep2.Controls.Add(this.rbNone);
            this.gbStep2.Enabled = false;
            this.gbStep2.Location = new Point(12, 165);
            this.gbStep2.Name = "gbStep2";
            this.gbStep2.Size = new Size(372, 221);
            this.gbStep2.TabIndex = 2;
            this.gbStep2.TabStop = false;
            this.gbStep2.Text = "Step 2 - Select dividing style";
            // btnClear
            this.btnClear.Enabled = false;
            this.btnClear.Location = new Point(130, 185);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(75, 23);
            this.btnClear.TabIndex = 7;
            this.btnClear.Text = "Clear selection";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // tbSelectedStyles
            this.tbSelectedStyles.Location = new Point(130, 127);
            this.tbSelectedStyles.Multiline = true;
            this.tbSelectedStyles.Name = "tbSelectedStyles";
            this.tbSelectedStyles.ReadOnly = true;
            this.tbSelectedStyles.ScrollBars = ScrollBars.Vertical;
            this.tbSelectedStyles.Size = new Size(185, 52);
            this.tbSelectedStyles.TabIndex = 6;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(127, 111);
            this.label2.Name = "label2";
            this.label2.Size = new Size(87, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Selected style(s):";
            // btnAddStyle
            this.btnAddStyle.Location = new Point(321, 76);
            this.btnAddStyle.Name = "btnAddStyle";
            this.btnAddStyle.Size = new Size(39, 21);
            this.btnAddStyle.TabIndex = 4;
            this.btnAddStyle.Text = "Add";
            this.btnAddStyle.UseVisualStyleBackColor = true;
            this.btnAddStyle.Click += new EventHandler(this.btnAddStyle_Click);
            // ddlStyles
            this.ddlStyles.FormattingEnabled = true;
            this.ddlStyles.Location = new Point(130, 76);
            this.ddlStyles.Name = "ddlStyles";
            this.ddlStyles.Size = new Size(185, 21);
            this.ddlStyles.TabIndex = 3;
            // rbStyles
            this.rbStyles.AutoSize = true;
            this.rbStyles.Location = new Point(9, 76);
            this.rbStyles.Name = "rbStyles";
            this.rbStyles.Size = new Size(100, 17);
            this.rbStyles.TabIndex = 2;
            this.rbStyles.Text = "paragraph style:";
            this.rbStyles.UseVisualStyleBackColor = true;
            // rbSections
            this.rbSections.AutoSize = true;
            this.rbSections.Location = new Point(9, 53);
            this.rbSections.Name = "rbSections";
            this.rbSections.Size = new Size(64, 17);
            this.rbSections.TabIndex = 1;
            this.rbSections.Text = "sections";
            this.rbSections.UseVisualStyleBackColor = true;
            // rbNone
            this.rbNone.AutoSize = true;
            this.rbNone.Checked = true;
            this.rbNone.Location = new Point(9, 30);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new Size(49, 17);
            this.rbNone.TabIndex = 0;
            this.rbNone.TabStop = true;
            this.rbNone.Text = "none";
            this.rbNone.UseVisualStyleBackColor = true;
            // menuStrip1
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.aboutToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(632, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // aboutToolStripMenuItem
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.aboutToolStripMenuItem1 });
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(48, 20);
            this.aboutToolStripMenuItem.Text = "&About";
            // aboutToolStripMenuItem1
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new Size(126, 22);
            this.aboutToolStripMenuItem1.Text = "About...";
            this.aboutToolStripMenuItem1.Click += new EventHandler(this.aboutToolStripMenuItem1_Click);
            // gbStep3
            this.gbStep3.Controls.Add(this.btnConvert);
            this.gbStep3.Enabled = false;
            this.gbStep3.Location = new Point(12, 392);
            this.gbStep3.Name = "gbStep3";
            this.gbStep3.Size = new Size(372, 84);
            this.gbStep3.TabIndex = 4;
            this.gbStep3.TabStop = false;
            this.gbStep3.Text = "Step 3 - Choose output directory and convert";
            // btnConvert
            this.btnConvert.Location = new Point(9, 31);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new Size(100, 36);
            this.btnConvert.TabIndex = 0;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new EventHandler(this.btnConvert_Click);
            // groupBox1
            this.groupBox1.Controls.Add(this.tbProcess);
            this.groupBox1.Location = new Point(390, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(230, 440);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Process";
            // tbProcess
            this.tbProcess.Location = new Point(6, 19);
            this.tbProcess.Multiline = true;
            this.tbProcess.Name = "tbProcess";
            this.tbProcess.ReadOnly = true;
            this.tbProcess.Size = new Size(218, 415);
            this.tbProcess.TabIndex = 0;
            // Form1
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(632, 488);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbStep3);
            this.Controls.Add(this.gbStep2);
            this.Controls.Add(this.gbStep1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximumSize = new Size(640, 522);
            this.MinimumSize = new Size(640, 522);
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "WordprocessingML to HTML convertor";
            this.gbStep1.ResumeLayout(false);
            this.gbStep1.PerformLayout();
            this.gbStep2.ResumeLayout(false);
            this.gbStep2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.gbStep3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private OpenFileDialog openFileDialog1;
        private Button btnChooseFile;
        private GroupBox gbStep1;
        private Label label1;
        private GroupBox gbStep2;
        private Label lblSelectedFile;
        private RadioButton rbStyles;
        private RadioButton rbSections;
        private RadioButton rbNone;
        private ComboBox ddlStyles;
        private Button btnAddStyle;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private Button btnClear;
        private TextBox tbSelectedStyles;
        private Label label2;
        private GroupBox gbStep3;
        private Button btnConvert;
        private FolderBrowserDialog folderBrowserDialog1;
        private GroupBox groupBox1;
        private TextBox tbProcess;

    }   // public class
}   // namespace
