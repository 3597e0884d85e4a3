/*
 * The application's main MDI window, created once through the static Environment property. That
 * property also wires the shared CommandManager to the window, and command keys sent through
 * DispatchCommand go to that manager. The manager has the window as its target manager, and the
 * window supplies the ordered target list from CurrentChainOfCommand. The window's own Exec and
 * QueryState answer only the commands registered in commandDelegator by the constructor. Each time
 * a tab's context menu opens it is rebuilt from menu items created once, and m_ContextMenuForm
 * records the tab that their handlers act on. Full screen mode saves toolbar visibility in
 * m_ToolBarVisibility so that OnRestore can put it back, and tool windows are looked up both in
 * dock panes and in the navigator view.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinDock; 
using Infragistics.Win.UltraWinTabbedMdi; 
using Infragistics.Win.UltraWinToolbars;
using IGMenuItem = Infragistics.Win.IGControls.IGMenuItem;
using IGPopupMenu = Infragistics.Win.IGControls.IGPopupMenu;

using Artech.Core.UI;
using Artech.Core.UI.Controls;
using Artech.Core.UI.Managers;
using Artech.FrameworkDE.Commands;
using Artech.FrameworkDE;
using Artech.FrameworkDE.Controls;
using Artech.Common.Exceptions;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Common.Framework.Commands;
using Artech.Architecture.UI.Framework.Commands;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.UI.Framework.Core;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Core.UI.Documents;
using Txt = Artech.Core.UI.Resources.General;

namespace Elderen.Win.GUI
{
	/// <summary>
	/// Forms model
	/// </summary>
	public class MainWindow : MdiMainWindow, ICommandTargetManager, IMainWindow, ICommandTarget, IToolWindowFactory
	{
		/// <summary>
		/// The single instance, null until Environment is first read.
		/// </summary>
		private static MainWindow g_Enviroment = null;

        private static CommandManager g_CommandManager = new CommandManager();
  
        /// <summary>
        /// The first read builds the window and then registers it as the command manager's target
        /// manager, as the core's command manager owner and as the base class's environment. Later
        /// reads return the same instance without registering again.
        /// </summary>
        public static MainWindow Environment
        {
            get
            {
                if (g_Enviroment == null)
                {
                    g_Enviroment = new MainWindow();
                    g_CommandManager.TargetManager = g_Enviroment;
                    CoreBase.CommandManager = g_CommandManager;
                    MdiMainWindow.Environment = g_Enviroment;
                }
                return g_Enviroment;
            }
        }

        public string WindowTitle 
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

		public string LastKB
		{
			get
			{
				return m_LastKB;
			}
			set
			{
				m_LastKB = value;
			}
		}
		/// <summary>
		/// Layout fires many times; this flag limits MainWindow_Layout's work to the first event.
		/// </summary>
		private bool m_bLayoutCalled = false;
		/// <summary>
		/// Holds the commands this window handles itself. It is filled in the constructor and
		/// consulted by Exec and QueryState.
		/// </summary>
		private CommandDelegator commandDelegator = new CommandDelegator();
		private IGMenuItem m_Separator;
		private IGMenuItem m_FullScreenCommand;
		private IGMenuItem m_RestoreWorkspace;
		private IGMenuItem m_CloseAllButThis;
		private IGMenuItem m_SendToNavigator;
		private IGMenuItem m_LocateInFolderView;
		private IGMenuItem m_ViewHistory;
		private IGMenuItem m_Build;
		private IGMenuItem m_Rebuild;
		private IGMenuItem m_Run;
		private IGMenuItem m_ViewNavegation;
		private IGMenuItem m_References;
		private IGMenuItem m_SaveAs;
		/// <summary>
		/// The form of the tab whose context menu was opened last; its commands act on it, which
		/// need not be the active child.
		/// </summary>
		private Form m_ContextMenuForm;
		private string m_LastKB;
		/// <summary>
		/// Maps each non-main-menu toolbar's Key to the Visible value it had when OnFullScreen hid
		/// it. OnRestore reads the values back.
		/// </summary>
		private Hashtable m_ToolBarVisibility;
		/// <summary>
		/// Chooses whether the tab context menu offers Restore Workspace or Full Screen.
		/// </summary>
		private bool m_FullScreen;

        public static CommandManager CommandManager
        {
            get { return g_CommandManager; }
        }

        /// <summary>
        /// Sends the key to the shared manager, which picks the target itself.
        /// </summary>
        public override void DispatchCommand(CommandKey cmdKey, params object[] parameters)
        {
            g_CommandManager.Execute(cmdKey, parameters);
        }

        /// <summary>
        /// Variant that names the target the shared manager should execute on.
        /// </summary>
        public void DispatchCommand(ICommandTarget target, CommandKey cmdKey, params object[] parameters)
        {
            g_CommandManager.Execute(target, cmdKey, parameters);
        }

		public void OnBeforeStart()
		{
            UIServices.Navigator.GetNavigator().Initialize();	
		}

        protected override void LoadExtraInfo(System.Xml.XmlNode xmlNode)
        {
        }

        /// <summary>
        /// Writes nothing to the writer. Instead it closes the knowledge base at the point where
        /// the layout is saved.
        /// </summary>
        protected override void WriteExtraInfo(System.Xml.XmlTextWriter writer)
        {
            KnowledgeBaseManager.Close();
        }


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// m_ToolBarVisibility is created before InitializeComponent, and the handlers are attached
		/// after it, once the designer has created tabbedMdiManager.
		/// </summary>
		public MainWindow()
		{
			m_ToolBarVisibility = new Hashtable();
			base.ShowInTaskbar = true;
			InitializeComponent();

            // Replaces the icon that InitializeComponent loaded from the form's resources.
            Icon = Elderen.Win.Resources.Resources.MainIcon;

            // Tab closing and selection go straight to the core. Activation is handled here so
            // that the selection follows the active document.
            tabbedMdiManager.TabClosing += new CancelableMdiTabEventHandler(CoreBase.Core.OnTabClosing);
			tabbedMdiManager.TabSelected += new MdiTabEventHandler(CoreBase.Core.OnTabSelected);
			tabbedMdiManager.TabActivated += new MdiTabEventHandler(tabbedMdiManager_TabActivated);
			Load += new EventHandler(MainWindow_Load);
			Layout += new LayoutEventHandler(MainWindow_Layout);
			tabbedMdiManager.InitializeContextMenu += new MdiTabContextMenuEventHandler(tabbedMdiManager_InitializeContextMenu);
			dockManager.AutoHideDelay = 200;

            // Each handler is bound once to its menu item below. Those items are then reused in
            // every tab context menu.
            EventHandler eHandlerFullScreen = new EventHandler(OnFullScreen);
            EventHandler eHandlerRestore = new EventHandler(OnRestore);
            EventHandler eHandlerCloseAllButThis = new EventHandler(OnCloseAllButThis);
            EventHandler eHandlerSendToNavigator = new EventHandler(OnSendToNavigator);
            EventHandler eHandlerLocateInFolderView = new EventHandler(OnLocateInFolderView);
            EventHandler eHandlerViewHistory = new EventHandler(OnViewHistory);
            EventHandler eHandlerBuild = new EventHandler(OnBuild);
            EventHandler eHandlerRebuild = new EventHandler(OnRebuild);
            EventHandler eHandlerRun = new EventHandler(OnRun);
            EventHandler eHandlerViewNavigation = new EventHandler(OnViewNavigation);
            EventHandler eHandlerReferences = new EventHandler(OnReferences);
            EventHandler eHandlerSaveAs = new EventHandler(OnSaveAs);
            
            // One instance of each item is reused for every context menu. m_Separator is the first
            // of the two separators in tabbedMdiManager_InitializeContextMenu; a menu item has one
            // place only, so the second is an item of its own.
            m_Separator = new IGMenuItem("-");
            m_FullScreenCommand = new IGMenuItem(Elderen.Win.Resources.Messages.FullScreen, eHandlerFullScreen);
            m_RestoreWorkspace = new IGMenuItem(Elderen.Win.Resources.Messages.RestoreWorkspace, eHandlerRestore);
            m_CloseAllButThis = new IGMenuItem(Elderen.Win.Resources.Messages.CloseAllButThis, eHandlerCloseAllButThis);
            m_SendToNavigator = new IGMenuItem(Elderen.Win.Resources.Messages.SendToNavigator, eHandlerSendToNavigator);
            m_LocateInFolderView = new IGMenuItem(Txt.MMLocateInFolderView, eHandlerLocateInFolderView);
            m_ViewHistory = new IGMenuItem(Txt.MMViewHistory, eHandlerViewHistory);
            // Only the history and references items carry images.
            m_ViewHistory.Image = Txt.latestChangesView.ToBitmap();
            m_Build = new Infragistics.Win.IGControls.IGMenuItem(Elderen.Win.Resources.Messages.Build, eHandlerBuild);
            m_Rebuild = new Infragistics.Win.IGControls.IGMenuItem(Elderen.Win.Resources.Messages.Rebuild, eHandlerRebuild);
            m_Run = new Infragistics.Win.IGControls.IGMenuItem(Elderen.Win.Resources.Messages.Run, eHandlerRun);
            m_ViewNavegation = new IGMenuItem(Elderen.Win.Resources.Messages.ViewNavigation, eHandlerViewNavigation);
            m_References = new IGMenuItem(Elderen.Win.Resources.Messages.References, eHandlerReferences);
            m_References.Image = Txt.CrossReference.ToBitmap();
            m_SaveAs = new IGMenuItem(Txt.MMSaveAs, eHandlerSaveAs);
			// command registration
			commandDelegator.AddCommand(CommandKeys.Core.TabbedDocuments, new ExecHandler(HandleTabbedDocuments), new QueryHandler(HandleUpdateTabbedDocuments));
			commandDelegator.AddCommand(CommandKeys.Core.AboutApplication, new ExecHandler(HandleAbout));
		}

        /// <summary>
        /// The base handler runs first. If the document manager cannot close every document (for
        /// example, the user cancels a save prompt), the window stays open.
        /// </summary>
        protected override void OnClose(CancelEventArgs e)
        {
            base.OnClose(e);
            if (!UIServices.DocumentManager.CloseAll())
            {
                e.Cancel = true;
            }
        }

		/// <summary>
		/// Closes the splash screen, focuses the window and reopens the last knowledge base. A
		/// failure while opening it goes to ExceptionManager, so loading still completes without a
		/// knowledge base.
		/// </summary>
		private void MainWindow_Load(object sender, System.EventArgs e)
		{
            SplashScreen.CloseForm();   //Close SplashScreen
			
            this.Focus();
			try
			{
				if ( LastKB != null && LastKB.Length > 0 )
				{
					KnowledgeBaseManager.Open( "gx://" + LastKB );
				}
            }
			catch (Exception exceptionError)
			{
				ExceptionManager.HandleException(exceptionError);
			}
		}

		/// <summary>
		/// Reports the active document's object as the new selection, passing the same object for
		/// both arguments. If no document is active, the selection is left unchanged.
		/// </summary>
		private void tabbedMdiManager_TabActivated(object sender, MdiTabEventArgs e)
		{
		    if (UIServices.Environment.ActiveDocument != null)
				UIServices.TrackSelection.OnSelectChange(UIServices.Environment.ActiveDocument.Object, UIServices.Environment.ActiveDocument.Object);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Returns the control that holds focus, checked in this order: the active dock pane's
		/// control, a focused selection-container child of a MultipleViews tab, then the first
		/// child of the active tab form's first control. It returns null when none of these has
		/// focus.
		/// </summary>
		internal object CurrentFocus
		{
			get
			{
				if ( dockManager.ActivePane != null && dockManager.ActivePane.Control.ContainsFocus )
					return dockManager.ActivePane.Control;
				if(tabbedMdiManager.ActiveTab != null)
				{
					MultipleViews mv = tabbedMdiManager.ActiveTab.Form as MultipleViews;
					if ( mv != null && ( mv.ActiveChildControl is Artech.Common.Framework.Selection.ISelectionContainer ) && mv.ActiveChildControl.ContainsFocus )
						return mv.ActiveChildControl;
				}
				// The count checks guard the indexing. A tab form with no controls, or whose first
				// control has no children, skips this case instead of throwing.
				if ( tabbedMdiManager.ActiveTab != null && tabbedMdiManager.ActiveTab.Form.Controls.Count > 0 && tabbedMdiManager.ActiveTab.Form.Controls[0].Controls.Count > 0 && tabbedMdiManager.ActiveTab.Form.Controls[0].Controls[0].ContainsFocus )
					return tabbedMdiManager.ActiveTab.Form.Controls[0].Controls[0];
				return null;
			}
		}
		/// <summary>
		/// True when any tool on any toolbar is the active tool. CurrentChainOfCommand uses it so
		/// that a toolbar click still routes commands to the active tab's form, even though the
		/// form has lost focus.
		/// </summary>
		private bool ToolbarContainsFocus
		{
			get
			{
				foreach ( UltraToolbar  toolbar in this.ToolBarManager.Toolbars )
				{
					foreach ( ToolBase tool in toolbar.Tools )
					{
						if (tool.IsActiveTool)
							return true;
					}
				}
				return false;
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainWindow));

			((System.ComponentModel.ISupportInitialize)(this.tabbedMdiManager)).BeginInit();
			this.tabbedMdiManager.TabGroupSettings.TabStyle = Infragistics.Win.UltraWinTabs.TabStyle.VisualStudio2005;
			this.tabbedMdiManager.TabSettings.ActiveTabAppearance = appearance3;
			this.tabbedMdiManager.TabSettings.DisplayFormIcon = Infragistics.Win.DefaultableBoolean.True;
			this.tabbedMdiManager.TabSettings.TabAppearance = appearance4;
			// 
			// MainWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
			this.ClientSize = new System.Drawing.Size(785, 570);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainWindow";
			this.Text = "EldeRen";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
			((System.ComponentModel.ISupportInitialize)(this.tabbedMdiManager)).EndInit();
		}
		#endregion
		#region UI Management
		private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Runs its work once, on the first layout pass. It makes the splash screen owned by this
		/// window so that it stays above it, and then activates the window.
		/// </summary>
		private void MainWindow_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			if(!m_bLayoutCalled)
			{
                m_bLayoutCalled = true;
				Control.CheckForIllegalCrossThreadCalls = false;
                if (SplashScreen.SplashForm != null)
                    SplashScreen.SplashForm.Owner = this;
				Activate();
			}
		}

		/// <summary>
		/// Adds items to the menu the tab manager supplies. Every tab gets Close All But This, a
		/// separator and Full Screen or Restore. Document views then get locate, a second
		/// separator, Save As, references, history, build, rebuild, run and view navigation, while
		/// any other tab gets Send To Navigator.
		/// </summary>
		private void tabbedMdiManager_InitializeContextMenu( object sender, MdiTabContextMenuEventArgs e )
		{
			// Afegim les opcions del menu contextual 
			Menu.MenuItemCollection items = e.ContextMenu.MenuItems;
			// Recorded before any item is added, so that whichever item is clicked acts on this
			// tab even if another tab is active.
			m_ContextMenuForm = e.Tab.Form;
			items.AddRange( new IGMenuItem[] { m_CloseAllButThis, m_Separator} );
            if (m_FullScreen)
                 e.ContextMenu.MenuItems.Add(m_RestoreWorkspace);
            else
			    e.ContextMenu.MenuItems.Add(m_FullScreenCommand);
			if ( e.Tab.Form is IDocumentView )
			{
				KBObject kbo = ((IDocumentView)e.Tab.Form).Document.Object;
                // The tab's object is selected and an idle pass is raised before the states are
                // queried, so the ElderenUI commands judge the tab under the mouse and not the
                // previously selected object.
                UIServices.TrackSelection.OnSelectChange(kbo, kbo);
				Application.RaiseIdle(new EventArgs());
                // When the ElderenUI package is missing or is not a command target,
                // QueryObjectCmdState reports NotSupported and the items are hidden.
                ICommandTarget cmdTarget = PackageManager.Manager.GetPackage(UIPackageGuid.ElderenUI) as ICommandTarget;
				SetMenuItemState(m_Build, QueryObjectCmdState(CommandKeys.ElderenUI.BuildSelectedObject, cmdTarget));
				SetMenuItemState(m_Rebuild, QueryObjectCmdState(CommandKeys.ElderenUI.RebuildSelectedObject, cmdTarget));
				SetMenuItemState(m_Run, QueryObjectCmdState(CommandKeys.ElderenUI.RunSelectedObject, cmdTarget));
				SetMenuItemState(m_ViewNavegation, QueryObjectCmdState(CommandKeys.ElderenUI.ViewNavigation, cmdTarget));

                // Refers to the same collection as before; the later items are appended after Full
                // Screen or Restore.
                items = e.ContextMenu.MenuItems;
                items.AddRange(new IGMenuItem[] {m_LocateInFolderView, new IGMenuItem("-"), 
                                m_SaveAs, m_References,
                                m_ViewHistory, m_Build,
                                m_Rebuild, m_Run,
                                m_ViewNavegation });
            }
            else
                e.ContextMenu.MenuItems.Add(m_SendToNavigator);
        }

		/// <summary>
		/// Maps a command state to visibility. Enabled shows an enabled item, NotSupported hides
		/// it, and any other state shows the item disabled.
		/// </summary>
		private void SetMenuItemState(MenuItem menu, CommandState state)
		{
			menu.Enabled = ( state == CommandState.Enabled );
			menu.Visible = ( state != CommandState.NotSupported );
		}

		/// <summary>
		/// The status starts as NotSupported, so a null target, or a target that leaves the status
		/// untouched, yields a hidden item.
		/// </summary>
		private CommandState QueryObjectCmdState( CommandKey cmdKey, ICommandTarget cmdTarget ) 
		{
			CommandStatus cmd = new CommandStatus( CommandState.NotSupported );
			if ( cmdTarget != null )
				cmdTarget.QueryState( cmdKey, null, ref cmd );
			return cmd.State;
		}
		#endregion UI Management

	    protected override bool ProcessKeyMessage(ref Message m)
        {
            return base.ProcessKeyMessage(ref m);
        }

	    /// <summary>
	    /// Returning false for Delete keeps the form's command-key handling, including menu
	    /// shortcuts, from acting on it. The focused control then receives Delete as an ordinary
	    /// key press.
	    /// </summary>
	    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	    {
            // Fix bug that deletes the document when removing in resource editor.
            if (keyData == Keys.Delete)
                return false;
            return base.ProcessCmdKey(ref msg, keyData);
        }

		#region Command Mangement

		/// <summary>
		/// Moves the tab's pane control into the navigator view. The control is removed from the
		/// tool window list and its pane is closed before it is inserted as a bar.
		/// </summary>
		private void OnSendToNavigator(object sender, EventArgs e)
		{
			// Assumes the tab's form is an MdiChildForm that hosts a pane; otherwise child or
			// its Pane is null and this throws.
			MdiChildForm child = m_ContextMenuForm as MdiChildForm;
			Control ctl = child.Pane.Control;
			RemoveToolWindow(ctl as IToolWindow);
			child.Pane.Close(true);
		    // A control can have only one parent, so it is detached from the closed pane before
		    // the navigator takes it.
		    ctl.Parent = null;
            UIServices.NavigatorView.InsertBar( ctl as IToolWindow );
		}

        /// <summary>
        /// Asks the core first and then each UI package in registration order. The first non-null
        /// window wins, and null is returned when none can create the id.
        /// </summary>
        protected override IToolWindow CreateToolWindow(Guid guid)
        {
            IToolWindow toolWindow = Artech.Core.UI.CoreBase.Core.CreateToolWindow(guid);
            if (toolWindow != null)
                return toolWindow;
            
            foreach (IGxPackage package in PackageManager.Manager.Packages)
            {
                if (package is IGxPackageUI)
                {
                    IToolWindow tw = (package as IGxPackageUI).CreateToolWindow(guid);
                    if (tw != null)
                        return tw;
                }
            }
            return null;
        }

		/// <summary>
		/// Windows yields only MdiChildWindow children, so other MDI children stay open. Its loop
		/// walks the array MdiChildren returns when the loop starts, so closing forms during the
		/// loop does not change which forms are visited.
		/// </summary>
		private void OnCloseAllButThis(object sender, EventArgs e)
		{
			// close all windows except the tab's
   			foreach(Object o in Windows)
			{
				if (o != m_ContextMenuForm)
					((Form)o).Close();
			}
		}

        /// <summary>
        /// Reverses OnFullScreen: it restores the border, control box and status bar, then restores
        /// each saved toolbar state and shows all dock panes. An exception is logged instead of
        /// raised, which can leave the window only partly restored.
        /// </summary>
        void OnRestore(object sender, EventArgs e)
        {
            try
            {
                m_FullScreen = false;
                this.FormBorderStyle = FormBorderStyle.Sizable;
                this.ControlBox = true;
                this.StatusBar.Visible = true;
                foreach (UltraToolbar toolbar in this.ToolBarManager.Toolbars)
                    if (!toolbar.IsMainMenuBar)
                        toolbar.Visible = (bool)m_ToolBarVisibility[toolbar.Key];
                this.DockManager.ShowAll();
            }
            catch (Exception ex)
            {
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Removes the border and control box, unpins docked panes and hides the status bar. It
        /// also hides every toolbar except the main menu bar, saving each one's visibility first so
        /// OnRestore can bring it back.
        /// </summary>
        private void OnFullScreen(object sender, EventArgs e)
        {
            m_FullScreen = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ControlBox = false;
            this.DockManager.UnpinAll();
            this.StatusBar.Visible = false;
            foreach (UltraToolbar toolbar in this.ToolBarManager.Toolbars)
                if (!toolbar.IsMainMenuBar)
                {
                    m_ToolBarVisibility[toolbar.Key] = toolbar.Visible;
                    toolbar.Visible = false;
                }
        }

		private void OnLocateInFolderView(object sender, EventArgs e)
		{
			// These handlers run only from the document-view context menu, so the cast expects the
			// tab's form to be an IDocumentView.
			KBObject kbo = ((IDocumentView)m_ContextMenuForm).Document.Object;
            UIServices.ModelTree.GetModelTree().SelectNodes(new Artech.Architecture.Common.Objects.KBObject[] { kbo }, true, true);
        }

        private void OnViewHistory(object sender, EventArgs e)
        {
            KBObject kbo = ((IDocumentView)m_ContextMenuForm).Document.Object;
            HistoryManager.Instance.Show(kbo);
        }

        /// <summary>
        /// Runs on the selected object. When the menu opened, the context menu made the tab's
        /// object the selection, so this acts on that tab. If the package is not a command target,
        /// nothing happens.
        /// </summary>
        private void OnBuild(object sender, EventArgs e)
        {
            ICommandTarget cmdTarget = PackageManager.Manager.GetPackage(UIPackageGuid.ElderenUI) as ICommandTarget;
            if (cmdTarget != null)
                cmdTarget.Exec(CommandKeys.ElderenUI.BuildSelectedObject);
        }

        /// <summary>
        /// Same pattern as OnBuild, using the rebuild command.
        /// </summary>
        private void OnRebuild(object sender, EventArgs e)
        {
            ICommandTarget cmdTarget = PackageManager.Manager.GetPackage(UIPackageGuid.ElderenUI) as ICommandTarget;
            if (cmdTarget != null)
                cmdTarget.Exec(CommandKeys.ElderenUI.RebuildSelectedObject);
        }

        /// <summary>
        /// Same pattern as OnBuild, using the run command.
        /// </summary>
        private void OnRun(object sender, EventArgs e)
        {
            ICommandTarget cmdTarget = PackageManager.Manager.GetPackage(UIPackageGuid.ElderenUI) as ICommandTarget;
            if (cmdTarget != null)
                cmdTarget.Exec(CommandKeys.ElderenUI.RunSelectedObject);
        }

        /// <summary>
        /// Same pattern as OnBuild, using the view navigation command.
        /// </summary>
        private void OnViewNavigation(object sender, EventArgs e)
        {
            ICommandTarget cmdTarget = PackageManager.Manager.GetPackage(UIPackageGuid.ElderenUI) as ICommandTarget;
            if (cmdTarget != null)
                cmdTarget.Exec(CommandKeys.ElderenUI.ViewNavigation);
        }

        private void OnReferences(object sender, EventArgs e)
        {
            KBObject kbo = ((IDocumentView)m_ContextMenuForm).Document.Object;
            UIServices.CallBrowser.ShowObjectReferences(kbo);
        }

        /// <summary>
        /// Copies the tab's object through the objects service. When the document has no object,
        /// nothing happens.
        /// </summary>
        private void OnSaveAs(object sender, EventArgs e)
        {
            KBObject kbo = ((IDocumentView)m_ContextMenuForm).Document.Object;
            if (kbo != null)
                UIServices.Objects.Copy(kbo);
        }

		/// <summary>
		/// Lazily yields the MDI children that are MdiChildWindow instances, skipping any other
		/// form.
		/// </summary>
		public System.Collections.Generic.IEnumerable<MdiChildWindow> Windows
		{
			get
			{
				foreach (Form child in this.MdiChildren)
				{
					MdiChildWindow mdiChildWindow = child as MdiChildWindow;
					if (mdiChildWindow != null)
						yield return mdiChildWindow;
				}
			}
		}
		/// <summary>
		/// Yields targets in order: this window; the focused dock pane control if it is a target,
		/// otherwise the edition translator; the active tab's document control; then the tab form
		/// or a focused form inside a form container; and finally the translator again. For
		/// example, with no focused pane and a plain tab form that lacks focus, the yields are this
		/// window, the translator, the document control and the translator.
		/// </summary>
		public System.Collections.Generic.IEnumerable<ICommandTarget> CurrentChainOfCommand()
		{
			ICommandTarget result = this;
			yield return result;

			if (dockManager.ActivePane != null && dockManager.ActivePane.Control is ICommandTarget &&
			dockManager.ActivePane.Control.ContainsFocus)
			{
				Control ctl = dockManager.ActivePane.Control;
				result = ctl as ICommandTarget;
			}
			else
				result = EditionCommands.Translator();
			yield return result;

			if (tabbedMdiManager.ActiveTab != null && tabbedMdiManager.ActiveTab.Form.Controls.Count > 0 
				&& tabbedMdiManager.ActiveTab.Form.Controls[0].Controls.Count > 0 
				&& tabbedMdiManager.ActiveTab.Form.Controls[0].Controls[0] is ICommandTarget )
			{
				result = tabbedMdiManager.ActiveTab.Form.Controls[0].Controls[0] as ICommandTarget;
				yield return result;
			}
			// The form-container search below is the else branch of this test. It runs only when
			// the tab form was not yielded here.
			if (tabbedMdiManager.ActiveTab != null && ( tabbedMdiManager.ActiveTab.Form is ICommandTarget )
				&& (tabbedMdiManager.ActiveTab.Form.ContainsFocus || ToolbarContainsFocus))
			{
				Control ctl = tabbedMdiManager.ActiveTab.Form;
				result = ctl as ICommandTarget;
				yield return result;
			}
			else

			
			if ( ActiveControl is IFormContainer )
			{
				foreach ( Form form in ( ActiveControl as IFormContainer ).Forms )
				{
					if ( form.ContainsFocus && form.ActiveControl is ICommandTarget )
					{
						result = form.ActiveControl as ICommandTarget;
						yield return result;
						// Only the first focused form in the container contributes a target.
						break;
					}
				}
			}
			result = EditionCommands.Translator();
			yield return result;
		}

		/// <summary>
		/// Returns the command target of the UI package registered under the id. CoreBase.Core is
		/// returned for the Core id only when no UI package is found under it; a UI package that
		/// has no target yields null.
		/// </summary>
		public ICommandTarget GetPackage(Guid idPackage)
		{
			IGxPackageUI packageUI = PackageManager.Manager.GetPackage(idPackage) as IGxPackageUI;
			if (packageUI != null)
			{
				ICommandTarget result = packageUI.GetCommandTarget();
				if (result != null)
					return result;
			}
			else if (idPackage == UIPackageGuid.Core)
				return CoreBase.Core;
			return null;
		}

		/// <summary>
		/// Answers only the keys registered in commandDelegator and returns false for any other
		/// key.
		/// </summary>
		public bool Exec(CommandKey cmdKey, params object[] parameters)
		{
			if( commandDelegator.Exec( cmdKey, parameters ) )
				return true;
			return false;
		}

		public bool QueryState(CommandKey cmdKey, ICommandAdapter adap, ref CommandStatus status)
		{
			if ( commandDelegator.QueryState( cmdKey, adap, ref status ) )
				return true;
			return false;
		}

		/// <summary>
		/// Switches between tabbed and plain MDI documents by flipping the tab manager's Enabled
		/// flag.
		/// </summary>
		bool HandleTabbedDocuments(params object[] parameters)
		{
			tabbedMdiManager.Enabled = !tabbedMdiManager.Enabled;
			return true;
		}

		/// <summary>
		/// The dialog is modal and is disposed as soon as it closes.
		/// </summary>
		bool HandleAbout(params object[] parameters)
		{
			HelpAbout about = new HelpAbout();
			about.ShowDialog();
			about.Dispose();
			return true;
		}

		/// <summary>
		/// Always enabled. While tabs are on, the item is checked and its text offers multiple
		/// documents; while they are off, it is unchecked and offers tabbed documents.
		/// </summary>
		bool HandleUpdateTabbedDocuments( ICommandAdapter adap, ref CommandStatus status )
		{
			status.State = CommandState.Enabled;
			status.Checked=tabbedMdiManager.Enabled;
			status.Text = tabbedMdiManager.Enabled ? Elderen.Win.Resources.Messages.ShowMultipleDocuments : Elderen.Win.Resources.Messages.ShowTabbedDocuments;
			return true;
		}
		#endregion // Command Management

		
		#region ToolWindows
        public IToolWindow CreateTool(Guid toolKey)
        {
            IToolWindow toolWindow = UIServices.ToolWindows.CreateToolWindow(toolKey);
            return toolWindow;
        }
		/// <summary>
		/// Dock panes are keyed by the id's string form. A pane whose control is not a tool window
		/// falls through to the navigator search, and window stays null when neither place has the
		/// id.
		/// </summary>
		public bool TryGetToolWindow(Guid toolWindowId, out IToolWindow window)
	    {
			window = null;

			// first look in UltraWinDock
			DockableControlPane pane = dockManager.PaneFromKey(toolWindowId.ToString()) as DockableControlPane;
			if (pane != null && pane.Control is IToolWindow)
			{
				window = pane.Control as IToolWindow;
				return true;
			}

			// and in navigator view
			foreach (IToolWindow toolWnd in UIServices.NavigatorView.ToolWindows)
			{
				if (toolWnd.Id.Equals(toolWindowId))
				{
					window = toolWnd;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Docked tool windows come first, followed by the navigator's bars.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IToolWindow> ToolWindows
		{
			get
			{
				foreach (DockableControlPane pane in dockManager.ControlPanes)
				{
					if (pane.Control is IToolWindow)
						yield return pane.Control as IToolWindow;
				}
				foreach (IToolWindow tw in UIServices.NavigatorView.ToolWindows)
				{
					yield return tw;
				}
			}
		}

		/// <summary>
		/// A window held as a navigator bar is selected there, and the navigator pane is shown
		/// instead. That case returns true whatever the base call returns.
		/// </summary>
		public override bool ShowToolWindow(Guid toolWindowId, bool focus)
	    {
            if (UIServices.NavigatorView.SelectBar(toolWindowId))
            {
                base.ShowToolWindow(ToolWindowsGuid.NavigatorView, focus);
                return true;
            }
			return base.ShowToolWindow(toolWindowId, focus);
		}

		/// <summary>
		/// Navigator bars are selected in place. Only other ids reach the base implementation.
		/// </summary>
		public override bool SelectToolWindow(Guid toolWindowId)
	    {
			if (UIServices.NavigatorView.SelectBar(toolWindowId))	
			{
				return true;
			}
			return base.SelectToolWindow(toolWindowId);
		}

		/// <summary>
		/// A navigator bar with this id is removed from the navigator. Other ids are closed by the
		/// base implementation.
		/// </summary>
		public override bool CloseToolWindow(Guid toolWindowId)
	    {
			foreach(IToolWindow tw in UIServices.NavigatorView.ToolWindows)
			{
				if (tw.Id.Equals(toolWindowId))
				{
					UIServices.NavigatorView.RemoveBar(tw);
					return true;
				}
			}
			return base.CloseToolWindow(toolWindowId);
		}

        /// <summary>
        /// The navigator's default bars are never written to the saved layout.
        /// </summary>
        protected override bool ShouldSerializeToolWindow(IToolWindow toolWindow)
        {
            if (UIServices.NavigatorView.IsNavigatorDefaultBar(toolWindow.Id))
                return false;
            return base.ShouldSerializeToolWindow(toolWindow);
        }
		#endregion
        
        /// <summary>
        /// The IMainWindow members below forward to the base class's members of the same name.
        /// </summary>
        void IMainWindow.AddStatusBar(IStatusBar bar)
        {
            base.AddStatusBar(bar);
        }

        void IMainWindow.AddWindowAndShow(MdiChildWindow window)
        {
            base.AddWindowAndShow(window);
        }

        void IMainWindow.CloseCurrentTab()
        {
            base.CloseCurrentTab();
        }

        void IMainWindow.AddToolWindow(IToolWindow toolWnd, ToolDockedLocation loc)
        {
            base.AddToolWindow(toolWnd, loc);
        }

        void IMainWindow.AddMdiToolWindow(IToolWindow toolWindow)
        {
            base.AddMdiToolWindow(toolWindow);
        }

        void IMainWindow.AddMdiToolWindow(IToolWindow toolWindow, bool toolBox)
        {
            base.AddMdiToolWindow(toolWindow, toolBox);
        }

        void IMainWindow.Close()
        {
            base.Close();
        }

        /// <summary>
        /// Runs the delegate on the window's thread and waits for it to finish, returning its
        /// result.
        /// </summary>
        object IMainWindow.Invoke(Delegate method)
        {
            return base.Invoke(method);
        }

        MenuManager IMainWindow.Menu
        {
            get { return base.Menu; }
        }

        GxStatusBar IMainWindow.StatusBar
        {
            get { return base.StatusBar; }
        }

        Form IMainWindow.ActiveMdiChild
        {
            get { return base.ActiveMdiChild; }
        }
	}
}
