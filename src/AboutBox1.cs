/*
 * Shows a fixed-size dialog whose name, version and window caption come from the executing
 * assembly, so InitializeComponent must create the labels before the constructor fills them. The
 * OK button is AcceptButton and carries DialogResult.OK, so Enter or a click ends it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace WordprocessingML2HTML {

    /// <summary>
    /// The About dialog: the program's name and version, read from the assembly, and an OK button
    /// that closes it.
    /// </summary>
    public class AboutBox1 : Form {
        public AboutBox1() {
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            this.lblProductName.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
            this.lblVersion.Text = "Version " + assembly.GetName().Version;
            this.Text = "About " + this.lblProductName.Text;
        }

        private void InitializeComponent() {
            this.lblProductName = new Label();
            this.lblVersion = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // lblProductName
            this.lblProductName.AutoSize = true;
            this.lblProductName.Location = new Point(12, 15);
            this.lblProductName.Name = "lblProductName";
            // lblVersion
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(12, 40);
            this.lblVersion.Name = "lblVersion";
            // okButton
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(207, 70);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "&OK";
            // AboutBox1
            this.AcceptButton = this.okButton;
            this.ClientSize = new Size(294, 105);
            this.Controls.Add(this.lblProductName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox1";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblProductName;
        private Label lblVersion;
        private Button okButton;
    }
}
