/*
 * Part of the stand-in browser engine (see WebBrowser.cs): the loaded page. It keeps what the
 * page's editable area (its contenteditable element) holds and answers the two script calls of
 * the description editor page, GetContents() and SetContents(html); runs no other script.
 */
using System;
using System.Text.RegularExpressions;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class Document : IDocument
    {
        private readonly string page;
        private string contents;

        public Document(string page)
        {
            this.page = page;
            // A browser engine loads any page, but this constructor throws NotSupportedException
            // when the page has no contenteditable element or that element is never closed.
            this.contents = EditableArea(page);
        }

        /// <summary>
        /// Mono's HtmlDocument.InvokeScript sends eval ('Name(args)');, string arguments put in
        /// double quotes as they are (not escaped), so SetContents's one argument is all between
        /// its first and last quote.
        /// </summary>
        public string InvokeScript(string script)
        {
            // A browser engine evaluates the script it is given in the page. This one evaluates
            // nothing: it only matches a call of GetContents or SetContents that the page text
            // declares as a function, keeps the editable area as a string, and throws
            // NotSupportedException for any other script.
            Match call = Regex.Match(script, @"^eval \('(\w+)\((.*)\)'\);$", RegexOptions.Singleline);
            string name = call.Groups[1].Value;
            if (!call.Success || !this.page.Contains("function " + name + "("))
            {
                throw new NotSupportedException("The page has no script function for: " + script);
            }
            switch (name)
            {
                case "GetContents":
                    return this.contents;
                case "SetContents":
                    string html = call.Groups[2].Value;
                    // A script engine would read the quoted argument as a string literal and turn
                    // escapes such as \n into characters. Here the text between the outer quotes
                    // is kept exactly as written.
                    this.contents = html.Length >= 2 && html[0] == '"' && html[html.Length - 1] == '"' ? html.Substring(1, html.Length - 2) : html;
                    return null;
                default:
                    throw new NotSupportedException("Only the editor page's GetContents and SetContents run here: " + script);
            }
        }

        /// <summary>The inner HTML of the page's first contenteditable element (nested elements of its tag counted).</summary>
        private static string EditableArea(string page)
        {
            Match open = Regex.Match(page, @"<(\w+)\b[^>]*\scontenteditable\b[^>]*>", RegexOptions.IgnoreCase);
            if (!open.Success)
            {
                throw new NotSupportedException("The page has no editable area (contenteditable element).");
            }
            int start = open.Index + open.Length;
            int depth = 1;
            for (Match tag = Regex.Match(page.Substring(start), "<(/?)" + open.Groups[1].Value + @"\b[^>]*>", RegexOptions.IgnoreCase); tag.Success; tag = tag.NextMatch())
            {
                depth += tag.Groups[1].Value == "/" ? -1 : 1;
                if (depth == 0)
                {
                    return page.Substring(start, tag.Index);
                }
            }
            throw new NotSupportedException("The page's editable area is not closed.");
        }

        public IAttribute CreateAttribute(string name) { throw new NotSupportedException(); }
        public IElement CreateElement(string tagName) { throw new NotSupportedException(); }
        public IElement GetElementById(string id) { throw new NotSupportedException(); }
        public IElement GetElement(int x, int y) { throw new NotSupportedException(); }
        public IElementCollection GetElementsByTagName(string id) { throw new NotSupportedException(); }
        public void Write(string text) { throw new NotSupportedException(); }
        public IElement Active { get { throw new NotSupportedException(); } }
        public string ActiveLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElementCollection Anchors { get { throw new NotSupportedException(); } }
        public IElementCollection Applets { get { throw new NotSupportedException(); } }
        public string Background { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string BackColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElement Body { get { throw new NotSupportedException(); } }
        public string Charset { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string Cookie { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElement DocumentElement { get { throw new NotSupportedException(); } }
        public IDocumentType DocType { get { throw new NotSupportedException(); } }
        public string Domain { get { throw new NotSupportedException(); } }
        public string ForeColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElementCollection Forms { get { throw new NotSupportedException(); } }
        public IElementCollection Images { get { throw new NotSupportedException(); } }
        public IDOMImplementation Implementation { get { throw new NotSupportedException(); } }
        public string LinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IElementCollection Links { get { throw new NotSupportedException(); } }
        public IStylesheetList Stylesheets { get { throw new NotSupportedException(); } }
        public string Title { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public string Url { get { throw new NotSupportedException(); } }
        public string VisitedLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IWindow Window { get { throw new NotSupportedException(); } }
        public event EventHandler LoadStopped { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }

        public INode InsertBefore(INode newChild, INode refChild) { throw new NotSupportedException(); }
        public INode ReplaceChild(INode newChild, INode oldChild) { throw new NotSupportedException(); }
        public INode RemoveChild(INode child) { throw new NotSupportedException(); }
        public INode AppendChild(INode child) { throw new NotSupportedException(); }
        public void FireEvent(string eventName) { throw new NotSupportedException(); }
        public void AttachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
        public void DetachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
        public void AttachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
        public void DetachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
        public IAttributeCollection Attributes { get { throw new NotSupportedException(); } }
        public INodeList ChildNodes { get { throw new NotSupportedException(); } }
        public INode FirstChild { get { throw new NotSupportedException(); } }
        public INode LastChild { get { throw new NotSupportedException(); } }
        public string LocalName { get { throw new NotSupportedException(); } }
        public INode Next { get { throw new NotSupportedException(); } }
        public IDocument Owner { get { throw new NotSupportedException(); } }
        public INode Parent { get { throw new NotSupportedException(); } }
        public INode Previous { get { throw new NotSupportedException(); } }
        public NodeType Type { get { throw new NotSupportedException(); } }
        public string Value { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IntPtr AccessibleObject { get { throw new NotSupportedException(); } }
        public event NodeEventHandler Click { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler DoubleClick { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler KeyDown { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler KeyPress { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler KeyUp { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseDown { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseEnter { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseLeave { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseMove { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseOver { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseUp { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler OnFocus { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler OnBlur { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    }
}
