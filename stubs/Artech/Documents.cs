// Stand-in for the IDE framework's documents (Artech.Core.UI.Documents and the document manager):
// an object opens in an MDI window holding the editor its packages registered for its part; a
// changed document asks whether to save when it closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Editors;
using Artech.Architecture.UI.Framework.Objects;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Core.UI.Documents;

namespace Artech.Core.UI.Documents
{
    public class DocumentWindow : MultipleViews, IDocumentView, IGxDocument
    {
        public DocumentWindow(KBObject obj)
        {
            Object = obj;
            Text = obj.Name;
        }

        public KBObject Object { get; private set; }
        public IGxDocument Document { get { return this; } }
        public BaseEditor Editor { get; private set; }
        public bool IsDirty { get { return Editor != null && Editor.IsDirty; } }

        internal void SetEditor(BaseEditor editor, KBObjectPart part)
        {
            Editor = editor;
            editor.Dock = DockStyle.Fill;
            editor.Changed += (s, e) => Text = Object.Name + " *";
            Controls.Add(editor);
            editor.Load(part);
        }

        /// <summary>Saves the object; a participant may refuse, and then it stays changed.</summary>
        public bool Save()
        {
            if (!Object.SaveObject())
                return false;
            if (Editor != null)
                Editor.Initialize();
            Text = Object.Name;
            return true;
        }

        /// <summary>A closed document leaves its object as saved: the parts are read again.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (!Object.IsNew)
                Object.Reload();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // The main window asks each document once as it closes, through CloseAll; the closing
            // that reaches the documents before it is left to that ask.
            if (e.Cancel || !IsDirty || e.CloseReason == CloseReason.MdiFormClosing)
                return;
            DialogResult answer = Artech.Architecture.UI.Framework.Services.UIServices.DocumentManager.SavePrompt(this);
            if (answer == DialogResult.Cancel || (answer == DialogResult.Yes && !Save()))
                e.Cancel = true;
        }
    }
}

namespace Artech.Architecture.UI.Framework.Services
{
    public class DocumentManagerService
    {
        public event EventHandler<DocumentCancelEventArgs> BeforeOpenDocument;

        /// <summary>Asks whether to save a changed document that closes.</summary>
        public Func<DocumentWindow, DialogResult> SavePrompt = d =>
            MessageBox.Show("Save changes to " + d.Object.Name + "?", "Elderen", MessageBoxButtons.YesNoCancel);

        public IEnumerable<DocumentWindow> Documents
        {
            get
            {
                Form main = Artech.FrameworkDE.MdiMainWindow.Environment;
                return main == null ? new DocumentWindow[0] : main.MdiChildren.OfType<DocumentWindow>();
            }
        }

        /// <summary>Asks the participants whether a document may open; false when one cancels.</summary>
        public bool OnBeforeOpenDocument(IGxDocument document)
        {
            DocumentCancelEventArgs args = new DocumentCancelEventArgs(document);
            if (BeforeOpenDocument != null)
                BeforeOpenDocument(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Opens the object in a document window with the editor registered for its part, unless a
        /// participant cancels; an object already open is activated.
        /// </summary>
        public DocumentWindow OpenDocument(KBObject obj)
        {
            DocumentWindow window = Documents.FirstOrDefault(d => d.Object == obj);
            if (window != null)
            {
                window.Activate();
                return window;
            }
            window = new DocumentWindow(obj);
            if (!OnBeforeOpenDocument(window))
            {
                window.Dispose();
                return null;
            }
            foreach (KBObjectPart part in obj.Parts)
            {
                Type editor = EditorFor(part.Type);
                if (editor != null)
                {
                    window.SetEditor((BaseEditor)Activator.CreateInstance(editor), part);
                    break;
                }
            }
            ((Artech.Architecture.UI.Framework.Core.IMainWindow)Artech.FrameworkDE.MdiMainWindow.Environment).AddWindowAndShow(window);
            return window;
        }

        private static Type EditorFor(Guid partType)
        {
            foreach (AbstractPackageUI package in PackageManager.Manager.Packages.OfType<AbstractPackageUI>())
            {
                Type editor;
                if (package.Editors.TryGetValue(partType, out editor))
                    return editor;
            }
            return null;
        }

        /// <summary>Closes every document; false when one refuses to close.</summary>
        public bool CloseAll()
        {
            foreach (DocumentWindow document in Documents.ToList())
            {
                document.Close();
                if (!document.IsDisposed && document.Visible)
                    return false;
            }
            return true;
        }
    }
}
