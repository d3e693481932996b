/*
 * Stand-in for the outside class MultiOutput.MultiXmlTextWriter, which no package registry serves;
 * written for this project from how Form1.Transform and Stylesheets/MainPart.xslt use it.
 * It is an XmlTextWriter on one file, except that each element "document" in the namespace
 * http://exslt.org/common is not written: its content goes into the file its "href" attribute
 * names, resolved against the folder of the main file, with the same encoding and Formatting,
 * and that file is closed at the element's end. Such elements may nest.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace MultiOutput {

    public class MultiXmlTextWriter : XmlTextWriter {
        private const string strExsltCommon = "http://exslt.org/common";
        private readonly string strDirectory;
        private readonly Encoding encoding;
        /// <summary>
        /// The files of the open exsl:document elements, innermost on top.
        /// </summary>
        private readonly Stack<Redirection> stRedirections = new Stack<Redirection>();
        /// <summary>
        /// An exsl:document element whose attributes are still being written; its file is opened
        /// when its content begins.
        /// </summary>
        private StringBuilder sbPendingHref;
        private bool bInPendingAttribute;
        private bool bInHref;

        private class Redirection {
            public XmlTextWriter writer;
            public int iDepth;
        }

        public MultiXmlTextWriter(string fileName, Encoding encoding) : base(fileName, encoding) {
            this.strDirectory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            this.encoding = encoding;
        }

        /// <summary>
        /// The writer that takes the output now: that of the innermost exsl:document, or null for
        /// the main file.
        /// </summary>
        private XmlTextWriter Redirected {
            get {
                OpenPending();
                return stRedirections.Count > 0 ? stRedirections.Peek().writer : null;
            }
        }

        private void OpenPending() {
            if (sbPendingHref == null) {
                return;
            }
            var writer = new XmlTextWriter(Path.Combine(strDirectory, sbPendingHref.ToString()), encoding);
            writer.Formatting = this.Formatting;
            stRedirections.Push(new Redirection { writer = writer });
            sbPendingHref = null;
        }

        /// <summary>
        /// Also closes the files of exsl:document elements still open, as after a failed transform.
        /// </summary>
        public override void Close() {
            while (stRedirections.Count > 0) {
                stRedirections.Pop().writer.Close();
            }
            base.Close();
        }

        public override void WriteStartElement(string prefix, string localName, string ns) {
            XmlTextWriter writer = Redirected;
            if (localName == "document" && ns == strExsltCommon) {
                sbPendingHref = new StringBuilder();
            }
            else if (writer == null) {
                base.WriteStartElement(prefix, localName, ns);
            }
            else {
                writer.WriteStartElement(prefix, localName, ns);
                stRedirections.Peek().iDepth++;
            }
        }

        public override void WriteEndElement() {
            EndElement(false);
        }

        public override void WriteFullEndElement() {
            EndElement(true);
        }

        private void EndElement(bool bFull) {
            XmlTextWriter writer = Redirected;
            if (writer == null) {
                if (bFull) base.WriteFullEndElement(); else base.WriteEndElement();
            }
            else if (stRedirections.Peek().iDepth == 0) {
                writer.Close();
                stRedirections.Pop();
            }
            else {
                if (bFull) writer.WriteFullEndElement(); else writer.WriteEndElement();
                stRedirections.Peek().iDepth--;
            }
        }

        public override void WriteStartAttribute(string prefix, string localName, string ns) {
            if (sbPendingHref != null) {
                bInPendingAttribute = true;
                bInHref = localName == "href" && string.IsNullOrEmpty(ns);
            }
            else {
                XmlTextWriter writer = Redirected;
                if (writer == null) base.WriteStartAttribute(prefix, localName, ns); else writer.WriteStartAttribute(prefix, localName, ns);
            }
        }

        public override void WriteEndAttribute() {
            if (bInPendingAttribute) {
                bInPendingAttribute = false;
            }
            else {
                XmlTextWriter writer = Redirected;
                if (writer == null) base.WriteEndAttribute(); else writer.WriteEndAttribute();
            }
        }

        public override void WriteString(string text) {
            if (bInPendingAttribute) {
                if (bInHref) sbPendingHref.Append(text);
            }
            else {
                XmlTextWriter writer = Redirected;
                if (writer == null) base.WriteString(text); else writer.WriteString(text);
            }
        }

        public override void WriteRaw(string data) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteRaw(data); else writer.WriteRaw(data);
        }

        public override void WriteRaw(char[] buffer, int index, int count) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteRaw(buffer, index, count); else writer.WriteRaw(buffer, index, count);
        }

        public override void WriteChars(char[] buffer, int index, int count) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteChars(buffer, index, count); else writer.WriteChars(buffer, index, count);
        }

        public override void WriteWhitespace(string ws) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteWhitespace(ws); else writer.WriteWhitespace(ws);
        }

        public override void WriteComment(string text) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteComment(text); else writer.WriteComment(text);
        }

        public override void WriteCData(string text) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteCData(text); else writer.WriteCData(text);
        }

        public override void WriteProcessingInstruction(string name, string text) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteProcessingInstruction(name, text); else writer.WriteProcessingInstruction(name, text);
        }

        public override void WriteEntityRef(string name) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteEntityRef(name); else writer.WriteEntityRef(name);
        }

        public override void WriteCharEntity(char ch) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteCharEntity(ch); else writer.WriteCharEntity(ch);
        }

        public override void WriteSurrogateCharEntity(char lowChar, char highChar) {
            XmlTextWriter writer = Redirected;
            if (writer == null) base.WriteSurrogateCharEntity(lowChar, highChar); else writer.WriteSurrogateCharEntity(lowChar, highChar);
        }
    }
}
