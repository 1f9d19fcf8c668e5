/*
 * Runs a Windows Forms utility that shows the licences a licence server reports, and that can
 * instead open server configuration, activate silently or show the last unlock code when
 * command-line switches ask for it. Main parses the switches and either takes one of those command
 * paths or runs the form. In the form, RefreshListBox starts a background thread whose GetServer
 * call gathers everything into a CachedLicServerState. ProcessServerResult then runs on the UI
 * thread through BeginInvoke, caches that state and redraws the four list views only when the
 * server's boot GUID or version changed. A refresh timer repeats this at a rate kept in the
 * registry, and errors pass through HandleException, which either shows a message box or writes
 * the exit code and a log file.
 */
namespace Galtarix.SAL.Client.LicenseUtility
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Threading;
	using System.Windows.Forms;
	using System.Resources;
	using System.Globalization;
	using System.Diagnostics;
	using System.IO;
	using Galtarix.SAL.Inf;
	using Galtarix.SAL.Client.Constants;
	using Galtarix.SAL.Common;
	using ACLicInf;
	using KSALicClnt;
	using Galtarix.Licensing;
	using Microsoft.Win32;
	
	/// <summary>
	/// Holds one SALicClientConnection for its lifetime, which is created on load or by a command
	/// path and disposed on closing. Both the UI thread and the background refresh thread use that
	/// connection.
	/// </summary>
	public class LicenseUtilityForm : LicenseForm
	{
		private SALicClientConnection m_oSALicClient;
		/// <summary>
		/// Seconds between automatic refreshes. A value of 0 turns them off, and RefreshTimer
		/// resets anything outside 0 to 3600 to 60.
		/// </summary>
		private decimal m_decRefreshRateInSeconds;
		/// <summary>
		/// Set whenever a refresh is drawn or the rate is applied; the elapsed-time timer counts
		/// from this moment.
		/// </summary>
		private DateTime m_oLastRefreshTime;
		/// <summary>
		/// Boot GUID of the last answer; together with m_nLastVersion it decides whether
		/// ProcessServerResult rebuilds the lists.
		/// </summary>
		private string m_strLastBootGUID;
		private string m_strStatusReady;
		private string m_strStatusRefreshing;
		private string m_strStationLicensedCopy;
		/// <summary>
		/// Becomes true after the first successful Init in GetServer, so later refreshes skip Init
		/// and reuse the same connection.
		/// </summary>
		private bool m_bConnected;
		/// <summary>
		/// Holds only the most recent refresh thread; TryBgConnect overwrites it without waiting
		/// for an earlier one.
		/// </summary>
		private Thread m_oBackgroundThread;
		/// <summary>
		/// Last state handed to ProcessServerResult, kept even when it carries a connection error.
		/// It is null until the first answer arrives, and the activate dialog and the show-expired
		/// toggle both read it.
		/// </summary>
		private CachedLicServerState m_CachedLicState;
		/// <summary>
		/// Non-null only while a refresh started by RefreshListBox is waiting for its answer.
		/// </summary>
		private TimerPair m_oPausedTimers;
		private SplashForm m_oSplash;
		/// <summary>
		/// Server name taken from the command line; null makes GetServer use the client's default
		/// server.
		/// </summary>
		public string SpecificServerForBgThread;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.Timer m_oRefreshTimer;
		private System.Windows.Forms.StatusBarPanel StatusBarSN;
		private System.Windows.Forms.StatusBarPanel ApplicationStatus;
		private System.Windows.Forms.StatusBarPanel StatusBarTime;
		private System.Windows.Forms.MenuItem menuItemRefreshRate;
		private System.Windows.Forms.MenuItem menuItemRefresh;
		private System.Windows.Forms.MenuItem menuItemActivate;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Timer m_oETATimer;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemHelpTopics;
		private System.Windows.Forms.MenuItem menuItemSeparator;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.StatusBarPanel StatusBarServer;
		private System.Windows.Forms.MenuItem menuItemServerConfig;
		private System.Windows.Forms.TabControl licenseTabControl;
		private System.Windows.Forms.TabPage licensesTabPage;
		private System.Windows.Forms.Splitter licensesSplitter;
		private System.Windows.Forms.ListView volumeListView;
		private System.Windows.Forms.ColumnHeader volumeNameColumnHeader;
		private System.Windows.Forms.ColumnHeader volumeAvailableColumnHeader;
		private System.Windows.Forms.ColumnHeader volumeFullCountColumnHeader;
		private System.Windows.Forms.ColumnHeader volumeExpiresColumnHeader;
		private System.Windows.Forms.ColumnHeader volumeRenewalColumnHeader;
		private System.Windows.Forms.ListView featureListView;
		private System.Windows.Forms.ColumnHeader featureNameColumnHeader;
		private System.Windows.Forms.ColumnHeader featureAvailableColumnHeader;
		private System.Windows.Forms.ColumnHeader featureMaxColumnHeader;
		private System.Windows.Forms.ColumnHeader featureExpirationColumnHeader;
		private System.Windows.Forms.ListView systemListView;
		private System.Windows.Forms.ColumnHeader systemNameColumnHeader;
		private System.Windows.Forms.ColumnHeader systemExpirationColumnHeader;
		private System.Windows.Forms.TabPage stationsTabPage;
		private System.Windows.Forms.ListView connectedStationLicenses;
		private System.Windows.Forms.ColumnHeader stationMachineColumnHeader;
		private System.Windows.Forms.ColumnHeader stationSessionColumnHeader;
		private System.Windows.Forms.ColumnHeader stationInstanceColumnHeader;
		private System.Windows.Forms.ColumnHeader stationUnitsColumnHeader;
		private System.Windows.Forms.ColumnHeader stationLicenseColumnHeader;
		private System.Windows.Forms.ColumnHeader stationTypeColumnHeader;
		private System.Windows.Forms.ColumnHeader volumeStartDateColumnHeader;
		private System.Windows.Forms.ColumnHeader featureStartDateColumnHeader;
		private System.Windows.Forms.ColumnHeader systemStartDateColumnHeader;
		private System.Windows.Forms.MenuItem menuItemDisplayExpired;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Starting at -1, and with the boot GUID starting at null, the first answer redraws unless
		/// the server reports exactly those values.
		/// </summary>
		private int m_nLastVersion = -1;

		public LicenseUtilityForm()
			: base()
		{
			InitializeComponent();
			
			// Runs once InitializeComponent has created every control and applied its resources.
			ReplaceProductTokens();
		}

		/// <summary>
		/// The container holds the main menu and both timers; the licence client is disposed in the
		/// Closing handler instead.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each control's text and layout come from the form's resource file through
		/// ApplyResources. The refresh timer is wired here but left disabled; RefreshTimer enables
		/// it and replaces its 1000 ms interval. The elapsed-time timer starts enabled with the
		/// default 100 ms interval, so its display updates about ten times a second.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseUtilityForm));
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.ApplicationStatus = new System.Windows.Forms.StatusBarPanel();
			this.StatusBarSN = new System.Windows.Forms.StatusBarPanel();
			this.StatusBarServer = new System.Windows.Forms.StatusBarPanel();
			this.StatusBarTime = new System.Windows.Forms.StatusBarPanel();
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemActivate = new System.Windows.Forms.MenuItem();
			this.menuItemServerConfig = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemRefreshRate = new System.Windows.Forms.MenuItem();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpTopics = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.m_oRefreshTimer = new System.Windows.Forms.Timer(this.components);
			this.m_oETATimer = new System.Windows.Forms.Timer(this.components);
			this.mainPanel = new System.Windows.Forms.Panel();
			this.licenseTabControl = new System.Windows.Forms.TabControl();
			this.licensesTabPage = new System.Windows.Forms.TabPage();
			this.licensesSplitter = new System.Windows.Forms.Splitter();
			this.volumeListView = new System.Windows.Forms.ListView();
			this.volumeNameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.volumeAvailableColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.volumeFullCountColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.volumeStartDateColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.volumeExpiresColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.volumeRenewalColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.featureListView = new System.Windows.Forms.ListView();
			this.featureNameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.featureAvailableColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.featureMaxColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.featureStartDateColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.featureExpirationColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.systemListView = new System.Windows.Forms.ListView();
			this.systemNameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.systemStartDateColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.systemExpirationColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stationsTabPage = new System.Windows.Forms.TabPage();
			this.connectedStationLicenses = new System.Windows.Forms.ListView();
			this.stationLicenseColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stationMachineColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stationSessionColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stationInstanceColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stationUnitsColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stationTypeColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.menuItemDisplayExpired = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.ApplicationStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarSN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarServer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarTime)).BeginInit();
			this.mainPanel.SuspendLayout();
			this.licenseTabControl.SuspendLayout();
			this.licensesTabPage.SuspendLayout();
			this.stationsTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			resources.ApplyResources(this.statusBar, LicenseStrings.Decode("ᓋᓊᓛᒼᓝᓊᓝᓞᓜ"));
			this.statusBar.Name = LicenseStrings.Decode("ᓋᓊᓛᒼᓝᓊᓝᓞᓜ");
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.ApplicationStatus,
				this.StatusBarSN,
				this.StatusBarServer,
				this.StatusBarTime});
			this.statusBar.ShowPanels = true;
			this.statusBar.DoubleClick += new System.EventHandler(this.StatusBar_DoubleClick);
			// 
			// ApplicationStatus
			// 
			this.ApplicationStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.ApplicationStatus.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			resources.ApplyResources(this.ApplicationStatus, LicenseStrings.Decode("ᓜᓝᓊᓝᓞᓜᒫᓊᓛᒱᓎᓕᓙ"));
			// 
			// StatusBarSN
			// 
			this.StatusBarSN.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			resources.ApplyResources(this.StatusBarSN, LicenseStrings.Decode("ᓜᓝᓊᓝᓞᓜᒼᓢᓜᒼᒷ"));
			// 
			// StatusBarServer
			// 
			resources.ApplyResources(this.StatusBarServer, LicenseStrings.Decode("ᓜᓝᓊᓝᓞᓜᒪᓌᓝᓒᓟᓎᒼᓎᓛᓟᓎᓛ"));
			// 
			// StatusBarTime
			// 
			resources.ApplyResources(this.StatusBarTime, LicenseStrings.Decode("ᓜᓝᓊᓝᓞᓜᒽᓒᓖᓎᓛ"));
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemFile,
				this.menuItemView,
				this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemActivate,
				this.menuItemServerConfig,
				this.menuItemExit});
			resources.ApplyResources(this.menuItemFile, LicenseStrings.Decode("ᓖᓗᓞᒯᓒᓕᓎ"));
			// 
			// menuItemActivate
			// 
			resources.ApplyResources(this.menuItemActivate, LicenseStrings.Decode("ᓖᓎᓗᓞᒪᓌᓝᓒᓟᓊᓝᓎ"));
			this.menuItemActivate.Index = 0;
			this.menuItemActivate.Click += new System.EventHandler(this.ActivateButton_Click);
			// 
			// menuItemServerConfig
			// 
			this.menuItemServerConfig.Index = 1;
			resources.ApplyResources(this.menuItemServerConfig, LicenseStrings.Decode("ᓖᓎᓗᓞᒲᓝᓎᓖᒚ"));
			this.menuItemServerConfig.Click += new System.EventHandler(this.SoftwareConfigurationButton_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 2;
			resources.ApplyResources(this.menuItemExit, LicenseStrings.Decode("ᓖᓗᓞᒮᓡᓒᓝ"));
			this.menuItemExit.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 1;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemRefreshRate,
				this.menuItemRefresh,
				this.menuItemDisplayExpired});
			resources.ApplyResources(this.menuItemView, LicenseStrings.Decode("ᓖᓗᓞᒿᓒᓎᓠ"));
			// 
			// menuItemRefreshRate
			// 
			resources.ApplyResources(this.menuItemRefreshRate, LicenseStrings.Decode("ᓖᓗᓞᒻᓎᓏᓛᓎᓜᓑᒻᓊᓝᓎ"));
			this.menuItemRefreshRate.Index = 0;
			this.menuItemRefreshRate.Click += new System.EventHandler(this.SetTimeButton_Click);
			// 
			// menuItemRefresh
			// 
			resources.ApplyResources(this.menuItemRefresh, LicenseStrings.Decode("ᓖᓎᓗᓞᒻᓎᓏᓛᓎᓜᓑ"));
			this.menuItemRefresh.Index = 1;
			this.menuItemRefresh.Click += new System.EventHandler(this.RefreshButton_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 2;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemHelpTopics,
				this.menuItemSeparator,
				this.menuItemAbout});
			resources.ApplyResources(this.menuItemHelp, LicenseStrings.Decode("ᓖᓗᓞᒱᓎᓕᓙ"));
			// 
			// menuItemHelpTopics
			// 
			this.menuItemHelpTopics.Index = 0;
			resources.ApplyResources(this.menuItemHelpTopics, LicenseStrings.Decode("ᓖᓗᓞᒱᓎᓕᓙᒽᓘᓙᓒᓌᓜ"));
			this.menuItemHelpTopics.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// menuItemSeparator
			// 
			this.menuItemSeparator.Index = 1;
			resources.ApplyResources(this.menuItemSeparator, LicenseStrings.Decode("ᓖᓗᓞᒼᓎᓙᓊᓛᓊᓝᓘᓛᒚ"));
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 2;
			resources.ApplyResources(this.menuItemAbout, LicenseStrings.Decode("ᓖᓗᓞᒱᓎᓕᓙᒪᓋᓘᓞᓝ"));
			this.menuItemAbout.Click += new System.EventHandler(this.AboutButton_Click);
			// 
			// m_oRefreshTimer
			// 
			this.m_oRefreshTimer.Interval = 1000;
			this.m_oRefreshTimer.Tick += new System.EventHandler(this.RefreshTimer_Tick);
			// 
			// m_oETATimer
			// 
			this.m_oETATimer.Enabled = true;
			this.m_oETATimer.Tick += new System.EventHandler(this.RefreshETATimer_Tick);
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.licenseTabControl);
			resources.ApplyResources(this.mainPanel, LicenseStrings.Decode("ᓙᓊᓗᓎᓕᒚ"));
			this.mainPanel.Name = LicenseStrings.Decode("ᓙᓊᓗᓎᓕᒚ");
			// 
			// licenseTabControl
			// 
			this.licenseTabControl.Controls.Add(this.licensesTabPage);
			this.licenseTabControl.Controls.Add(this.stationsTabPage);
			resources.ApplyResources(this.licenseTabControl, LicenseStrings.Decode("ᓝᓊᓋᒬᓘᓗᓝᓛᓘᓕᒚ"));
			this.licenseTabControl.Name = LicenseStrings.Decode("ᓝᓊᓋᒬᓘᓗᓝᓛᓘᓕᒚ");
			this.licenseTabControl.SelectedIndex = 0;
			// 
			// licensesTabPage
			// 
			this.licensesTabPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.licensesTabPage.Controls.Add(this.licensesSplitter);
			this.licensesTabPage.Controls.Add(this.volumeListView);
			this.licensesTabPage.Controls.Add(this.featureListView);
			this.licensesTabPage.Controls.Add(this.systemListView);
			resources.ApplyResources(this.licensesTabPage, LicenseStrings.Decode("ᓝᓊᓋᒹᓊᓐᓎᒵᓒᓌᓎᓗᓜᓎᓜ"));
			this.licensesTabPage.Name = LicenseStrings.Decode("ᓝᓊᓋᒹᓊᓐᓎᒵᓒᓌᓎᓗᓜᓎᓜ");
			this.licensesTabPage.UseVisualStyleBackColor = true;
			// 
			// licensesSplitter
			// 
			this.licensesSplitter.Cursor = System.Windows.Forms.Cursors.HSplit;
			resources.ApplyResources(this.licensesSplitter, LicenseStrings.Decode("ᓜᓙᓕᓒᓝᓝᓎᓛᒛ"));
			this.licensesSplitter.Name = LicenseStrings.Decode("ᓜᓙᓕᓒᓝᓝᓎᓛᒛ");
			this.licensesSplitter.TabStop = false;
			// 
			// volumeListView
			// 
			resources.ApplyResources(this.volumeListView, LicenseStrings.Decode("ᓕᓟᓠᒿᓘᓕᓞᓖᓎᒵᓒᓌᓎᓗᓜᓎᓜ"));
			this.volumeListView.AccessibleRole = System.Windows.Forms.AccessibleRole.List;
			this.volumeListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.volumeNameColumnHeader,
				this.volumeAvailableColumnHeader,
				this.volumeFullCountColumnHeader,
				this.volumeStartDateColumnHeader,
				this.volumeExpiresColumnHeader,
				this.volumeRenewalColumnHeader});
			this.volumeListView.FullRowSelect = true;
			this.volumeListView.GridLines = true;
			this.volumeListView.HideSelection = false;
			this.volumeListView.Name = LicenseStrings.Decode("ᓕᓟᓠᒿᓘᓕᓞᓖᓎᒵᓒᓌᓎᓗᓜᓎᓜ");
			this.volumeListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.volumeListView.UseCompatibleStateImageBehavior = false;
			this.volumeListView.View = System.Windows.Forms.View.Details;
			resources.ApplyResources(this.volumeNameColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒿᓘᓕᓞᓖᓎ"));
			resources.ApplyResources(this.volumeAvailableColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒿᓘᓕᓞᓖᓎᒪᓟᓊᓒᓕᓊᓋᓕᓎ"));
			resources.ApplyResources(this.volumeFullCountColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒯᓞᓕᓕᒬᓘᓞᓗᓝ"));
			resources.ApplyResources(this.volumeStartDateColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒼᓝᓊᓛᓝᒭᓊᓝᓎ"));
			resources.ApplyResources(this.volumeExpiresColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒮᓡᓙᓒᓛᓎᓍ"));
			resources.ApplyResources(this.volumeRenewalColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒻᓎᓗᓎᓠᓊᓕ"));
			// 
			// featureListView
			// 
			resources.ApplyResources(this.featureListView, LicenseStrings.Decode("ᓕᓟᓠᒯᓎᓊᓝᓞᓛᓎᒵᓒᓌᓎᓗᓜᓎᓜ"));
			this.featureListView.AccessibleRole = System.Windows.Forms.AccessibleRole.List;
			this.featureListView.AutoArrange = false;
			this.featureListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.featureNameColumnHeader,
				this.featureAvailableColumnHeader,
				this.featureMaxColumnHeader,
				this.featureStartDateColumnHeader,
				this.featureExpirationColumnHeader});
			this.featureListView.FullRowSelect = true;
			this.featureListView.GridLines = true;
			this.featureListView.HideSelection = false;
			this.featureListView.Name = LicenseStrings.Decode("ᓕᓟᓠᒯᓎᓊᓝᓞᓛᓎᒵᓒᓌᓎᓗᓜᓎᓜ");
			this.featureListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.featureListView.UseCompatibleStateImageBehavior = false;
			this.featureListView.View = System.Windows.Forms.View.Details;
			resources.ApplyResources(this.featureNameColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒵᓒᓌᓎᓗᓜᓎ"));
			resources.ApplyResources(this.featureAvailableColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒪᓟᓊᓒᓕᓊᓋᓕᓎ"));
			resources.ApplyResources(this.featureMaxColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒶᓊᓡ"));
			resources.ApplyResources(this.featureStartDateColumnHeader, LicenseStrings.Decode("ᓑᓛᓍᒼᓝᓊᓝᓒᓘᓗᒼᓝᓊᓛᓝᒭᓊᓝᓎ"));
			resources.ApplyResources(this.featureExpirationColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒮᓡᓙᓒᓛᓊᓝᓒᓘᓗᒭᓊᓝᓎ"));
			// 
			// systemListView
			// 
			resources.ApplyResources(this.systemListView, LicenseStrings.Decode("ᓕᓟᓠᒼᓢᓜᓝᓎᓖᒵᓒᓌᓎᓗᓜᓎᓜ"));
			this.systemListView.AccessibleRole = System.Windows.Forms.AccessibleRole.List;
			this.systemListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.systemNameColumnHeader,
				this.systemStartDateColumnHeader,
				this.systemExpirationColumnHeader});
			this.systemListView.FullRowSelect = true;
			this.systemListView.GridLines = true;
			this.systemListView.HideSelection = false;
			this.systemListView.Name = LicenseStrings.Decode("ᓕᓟᓠᒼᓢᓜᓝᓎᓖᒵᓒᓌᓎᓗᓜᓎᓜ");
			this.systemListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.systemListView.UseCompatibleStateImageBehavior = false;
			this.systemListView.View = System.Windows.Forms.View.Details;
			resources.ApplyResources(this.systemNameColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒼᓢᓜᓝᓎᓖᒵᓒᓌᓎᓗᓜᓎ"));
			resources.ApplyResources(this.systemStartDateColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒼᓢᓜᒼᓝᓊᓛᓝᒭᓊᓝᓎ"));
			resources.ApplyResources(this.systemExpirationColumnHeader, LicenseStrings.Decode("ᓑᓍᓛᒼᓢᓜᒮᓡᓙᓒᓛᓊᓝᓒᓘᓗ"));
			// 
			// stationsTabPage
			// 
			this.stationsTabPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.stationsTabPage.Controls.Add(this.connectedStationLicenses);
			resources.ApplyResources(this.stationsTabPage, LicenseStrings.Decode("ᓝᓊᓋᒹᓊᓐᓎᒼᓝᓊᓝᓒᓘᓗᓜ"));
			this.stationsTabPage.Name = LicenseStrings.Decode("ᓝᓊᓋᒹᓊᓐᓎᒼᓝᓊᓝᓒᓘᓗᓜ");
			this.stationsTabPage.UseVisualStyleBackColor = true;
			// 
			// connectedStationLicenses
			// 
			this.connectedStationLicenses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.stationLicenseColumnHeader,
				this.stationMachineColumnHeader,
				this.stationSessionColumnHeader,
				this.stationInstanceColumnHeader,
				this.stationUnitsColumnHeader,
				this.stationTypeColumnHeader});
			resources.ApplyResources(this.connectedStationLicenses, LicenseStrings.Decode("ᓕᓟᓠᒬᓞᓛᓛᓎᓗᓝᒼᓝᓊᓝᓒᓘᓗᓜ"));
			this.connectedStationLicenses.FullRowSelect = true;
			this.connectedStationLicenses.HideSelection = false;
			this.connectedStationLicenses.MultiSelect = false;
			this.connectedStationLicenses.Name = LicenseStrings.Decode("ᓕᓟᓠᒬᓞᓛᓛᓎᓗᓝᒼᓝᓊᓝᓒᓘᓗᓜ");
			this.connectedStationLicenses.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.connectedStationLicenses.UseCompatibleStateImageBehavior = false;
			this.connectedStationLicenses.View = System.Windows.Forms.View.Details;
			resources.ApplyResources(this.stationLicenseColumnHeader, LicenseStrings.Decode("ᓌᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒵᓒᓌᓎᓗᓜᓎ"));
			resources.ApplyResources(this.stationMachineColumnHeader, LicenseStrings.Decode("ᓌᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒼᓝᓊᓝᓒᓘᓗ"));
			resources.ApplyResources(this.stationSessionColumnHeader, LicenseStrings.Decode("ᓌᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒼᓎᓜᓜᓒᓘᓗ"));
			resources.ApplyResources(this.stationInstanceColumnHeader, LicenseStrings.Decode("ᓌᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒲᓗᓜᓝᓊᓗᓌᓎ"));
			resources.ApplyResources(this.stationUnitsColumnHeader, LicenseStrings.Decode("ᓌᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒾᓗᓒᓝᓜ"));
			resources.ApplyResources(this.stationTypeColumnHeader, LicenseStrings.Decode("ᓌᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒽᓢᓙᓎ"));
			// 
			// menuItemDisplayExpired
			// 
			this.menuItemDisplayExpired.Index = 2;
			resources.ApplyResources(this.menuItemDisplayExpired, LicenseStrings.Decode("ᓖᓗᓞᒼᓑᓘᓠᒮᓡᓙᓒᓛᓎᓍᒽᓎᓛᓖᓜ"));
			this.menuItemDisplayExpired.Click += new System.EventHandler(this.menuItemDisplayExpired_Click);
			// 
			// LicenseUtilityForm
			// 
			resources.ApplyResources(this, LicenseStrings.Decode("ᒍᓝᓑᓒᓜ"));
			this.Controls.Add(this.mainPanel);
			this.Controls.Add(this.statusBar);
			this.Menu = this.mainMenu;
			this.Name = LicenseStrings.Decode("ᒵᓒᓌᓎᓗᓜᓎᒾᓝᓒᓕᓒᓝᓢᒯᓘᓛᓖ");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.LicenseUtilityForm_Closing);
			this.Load += new System.EventHandler(this.LicenseUtilityForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProgramHelpButton_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.ApplicationStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarSN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarServer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarTime)).EndInit();
			this.mainPanel.ResumeLayout(false);
			this.licenseTabControl.ResumeLayout(false);
			this.licensesTabPage.ResumeLayout(false);
			this.stationsTabPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Set by a command switch; in the code here it only keeps the splash from appearing on
		/// load.
		/// </summary>
		private static bool s_bCommandNoGUI = false;
		/// <summary>
		/// Path from a command switch. When it is empty, LogStatusToLogFile sets only the exit code
		/// and writes no file.
		/// </summary>
		private static string s_strCommandLogFile = "";
		
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		private static void Main(string[] cmdArgs)
		{
			System.Windows.Forms.Application.EnableVisualStyles();

			// The form is built before parsing so it can serve as the default dialog owner and
			// receive the server name for later background refreshes.
			LicenseUtilityForm NewLUtilForm = new LicenseUtilityForm();
			// With no arguments the form simply runs.
			if (cmdArgs.Length != 0)
			{
				bool bCommandSoftwareActivation = false;
				bool bCommandServerConfig = false;
				string strCommandConsumerName = "";
				string strCommandVendorPassPhrase = "";
				string strSpecificServer = null;
				bool bDisplayValidLicenses = false;
				bool bCommandConsumerName = false;
				bool bCommandVendorPassPhrase = false;
				bool bQuickActivate = false;
				IWin32Window oOwner = NewLUtilForm;
				// Each option is compared case-insensitively against two encoded spellings.
				// Options that carry a value use StartsWith and take the text after the first
				// separator token, so the value may itself contain that token. Unknown arguments
				// are ignored, and a repeated option overwrites the earlier value.
				for (int i = 0; i<cmdArgs.Length; i++)
				{
					string strCommand = cmdArgs[i];
					if (string.Compare(strCommand, LicenseStrings.Decode("ᒘᓊ"), true) == 0 
						|| string.Compare(strCommand, LicenseStrings.Decode("ᒖᓊ"), true) == 0)
					{
						bCommandSoftwareActivation = true;
					}
					else if (string.Compare(strCommand, LicenseStrings.Decode("ᒘᓌᓘᓗᓏᓒᓐ"), true) == 0
						|| string.Compare(strCommand, LicenseStrings.Decode("ᒖᓌᓘᓗᓏᓒᓐ"), true) == 0)
					{
						bCommandServerConfig = true;
					}
					else if (strCommand.StartsWith(LicenseStrings.Decode("ᒘᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒦ"), StringComparison.CurrentCultureIgnoreCase)
						|| strCommand.StartsWith(LicenseStrings.Decode("ᒖᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒦ"), StringComparison.CurrentCultureIgnoreCase))
					{
						int idx = strCommand.IndexOf( LicenseStrings.Decode("ᒦ") );
						strCommandConsumerName = strCommand.Substring( idx+1 );
						bCommandConsumerName = true;
					}
					else if (strCommand.StartsWith(LicenseStrings.Decode("ᒘᒹᓛᓘᓍᓞᓌᓝᒬᓘᓍᓎᒦ"), StringComparison.CurrentCultureIgnoreCase)
						|| strCommand.StartsWith(LicenseStrings.Decode("ᒖᒹᓛᓘᓍᓞᓌᓝᒬᓘᓍᓎᒦ"), StringComparison.CurrentCultureIgnoreCase))
					{
						int idx = strCommand.IndexOf( LicenseStrings.Decode("ᒦ") );
						strCommandVendorPassPhrase = strCommand.Substring( idx+1 );
						bCommandVendorPassPhrase = true;
					}
					else if (string.Compare(strCommand, LicenseStrings.Decode("ᒘᓗ"), true) == 0
						|| string.Compare(strCommand, LicenseStrings.Decode("ᒖᓗ"), true) == 0)
					{
						s_bCommandNoGUI = true;
					}
					else if (string.Compare(strCommand, LicenseStrings.Decode("ᒘᓜ"), true) == 0
						|| string.Compare(strCommand, LicenseStrings.Decode("ᒖᓜ"), true) == 0)
					{
						if (i+1 < cmdArgs.Length) //just ensure that the program is capable of reading the next argument. Also any argument validation shall happen programatically.
						{
							// The server name is the following argument, so the loop index is
							// advanced past it here.
							strSpecificServer = cmdArgs[++i];
							NewLUtilForm.SpecificServerForBgThread = strSpecificServer;
						}
						else
						{
							// A server switch with nothing after it shows an error naming the
							// switch and exits without running the form.
							ShowError(strCommand);
							return;
						}
					}
					else if (strCommand.StartsWith(LicenseStrings.Decode("ᒘᒵᓘᓐᒯᓒᓕᓎᒦ"), StringComparison.CurrentCultureIgnoreCase)
						|| strCommand.StartsWith(LicenseStrings.Decode("ᒖᒵᓘᓐᒯᓒᓕᓎᒦ"), StringComparison.CurrentCultureIgnoreCase))
					{
						int idx = strCommand.IndexOf( LicenseStrings.Decode("ᒦ") );
						s_strCommandLogFile = strCommand.Substring( idx+1 );
					}
					else if (string.Compare(strCommand, LicenseStrings.Decode("ᒘᓞ"), true) == 0 
						|| string.Compare(strCommand, LicenseStrings.Decode("ᒖᓞ"), true) == 0)
					{
						bDisplayValidLicenses = true;
					}
					else if (string.Compare(strCommand, LicenseStrings.Decode("ᒘᓚ"), true) == 0 
						|| string.Compare(strCommand, LicenseStrings.Decode("ᒖᓚ"), true) == 0)
					{
						bQuickActivate = true;
					}
					else if (strCommand.StartsWith(LicenseStrings.Decode("ᒘᓑᓠᓗᓍᒦ"), StringComparison.CurrentCultureIgnoreCase)
						|| strCommand.StartsWith(LicenseStrings.Decode("ᒖᓑᓠᓗᓍᒦ"), StringComparison.CurrentCultureIgnoreCase))
					{
						int idx = strCommand.IndexOf(LicenseStrings.Decode("ᒦ"));
						// The value is parsed as a decimal int and wrapped as the owner window
						// handle for dialogs. A non-numeric value makes int.Parse throw out of
						// Main.
						oOwner = new WindowWrapper(new IntPtr(int.Parse(strCommand.Substring(idx + 1))));
					}
				} 

				// The order of these checks sets precedence, whatever order the switches came in:
				// server configuration first, then activation, then the unlock code. The first two
				// return without running the form.
				if (bCommandServerConfig)
				{
					NewLUtilForm.ShowActivateHostForm(oOwner);
					return;
				}
				else if (bCommandSoftwareActivation)
				{
					// Consumer name and pass phrase must come together. Error 5007 results when
					// the name switch has an empty value or a pass phrase came without a name; for
					// example, a pass phrase "abc" given alone stops here.
					if ((bCommandConsumerName && strCommandConsumerName.Length == 0)
						 || (strCommandVendorPassPhrase.Length > 0 && strCommandConsumerName.Length == 0))
					{
						int ErrCode = 5007;
						string strErrMsg = GetExceptionText(ErrCode);
						LogStatusToLogFile(ErrCode, strErrMsg);
						return;
					}
					// Error 5008 results when the pass phrase switch is empty or a name came
					// without a pass phrase. Giving neither passes both checks, and
					// AutomaticActivate then receives two empty strings.
					if ((bCommandVendorPassPhrase && strCommandVendorPassPhrase.Length == 0) || (strCommandConsumerName.Length > 0 && strCommandVendorPassPhrase.Length == 0))
					{
						int ErrCode = 5008;
						string strErrMsg = GetExceptionText(ErrCode);
						LogStatusToLogFile(ErrCode, strErrMsg);
						return;
					}
					NewLUtilForm.AutomaticActivate( oOwner, strCommandConsumerName, strCommandVendorPassPhrase,
						bQuickActivate, strSpecificServer );
					return;
				}
				else if (bDisplayValidLicenses)
				{
					// There is no return here, so after the message box the form itself runs.
					NewLUtilForm.DisplayValidLicenses(oOwner, strSpecificServer);
				}
			}

			System.Windows.Forms.Application.Run( NewLUtilForm );
		}

		/// <summary>
		/// Shows the splash, loads the status strings, reads the refresh rate and starts the timer
		/// before the form is shown. It creates the client if needed, and RefreshListBox at the end
		/// starts the first background fetch.
		/// </summary>
		private void LicenseUtilityForm_Load(object sender, System.EventArgs e)
		{
			m_oSplash = new SplashForm();

			if ( false == s_bCommandNoGUI )
			{
				m_oSplash.ShowSplash( this );
			}

			// This string fills any date cell whose date is missing or uninitialised, as well as
			// some fixed cells.
			m_strStationLicensedCopy = LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒷᓘᓗᓎ") );

			m_strStatusReady = LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒯᓘᓛᒱᓎᓕᓙᒹᓛᓎᓜᓜᒯᒚ") );
			ApplicationStatus.Text = m_strStatusReady;

			m_strStatusRefreshing = LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒬᓘᓗᓝᓊᓌᓝᒼᓎᓛᓟᓎᓛ") );

			// The rate must be loaded before RefreshTimer checks it and sets the interval.
			LoadRegKeyRefreshRate();
			RefreshTimer();
			// Show and Refresh paint the form before the client is constructed under the wait
			// cursor.
			this.Show();
			this.Refresh();

			UpdateStatusNotAvailable();
			this.Cursor = Cursors.WaitCursor;
			try
			{   
				//By default, background thread connects to default LSR.
				if (null == m_oSALicClient)
				{
					m_oSALicClient = new SALicClientConnection();
				}
			}
			catch (Exception oException)
			{
				SALicErrorCodes nErrorLoc = SALicErrorCodes.UL4CONNTOLICSVR_MAIN_ERROR;
				// A client exception with error 7001 is still reported at the main error location;
				// any other client exception is reported as an API error.
				if (oException is SALicClientException && ((SAException)oException).Error != 7001 )
				{
					nErrorLoc = SALicErrorCodes.UL4CONNTOLICSVR_API_ERROR;
				}
				HandleException(this, this.Name + LicenseStrings.Decode("ᒗᒵᓘᓊᓍ"),
					nErrorLoc, oException, false);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}

			RefreshListBox();
		}

		private void TryBgConnect()
		{
			// Each refresh gets a new thread; IsBackground lets the process exit while a fetch is
			// still pending.
			m_oBackgroundThread = new Thread(new ThreadStart(ConnectToLSR));
			m_oBackgroundThread.IsBackground = true;
			m_oBackgroundThread.Start();
		}

		/// <summary>
		/// Runs off the UI thread. GetServer does not throw, so its result is marshalled to
		/// ProcessServerResult with BeginInvoke whether the fetch succeeded or not. Anything thrown
		/// here, for example by BeginInvoke, goes to HandleException in silent mode, which logs it
		/// rather than showing it.
		/// </summary>
		private void ConnectToLSR()
		{
			try
			{
				CachedLicServerState serverState = GetServer(SpecificServerForBgThread);
				// Invoke the main thread to process the result
				BeginInvoke(new MethodInvoker(() => ProcessServerResult(serverState)));
			}
			catch (Exception ex)
			{
				HandleException(this, this.Name + LicenseStrings.Decode("ᒗᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒽᓑᓛᓎᓊᓍᒱᓊᓗᓍᓕᓎᓛ"),
					0, ex, true);
			}
		}

		/// <summary>
		/// Collects the whole server picture into a new CachedLicServerState. Any exception lands
		/// in ThreadConnectionException, with the fields filled so far left in place. It runs on
		/// the refresh thread, or directly on the main thread for the command-line activation and
		/// unlock-code paths.
		/// </summary>
		private CachedLicServerState GetServer(string specificServer)
		{
			CachedLicServerState state = new CachedLicServerState();
			try
			{
				//Check if it is a first time instantiation.
				if (null == m_oSALicClient)
				{
					m_oSALicClient = new SALicClientConnection();
				}

				//If user has cancelled connection request to LSR, any connection attempts to LSR shouldn't be made again.
				m_oSALicClient.Retry = false;

				// Init runs only while m_bConnected is false. It is set after the first successful
				// connect, so later refreshes reuse the same initialised connection. The menu is
				// left to ProcessServerResult, which runs on the UI thread.
				if (false == m_bConnected)
				{
					SALicClientOptions options = new SALicClientOptions();
					options.DebugName = LicenseStrings.Decode("ᒵᓒᓌᓎᓗᓜᓎᒉᒾᓝᓒᓕᓒᓝᓢ");
					// An explicit server, always on port 2424, is applied only before the first
					// Init; once connected, later calls ignore specificServer.
					if (specificServer != null)
					{
						SALicServerInfo serverInfo = new SALicServerInfo(specificServer, 2424);
						m_oSALicClient.SetExplicitServerInfo(serverInfo);
					}
					m_oSALicClient.Init(options);
				}
				m_bConnected = true;

				if (state.ThreadConnectionException == null)
				{
					state.ServerName = m_oSALicClient.ServerName;
					if (null != m_oSALicClient.Server)
					{
						// Without a server object, the port is shown as empty text.
						state.ServerPort = m_oSALicClient.Server.PortNumber.ToString();
					}
					else
					{
						state.ServerPort = "";
					}
					state.ServerBootGuid = m_oSALicClient.ServerBootGuid;
					state.MachineIDs = m_oSALicClient.GetMachineIDs();
					// The result of HasLicense(515) feeds UpdateStatusBar, which shows the serial
					// number when it is true.
					state.HasSoftwareLicense = m_oSALicClient.HasLicense(515);
					ServerData<DateTime> exceptionDate;
					ServerData<int> registryVersion;
					ServerData<bool> replyFromLastLicServerInstance;
					ServerData<int> productSerialNumber;
					ServerData<string> displayProductSerialNumber;
					ServerData<string> realDisplayProductSerialNumber;
					ServerData<string> strImageNumber;
					ServerData<string> productCode;
					ServerData<int> lutilBackupConnTime;
					ServerData<List<SALicClientInfo>> clientInfo;
					ServerData<Dictionary<int, string>> lastActivations;
					Exception threadBgException;
					ServerData<string> lutilExpireWarning;
					ServerData<int> lastUnlockCode;
					ServerData<List<string>> connectedSessionHosts;

					// One call fills every ServerData out-value, and each value is read through
					// its Data property below.
					m_oSALicClient.GetServerInfo(out exceptionDate, out registryVersion, out replyFromLastLicServerInstance,
						out productSerialNumber, out displayProductSerialNumber, out realDisplayProductSerialNumber, out strImageNumber, out productCode,
						out lutilBackupConnTime, out clientInfo, out lastActivations, out threadBgException, out lutilExpireWarning,
						out lastUnlockCode, out connectedSessionHosts);
					state.ExpireSoonWarning = lutilExpireWarning.Data;
					state.Version = registryVersion.Data;
					// LicenseCount bounds the loop in DoRefreshTabBar, so it has to match the
					// ClientInfo list stored below.
					state.LicenseCount = clientInfo.Data.Count;
					state.ProductSerialNumber = productSerialNumber.Data;
					state.DisplayProductSerialNumber = displayProductSerialNumber.Data;
					state.ProductCode = productCode.Data;
					state.RealDisplayProductSerialNumber = realDisplayProductSerialNumber.Data;
					state.LastUnlockCode = lastUnlockCode.Data;
					state.ClientInfo = clientInfo.Data;
					state.Hosts = connectedSessionHosts.Data.ToArray();
					// A background error reported by the client is carried along rather than
					// thrown, so ProcessServerResult can show it and still draw the lists.
					state.ThreadBackgroundException = threadBgException;
					state.ConnectedStationLicenses = m_oSALicClient.GetConnectedStations();
				}
			}
			catch (Exception ex)
			{
				state.ThreadConnectionException = ex;
			}
			return state;
		}

		/// <summary>
		/// Runs on the UI thread for every refresh, whether it succeeded or failed. Its finally
		/// block is what ends a refresh: it restores the cursor, disposes the TimerPair held since
		/// RefreshListBox and re-enables the refresh menu items.
		/// </summary>
		private void ProcessServerResult(CachedLicServerState state)
		{
			try
			{
				// Cached before any check, so a failed answer also replaces the previous state.
				m_CachedLicState = state;

				if (null != state.ThreadConnectionException)
				{
					// Rethrown so that connection failures share the catch below, which shows the
					// error and puts the no-server text in the status bar.
					throw state.ThreadConnectionException;
				}
				// Enables the activate menu item; this is reached only after a successful fetch.
				UpdateStatusUsing();
				if (null != state.ThreadBackgroundException)
				{
					HandleException(this, LicenseStrings.Decode("ᒾᓙᓍᓊᓝᓎᒾᓒᒪᓏᓝᓎᓛᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗ"),
						SALicErrorCodes.UL4CONNTOLICSVR_API_ERROR, state.ThreadBackgroundException, false );
				}
				//Show expiration warning.
				string strExpireSoonMsg = state.ExpireSoonWarning;
				// A non-empty warning opens a message box on every refresh that carries it.
				if (strExpireSoonMsg.Length > 0)
				{
					System.Windows.Forms.MessageBox.Show( this, strExpireSoonMsg, LicenseUtilityRes.LicenseUtility,
						MessageBoxButtons.OK, MessageBoxIcon.Warning ); 
				}

				StatusBarServer.Text = string.Format(LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒪᓌᓝᓒᓟᓎᒼᓎᓛᓟᓎᓛ")), state.ServerName, state.ServerPort);

				int CurrentVersion = state.Version;
				string CurrentBootGUID = state.ServerBootGuid;
				// Lists are cleared and rebuilt only when the boot GUID or the version differs
				// from the last drawn answer. For example, two answers with version 4 and the same
				// GUID redraw only once.
				if (CurrentBootGUID != m_strLastBootGUID || CurrentVersion != m_nLastVersion )
				{
					UpdateStatusBar( state );
					featureListView.Items.Clear();
					volumeListView.Items.Clear();
					systemListView.Items.Clear();
					connectedStationLicenses.Items.Clear();

					DoRefreshTabBar( state );

					m_nLastVersion =CurrentVersion;
				}

				// The GUID and the time are updated even when nothing was redrawn, so the
				// elapsed-time display restarts on every successful answer.
				m_strLastBootGUID = CurrentBootGUID;
				m_oLastRefreshTime = DateTime.Now;
			}
			catch ( Exception oException )
			{
				// This flag is passed as bSilent, so once the client field is null, as after
				// closing, the error is logged rather than shown.
				bool bDoPlayAlert = ( null == m_oSALicClient );
				HandleException( this, LicenseStrings.Decode("ᒾᓙᓍᓊᓝᓎᒾᓒᒪᓏᓝᓎᓛᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗ"),
					SALicErrorCodes.UL4CONNTOLICSVR_MAIN_ERROR, oException, bDoPlayAlert );
				StatusBarServer.Text = LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒷᓘᒪᓌᓝᓒᓟᓎᒼᓎᓛᓟᓎᓛ") );
				this.Refresh();
			}
			finally
			{
				this.Cursor = Cursors.Default;
				if (m_oPausedTimers != null)
				{
					m_oPausedTimers.Dispose();
					m_oPausedTimers = null;
				}
				UpdateStatusNotUsing();
			}
		}

		public void RefreshListBox()
		{
			// This TimerPair is kept in a field until ProcessServerResult disposes it in its
			// finally block. It therefore spans the whole asynchronous refresh, not just this
			// call. A refresh started before the last one has answered disposes the older pair
			// first, so that the timers' state from before both is the one kept.
			if (m_oPausedTimers != null)
			{
				m_oPausedTimers.Dispose();
			}
			m_oPausedTimers = new TimerPair( m_oRefreshTimer, m_oETATimer );
			DoRefreshListBox();
		}

		/// <summary>
		/// Puts the UI into its refreshing state: wait cursor, refresh items disabled and the
		/// no-server text in the server panel. It then starts the fetch, and ProcessServerResult
		/// undoes all of this.
		/// </summary>
		protected void DoRefreshListBox()
		{
			this.Cursor = Cursors.WaitCursor;
			UpdateStatusNotAvailable();
			StatusBarServer.Text = LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒷᓘᒪᓌᓝᓒᓟᓎᒼᓎᓛᓟᓎᓛ") );
			TryBgConnect();
		}

		private void UpdateStatusUsing()
		{
			// Marks the connection as usable and enables the activate menu item; called only after
			// a successful fetch.
			m_bConnected = true;
			menuItemActivate.Enabled = true;

			UpdateStatusNotUsing();
		}

		private void UpdateStatusNotUsing()
		{
			// Re-enables both refresh menu items; called when a fetch ends, whether it succeeded
			// or failed.
			menuItemRefresh.Enabled = true;
			menuItemRefreshRate.Enabled = true;
		}

		/// <summary>
		/// Called when a fetch starts and from UpdateStatusBar. The disabled refresh item is what
		/// keeps the activate and configuration dialogs from starting a refresh while a fetch is
		/// running.
		/// </summary>
		private void UpdateStatusNotAvailable()
		{
			ApplicationStatus.Text = m_strStatusRefreshing;
			menuItemRefresh.Enabled = false;
			menuItemRefreshRate.Enabled = false;
		}

		/// <summary>
		/// Fills the three licence lists and the stations list from a state without contacting the
		/// server, so the show-expired toggle can call it on cached data. It only adds rows;
		/// callers clear the lists first.
		/// </summary>
		private void DoRefreshTabBar( CachedLicServerState state )
		{
			m_nLastVersion = state.Version;
			m_strLastBootGUID = state.ServerBootGuid;

			ListViewItem oLastTermInfo = null;
			SALicClientInfo oLastSALicClientInfo = null;
			// Each licence takes exactly one branch: volume, system, or feature for everything
			// else.
			for (int i = 0; i < state.LicenseCount; i++)
			{
				SALicClientInfo oClientInfo = state.ClientInfo[i];
				if (oClientInfo.IsVolumeLicense())
				{
					// Volume licence 103 is left out of the lists entirely.
					if (oClientInfo.ID != 103)
					{
						// add pages percentage
						if ( SALicClientInfo.LicensePeriods.nonperiodic != oClientInfo.PeriodicVolumeTime )
						{
							string strPeriodLabel = "";
							DateTime dtPeriodEndOld = oClientInfo.PeriodStart;
							switch ( oClientInfo.PeriodicVolumeTime )
							{
								case SALicClientInfo.LicensePeriods.monthly:
									strPeriodLabel = LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒹᓎᓛᓒᓘᓍᒶᓘᓗᓝᓑᓕᓢ")); 
									dtPeriodEndOld = dtPeriodEndOld.AddMonths( 1 );
									break;
								case SALicClientInfo.LicensePeriods.anually:
									strPeriodLabel = LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒹᓎᓛᓒᓘᓍᓂᓎᓊᓛᓕᓢ")); 
									dtPeriodEndOld = dtPeriodEndOld.AddYears( 1 ); 
									break;
								default:
									strPeriodLabel = LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒹᓎᓛᓒᓘᓍᒾᓗᓔᓗᓘᓠᓗ")) + LicenseStrings.Decode("ᒉᒑᒉ") + oClientInfo.PeriodicVolumeTime.ToString() + LicenseStrings.Decode("ᒉᒒ"); 
									break;
							}

							ListViewItem oVolumeInfo = new ListViewItem(oClientInfo.Name + strPeriodLabel);

							string strUnlimited = LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒾᓗᓕᓒᓖᓒᓝᓎᓍ"));
							// A maximum of exactly 2000000000 shows the same resource text in both
							// count columns instead of numbers. Otherwise available is max minus
							// current, for example 500 - 120 = 380.
							bool bIsUnlimited = (oClientInfo.PeriodicVolumeMax == 2000000000L);
							
							oVolumeInfo.SubItems.Add( bIsUnlimited ? strUnlimited : (oClientInfo.PeriodicVolumeMax - oClientInfo.PeriodicVolumeCurrent).ToString());
							oVolumeInfo.SubItems.Add( bIsUnlimited ? strUnlimited : oClientInfo.PeriodicVolumeMax.ToString() );
							// Cells follow the columns name, available, full count, start, expires
							// and renewal. The expires cell therefore holds the placeholder
							// string, and the period end goes under renewal.
							oVolumeInfo.SubItems.Add( FormatNullableDate( oClientInfo.PeriodStart ) );
							oVolumeInfo.SubItems.Add( m_strStationLicensedCopy );
							oVolumeInfo.SubItems.Add( FormatNullableDate( dtPeriodEndOld ) );
							volumeListView.Items.Add( oVolumeInfo );
						}

						// Non-expirable units and term licences are listed only when the absolute
						// maximum is zero or more.
						if( oClientInfo.AbsoluteVolumeMax >= 0 )
						{
							if( oClientInfo.NonExpirableAbsoluteVolumeMax > 0 )
							{
								// This row has five cells, so the renewal column stays blank, and
								// both date cells show the placeholder string.
								ListViewItem oPagesInfo = new ListViewItem(oClientInfo.Name + LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒸᓗᓎᒽᓒᓖᓎᒾᓜᓎ")));
								oPagesInfo.SubItems.Add( (oClientInfo.NonExpirableAbsoluteVolumeMax - oClientInfo.NonExpirableAbsoluteVolumeCurrent).ToString() );
								oPagesInfo.SubItems.Add( oClientInfo.NonExpirableAbsoluteVolumeMax.ToString() );
								oPagesInfo.SubItems.Add( m_strStationLicensedCopy );
								oPagesInfo.SubItems.Add( m_strStationLicensedCopy );
								volumeListView.Items.Add( oPagesInfo );
							}
                            AddTermLicensesToTabBar(oClientInfo, volumeListView);
						}
					}
				} 
				else if (oClientInfo.IsSystemLicense())
				{
					// Term rows are added first; a TermOnly licence shows only those.
					AddTermLicensesToTabBar(oClientInfo, systemListView);
					if (!oClientInfo.TermOnly)
					{
						ListViewItem oLicenseInfo = new ListViewItem(oClientInfo.Name);
						oLicenseInfo.SubItems.Add(FormatNullableDate(oClientInfo.PeriodStart));
                        oLicenseInfo.SubItems.Add(FormatNullableDate(oClientInfo.Expires));
						// IDs 1070 to 1499 share one row, and only the highest ID seen stays. For
						// example, 1080 followed by 1100 removes the 1080 row, and a later 1090 is
						// skipped.
						if (oClientInfo.ID >= 1070 && oClientInfo.ID <= 1499)
						{
							if (null == oLastTermInfo || oClientInfo.ID > oLastSALicClientInfo.ID)
							{
								if (null != oLastTermInfo)
								{
									systemListView.Items.Remove(oLastTermInfo);
								}
								oLastTermInfo = oLicenseInfo;
								oLastSALicClientInfo = oClientInfo;
								systemListView.Items.Add(oLicenseInfo);
							}
						}
						else
						{
							systemListView.Items.Add(oLicenseInfo);
						}
					}
				} 
				else
				{
					// A negative maximum hides the count row, but the term licences below are
					// still listed.
					long FeatureCountMax = oClientInfo.FeatureCountMax;
					if (FeatureCountMax >= 0)
					{
						long FeatureCountRemaining = FeatureCountMax - oClientInfo.FeatureCountCurrent;
						// When reservations exist they replace the plain count row.
						if (!AddReservedFeaturesToTabBar(oClientInfo.Name, FeatureCountMax, m_strStationLicensedCopy, oClientInfo.ReserveFeatures, featureListView))
						{
							ListViewItem oKnownLicenseInfo = new ListViewItem( oClientInfo.Name );
							oKnownLicenseInfo.SubItems.Add( FormatNumber( FeatureCountRemaining ) );
							oKnownLicenseInfo.SubItems.Add( FormatNumber( FeatureCountMax ) );
							oKnownLicenseInfo.SubItems.Add( FormatNullableDate( oClientInfo.PeriodStart ) );
							oKnownLicenseInfo.SubItems.Add( FormatNullableDate( oClientInfo.Expires ) );
							featureListView.Items.Add( oKnownLicenseInfo );
						}
					}
                    AddTermLicensesToTabBar( oClientInfo , featureListView );
				}
			}

			// Null means no station data, and the tab keeps its columns as they were. Otherwise
			// all six columns are restored, because the hosts-only layout below may have replaced
			// them on the previous draw.
			if (state.ConnectedStationLicenses != null)
			{
				connectedStationLicenses.Columns.Clear();
				connectedStationLicenses.Columns.AddRange(new ColumnHeader[] { stationLicenseColumnHeader, stationMachineColumnHeader, stationSessionColumnHeader, stationInstanceColumnHeader, stationUnitsColumnHeader, stationTypeColumnHeader });
				Dictionary<string, long> licensesClaims = new Dictionary<string, long>();

				foreach (IConnectedStationLicense connectedStationLicense in state.ConnectedStationLicenses)
				{
					ListViewItem oKnownLicenseInfo = new ListViewItem
					{
						Text = connectedStationLicense.LicenseName
					};
					// The station value is parsed into a machine name, a session ID and an
					// instance ID for the next three cells.
					SALicSession instanceStation = new SALicSession(connectedStationLicense.Station);
					oKnownLicenseInfo.SubItems.Add(instanceStation.MachineName);
					oKnownLicenseInfo.SubItems.Add(instanceStation.SessionID.ToString(CultureInfo.InvariantCulture));
					oKnownLicenseInfo.SubItems.Add(instanceStation.InstanceID.ToString(CultureInfo.InvariantCulture));
					string claimQuantity = connectedStationLicense.Units.ToString(CultureInfo.InvariantCulture);
					oKnownLicenseInfo.SubItems.Add(claimQuantity);
                    int newClaimQuantity = connectedStationLicense.Units;
					if (licensesClaims.ContainsKey(connectedStationLicense.LicenseName))
					{
                        licensesClaims[connectedStationLicense.LicenseName] += newClaimQuantity;
                    }
                    else
                    {
                        licensesClaims[connectedStationLicense.LicenseName] = newClaimQuantity;
                    }
                    oKnownLicenseInfo.SubItems.Add(ConvertConnectedStationTypeMessage(connectedStationLicense.Type));
                    connectedStationLicenses.Items.Add(oKnownLicenseInfo);
				}

				// When no station licences exist but session hosts do, the columns are replaced
				// with machine, session and instance, and each host is listed instead. The full
				// columns are put back above on the next drawing.
				if(state.ConnectedStationLicenses.Length == 0 && state.Hosts.Length > 0)
				{
					connectedStationLicenses.Columns.Clear();
					connectedStationLicenses.Groups.Clear();
					connectedStationLicenses.Columns.AddRange(new ColumnHeader[] { stationMachineColumnHeader, stationSessionColumnHeader, stationInstanceColumnHeader });
					foreach (var host in state.Hosts)
					{
						SALicSession instanceStation = new SALicSession(host);
						ListViewItem hostsTabRow= new ListViewItem();
                        hostsTabRow.Text = instanceStation.MachineName;
						hostsTabRow.SubItems.Add(instanceStation.SessionID.ToString(CultureInfo.InvariantCulture));
						hostsTabRow.SubItems.Add(instanceStation.InstanceID.ToString(CultureInfo.InvariantCulture));
                        connectedStationLicenses.Items.Add(hostsTabRow);
                    }
				}
			}

			// Drawing also restarts the elapsed-time display.
			m_oLastRefreshTime = DateTime.Now;
		}

		/// <summary>
		/// Adds one row per term licence to the given list, skipping expired ones unless the
		/// show-expired menu item is checked.
		/// </summary>
		private void AddTermLicensesToTabBar(SALicClientInfo oClientInfo, ListView objListView)
		{
			foreach (ISALicClientTermLicense oTermLicense in oClientInfo.TermLicenses)
			{
				if (menuItemDisplayExpired.Checked || !oTermLicense.IsExpired)
				{
					// System rows carry only name, start and end, matching the three system
					// columns.
					if(oClientInfo.IsSystemLicense())
					{
						ListViewItem oLicenseInfo = new ListViewItem(oClientInfo.Name + LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒽᓎᓛᓖ")));
						oLicenseInfo.SubItems.Add(FormatNullableDate(oTermLicense.StartDate));
						oLicenseInfo.SubItems.Add(FormatNullableDate(oTermLicense.EndDate));
                        objListView.Items.Add(oLicenseInfo);
                    }
					else if (oTermLicense.Units != -1L)
					{
						// Objects of the concrete SALicClientTermLicense type get the term suffix;
						// any other implementation gets the suffix used for the non-expirable
						// volume row.
						string licName = oClientInfo.Name +
							((oTermLicense is SALicClientTermLicense) ? LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒽᓎᓛᓖ"))
							: LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒸᓗᓎᒽᓒᓖᓎᒾᓜᓎ")));
						// Reserved-feature rows built from a term licence put its start date in
						// the third cell instead of the placeholder string.
						if (!AddReservedFeaturesToTabBar(licName, oTermLicense.Units, FormatNullableDate(oTermLicense.StartDate), oTermLicense.ReserveFeatures, objListView))
						{
							ListViewItem oTermLicInfo = new ListViewItem(licName);
							// Expired licences show 0 available; otherwise the count is units
							// minus usages, for example 10 - 3 = 7.
							oTermLicInfo.SubItems.Add(oTermLicense.IsExpired ? 0.ToString() : (oTermLicense.Units - oTermLicense.Usages).ToString());
							oTermLicInfo.SubItems.Add(oTermLicense.Units.ToString());
							oTermLicInfo.SubItems.Add(FormatNullableDate(oTermLicense.StartDate));
							oTermLicInfo.SubItems.Add(FormatNullableDate(oTermLicense.EndDate));
							oTermLicInfo.SubItems.Add(m_strStationLicensedCopy);
							objListView.Items.Add(oTermLicInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false and adds nothing when there are no reservations or the maximum is -1, so
		/// the caller draws its own plain row. Otherwise it adds one row per reservation, each
		/// counted against the full maximum; for example, max 20 with current 5 gives 15 available.
		/// </summary>
		private bool AddReservedFeaturesToTabBar(String strName, long nMax,   string strLicensedCopy, List<SALicClientReserveFeature> oSALicClientReserveFeatures, ListView objListView)
		{
			if ((oSALicClientReserveFeatures.Count == 0 || nMax == -1L))
            {
                return false;
            }

            foreach (SALicClientReserveFeature oSALicClientReserveFeature in oSALicClientReserveFeatures)
			{
                ListViewItem oReservedLicense = new ListViewItem(strName);
                oReservedLicense.SubItems.Add(FormatNumber(nMax - oSALicClientReserveFeature.FeatureCountCurrent));
                oReservedLicense.SubItems.Add(FormatNumber(nMax));
                oReservedLicense.SubItems.Add(strLicensedCopy);
                oReservedLicense.SubItems.Add(FormatNullableDate(oSALicClientReserveFeature.Expires));
                objListView.Items.Add(oReservedLicense);
            }
            return true;
		}

		/// <summary>
		/// Known types map to localised resource strings; any other value falls back to the enum
		/// member's name.
		/// </summary>
		private static string ConvertConnectedStationTypeMessage(ConnectedStationType connectedStationType)
		{
			switch (connectedStationType)
			{
				case ConnectedStationType.ExplicitDisconnect:
					return LicenseUtilityResource.StationTypeExplicitDisconnect;
				case ConnectedStationType.InvalidLicense:
					return LicenseUtilityResource.StationTypeInvalidLicense;
				case ConnectedStationType.ValidLicense:
					return LicenseUtilityResource.StationTypeValidLicense;
				default:
					return connectedStationType.ToString();
			}
		}

		/// <summary>
		/// Only the year is compared with the uninitialised date, so any date in that year counts
		/// as unset and shows the placeholder string.
		/// </summary>
		private string FormatNullableDate( System.Nullable<DateTime> oTime ) 
		{
			if (!oTime.HasValue || oTime.Value.Year == DateUtility.UninitializedDate.Year)
			{
				return m_strStationLicensedCopy;
			}
			else
			{
				return oTime.Value.ToShortDateString();
			}
		}

		private string FormatDate( DateTime oTime ) 
		{
			if (oTime.Year == DateUtility.UninitializedDate.Year)
			{
				return m_strStationLicensedCopy;
			}
			else
			{
				return String.Format(LicenseStrings.Decode("ᓤᒙᓦᒉᓤᒚᓦ"), oTime.ToShortDateString(), oTime.ToShortTimeString());
			}
		}

		/// <summary>
		/// Negative counts are shown as an empty cell.
		/// </summary>
		private string FormatNumber( long lNumber ) 
		{
			if (lNumber < 0)
			{
				return "";
			}
			else
			{
				return lNumber.ToString();
			}
		}

		private void RefreshTimer()
		{
			// sanity-check the refresh-rate, in case the user mangled the registry
			if (m_decRefreshRateInSeconds < 0 || m_decRefreshRateInSeconds > 3600)
			{
				// For example, a rate of 90 seconds gives a 90000 ms interval, and the 3600
				// maximum gives 3600000 ms. A zero rate leaves the timer as it was, which is why
				// RefreshTimer_Tick also checks for zero.
				m_decRefreshRateInSeconds = 60;
			}

			// a rate of 0 means we don't auto-refresh
			if (m_decRefreshRateInSeconds != 0)
			{
				m_oRefreshTimer.Enabled = true;
				// The time delay in milliseconds between calls of the Timer event handler. 
				m_oRefreshTimer.Interval = (int) (m_decRefreshRateInSeconds * 1000);
			}

			// Applying a rate also restarts the elapsed-time display.
			m_oLastRefreshTime = DateTime.Now;
		}

		// read the registry value for the refresh rate (in seconds)
		private void LoadRegKeyRefreshRate()
		{
			RegistryKey oRegistryKey = null;
			m_decRefreshRateInSeconds = 60;
			try
			{
				// A missing key makes OpenSubKey return null, and a non-string value fails the
				// cast. Both exceptions are swallowed and 60 is kept.
				oRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(LicenseStrings.Decode("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒴᓘᓏᓊᓡᓅᒼᒪᒵᓒᓌᒾᓝᓒᓕᓒᓝᓢ"));
				// TryParse writes 0 into the field on failure, so 60 is put back explicitly.
				if (!Decimal.TryParse((string)oRegistryKey.GetValue(LicenseStrings.Decode("ᒻᓎᓏᓛᓎᓜᓑᒻᓊᓝᓎ")), out m_decRefreshRateInSeconds))
				{
					m_decRefreshRateInSeconds = 60;
				}
			}
			catch
			{
				// ignore failure, the default value will suffice
			}
			finally
			{
				if (oRegistryKey != null)
				{
					oRegistryKey.Close();
					oRegistryKey = null;
				}
			}
		}

		// add and set the refresh rate in the registry
		private void SaveRegKeyRefreshRate()
		{
			RegistryKey oRegistryKey = null;
			try
			{
				oRegistryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(LicenseStrings.Decode("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒴᓘᓏᓊᓡᓅᒼᒪᒵᓒᓌᒾᓝᓒᓕᓒᓝᓢ"));
				// SetValue stores a decimal in its string form, which is why loading parses a
				// string.
				oRegistryKey.SetValue(LicenseStrings.Decode("ᒻᓎᓏᓛᓎᓜᓑᒻᓊᓝᓎ"), m_decRefreshRateInSeconds);
			}
			catch
			{
				// ignore failure, we might not have the necessary permissions
			}
			finally
			{
				if (oRegistryKey != null)
				{
					oRegistryKey.Close();
					oRegistryKey = null;
				}
			}
		}

		private void DoSetTime()
		{
			RefreshRateForm oRefreshForm = new RefreshRateForm();
			// The dialog works in minutes: 90 seconds shows as 1.5, and 2 entered comes back as
			// 120 seconds. After OK the rate is applied and then saved; a cancel leaves both
			// unchanged.
			oRefreshForm.Rate = m_decRefreshRateInSeconds / 60;
			if (oRefreshForm.ShowDialog(this) == DialogResult.OK)
			{
				m_decRefreshRateInSeconds = oRefreshForm.Rate * 60;
				RefreshTimer();
				SaveRegKeyRefreshRate();
			}
			oRefreshForm.Dispose();
		}

		private void UpdateStatusBar(CachedLicServerState state)
		{
			// Called only when the lists are being redrawn. It disables the refresh items again,
			// and the finally block of ProcessServerResult re-enables them.
			UpdateStatusNotAvailable();

			// The serial number is shown when the software licence exists or the number is zero or
			// more; otherwise a fixed resource text follows the label.
			if ( state.HasSoftwareLicense || state.ProductSerialNumber >= 0 )
			{
				StatusBarSN.Text = LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒴᓘᓏᓊᓡᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ") ) + state.DisplayProductSerialNumber;
			}
			else
			{
				StatusBarSN.Text = LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒴᓘᓏᓊᓡᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ") ) + LicenseUtilityRes.LoadString( LicenseStrings.Decode("ᒷᓘᒱᓊᓛᓍᓠᓊᓛᓎᒴᓎᓢ") );
			}
		}

		/// <summary>
		/// Builds the message from an action text, looked up by the error-location code, joined by
		/// a separator to the exception's own message. Non-SA exceptions are wrapped so that every
		/// path has an error number. In silent mode the message goes to LogStatusToLogFile, which
		/// also sets the exit code; otherwise a message box shows it. Both modes then call
		/// LogError.
		/// </summary>
		public static void HandleException(IWin32Window oOwner, string strErrLoc, SALicErrorCodes nCode, Exception oException, bool bSilent)
		{
			SAException oErrorException = null;
			string strSeparator = LicenseStrings.Decode("ᑳᑳ");
			int nErrorCode = ( int ) nCode;
			int nErrorNum = 0;
			string strActionMsg = new LicenseUtilityRes().GetString(LicenseStrings.Decode("ᒲᒭᒼᓈ") + nErrorCode.ToString());
			string strLowLevelMessage;
			if (oException is SAException)
			{
				oErrorException = (SAException)oException;
				nErrorNum = oErrorException.Error;
				strLowLevelMessage = oErrorException.Message;
			}
			else
			{
				oErrorException = new SAException(GetModuleID(), nErrorCode, oException.Message, null, oException);
				nErrorNum = oErrorException.Error;
				// Wrapped exceptions show MessageWithNumber, while SA exceptions show their plain
				// Message.
				strLowLevelMessage = oErrorException.MessageWithNumber;
			}
			string strMessageToShow = strActionMsg + strSeparator + strLowLevelMessage;

            if (bSilent)
            {
                LogStatusToLogFile(nErrorCode, strMessageToShow);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(oOwner, strMessageToShow, LicenseUtilityRes.LicenseUtility,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
			LicenseUtilityRes.LogError(nErrorCode, nErrorNum,
				strErrLoc, strActionMsg, oErrorException.Message, oErrorException.StackTrace);
		}

		public static string GetExceptionText(int nError)
		{
			// Uses the same resource lookup as HandleException, prefixed by the error number and
			// the module ID; the command-line validation failures use it.
			return LicenseStrings.Decode("ᓄ") + nError.ToString() + LicenseStrings.Decode("ᓆᒉ") + GetModuleID() + LicenseStrings.Decode("ᒣᒉ") + new LicenseUtilityRes().GetString(LicenseStrings.Decode("ᒲᒭᒼᓈ") + nError.ToString());
		}

		public static string GetModuleID()
		{
			return LicenseStrings.Decode("ᒵᓒᓌᒾᓝᓕ");
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			try 
			{
				Close();
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓖᓗᓞᒮᓡᓒᓝᓈᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void ActivateButton_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Receives the cached state, which is null before the first answer arrives.
				using ( ActivateForm oActivateForm = new ActivateForm(m_CachedLicState, m_oSALicClient))
				{
					oActivateForm.ShowDialog( this );
					// Refreshes only when no fetch is running, since the refresh item is disabled
					// during one.
					if( ( DialogResult.OK == oActivateForm.DialogResult ) && menuItemRefresh.Enabled ) 
					{
						RefreshListBox();
					}
				}
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓖᓎᓗᓞᒪᓌᓝᓒᓟᓊᓝᓎᓈᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void RefreshButton_Click(object sender, System.EventArgs e)
		{
			try 
			{
				RefreshListBox();
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓖᓗᓞᒻᓎᓏᓛᓎᓜᓑᓈᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void SetTimeButton_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// The TimerPair lives for the whole dialog and is disposed when the dialog closes,
				// the same way RefreshListBox holds one across a fetch.
				using (new TimerPair(m_oRefreshTimer, m_oETATimer))
				{
					DoSetTime();
				}
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓖᓗᓞᒻᓎᓏᓛᓎᓜᓑᒻᓊᓝᓎᓈᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void RefreshTimer_Tick(object sender, System.EventArgs e)
		{
			try 
			{
				// Ticks do nothing while the rate is 0, since RefreshTimer leaves the timer
				// running in that case, and they also do nothing before a client exists.
				if (null != m_oSALicClient && m_decRefreshRateInSeconds != 0)
				{
					RefreshListBox();
				}
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓝᓖᓛᒻᓎᓏᓛᓎᓜᓑᓈᒽᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void ProgramHelpButton_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try 
			{
				ShowHelp();
				hlpevent.Handled = true;
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓏᓛᓖᒵᓒᓌᓎᓗᓜᓎᒾᓝᓒᓕᓒᓝᓢᓈᒱᓎᓕᓙᒻᓎᓚᓞᓎᓜᓝᓎᓍ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void StatusBar_DoubleClick(object sender, System.EventArgs e)
		{
			try 
			{
				using (new TimerPair(m_oRefreshTimer, m_oETATimer))
				{
					DoSetTime();
				}
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓋᓊᓛᒼᓝᓊᓝᓞᓜᓈᒭᓘᓞᓋᓕᓎᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void RefreshETATimer_Tick(object sender, System.EventArgs e)
		{
			try 
			{
				// Shows the Minutes and Seconds components of the time since the last refresh, for
				// example 2 and 7. Each tick also sets the status text back to ready.
				TimeSpan oETASpan = DateTime.Now.Subtract(m_oLastRefreshTime);

				String strTimeElapsed = String.Format(LicenseStrings.Decode("ᓤᒙᒣᒙᒙᓦᒣᓤᒚᒣᒙᒙᓦ"), oETASpan.Minutes, oETASpan.Seconds);
				StatusBarTime.Text = strTimeElapsed;
				ApplicationStatus.Text = m_strStatusReady;
			}
			catch ( Exception )
			{
			}
		}

		private void HelpButton_Click(object sender, System.EventArgs e)
		{
			try 
			{
				ShowHelp();
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓖᓗᓞᒱᓎᓕᓙᒽᓘᓙᓒᓌᓜᓈᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void AboutButton_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// The timers are held for as long as the about dialog stays open.
				using (new TimerPair(m_oRefreshTimer, m_oETATimer))
				{
					AboutBoxForm oAboutForm = new AboutBoxForm();
					oAboutForm.ShowDialog(this);
					oAboutForm.Dispose();
				}
			}
			catch( Exception oException)
			{
				HandleException(this, LicenseStrings.Decode("ᓖᓗᓞᒱᓎᓕᓙᒪᓋᓘᓞᓝᓈᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR , oException, false );
			}
		}

		private void LicenseUtilityForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Disposing clears the field, so a later error in ProcessServerResult is reported
				// silently. Any exception here is swallowed.
				if (( null != m_oSALicClient) || m_bConnected)
				{
					m_oSALicClient.Dispose();
					m_oSALicClient = null;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Command-line path that shows the configuration dialog modally for the given owner,
		/// creating a client if none exists. Main then returns without running the form.
		/// </summary>
		private void ShowActivateHostForm( IWin32Window oOwner )
		{
			if (null == m_oSALicClient)
			{
				m_oSALicClient = new SALicClientConnection();
			}
			using (ServerConfigForm oServerConfigForm = new ServerConfigForm(m_oSALicClient))
			{
				oServerConfigForm.ShowDialog(oOwner);
			}
		}

		private void AutomaticActivate( IWin32Window oOwner, string strConsumerName, string strVendorPassPhrase, bool bQuickActivate, string specificServer )
		{
			// Runs on the calling thread. A connection failure is logged silently, which writes
			// the exit code and the log file.
			CachedLicServerState state = GetServer( specificServer );
			if ( state.ThreadConnectionException != null )
			{
				HandleException( this, this.Name + LicenseStrings.Decode("ᒗᒬᓘᓖᓖᓊᓗᓍᒵᓒᓗᓎᒪᓌᓝᓒᓟᓊᓝᓎᒑᒽᓑᓛᓎᓊᓍᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒒ"), SALicErrorCodes.UL4CONNTOLICSVR_MAIN_ERROR, state.ThreadConnectionException, true );
				return;
			}

			// A non-empty real serial number counts as already activated.
			bool bIsSoftwareActivated = ( state.RealDisplayProductSerialNumber.Length > 0 );
			bool bIsAutomaticActivation = ( strConsumerName.Length > 0 ) && ( strVendorPassPhrase.Length > 0 );

			ActivateForm oActivateForm = new ActivateForm( state, m_oSALicClient );
			// The interactive dialog appears only when the software is not activated, no
			// credentials were given and quick mode is off; cancelling it sets exit code 6014.
			// Every other combination goes to AutoActivate, and a true result logs status 0.
			if ( !bIsSoftwareActivated && !bIsAutomaticActivation && !bQuickActivate )
			{
				oActivateForm.TopMost = true;
				oActivateForm.ShowDialog(oOwner);
				if ( DialogResult.Cancel == oActivateForm.DialogResult )
				{
					Environment.ExitCode = 6014;
					return;
				}
			}
			else if (oActivateForm.AutoActivate( true, strConsumerName, strVendorPassPhrase, bIsSoftwareActivated))
			{
				LogStatusToLogFile(0, LicenseStrings.Decode("ᒙ"));
			}
		}

		private void DisplayValidLicenses( IWin32Window oOwner, string specificServer )
		{
			// Shows the last unlock code formatted into a resource template. On a connection
			// failure it logs silently and shows nothing.
			CachedLicServerState state = GetServer( specificServer );
			if ( null != state.ThreadConnectionException )
			{
				HandleException( oOwner, this.Name + LicenseStrings.Decode("ᒗᒬᓘᓖᓖᓊᓗᓍᒵᓒᓗᓎᒪᓌᓝᓒᓟᓊᓝᓎᓈᒰᓎᓝᒵᓊᓜᓝᒾᓗᓕᓘᓌᓔᒬᓘᓍᓎ"), SALicErrorCodes.UL4CONNTOLICSVR_MAIN_ERROR, state.ThreadConnectionException, true );
				return;
			}

			string strCaption = LicenseUtilityRes.LicenseUtility;
			string strMsg = string.Format(LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒽᓑᓎᒵᓊᓜᓝᒾᓗᓕᓘᓌᓔᒬᓘᓍᓎ")), state.LastUnlockCode);

			MessageBox.Show(oOwner, strMsg, strCaption, MessageBoxButtons.OK);
		}

		private static void ShowError(string strMessage)
		{
			string strCaption = LicenseUtilityRes.LicenseUtility;
			// The switch name is formatted into a resource template for the error box.
			MessageBox.Show(string.Format(LicenseUtilityRes.LoadString(LicenseStrings.Decode("ᒶᓒᓜᓜᓒᓗᓐᒹᓊᓛᓊᓖᓎᓝᓎᓛ")), strMessage), strCaption,MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void LogStatusToLogFile(int nStatus, string strErrorMessage)
		{
			// The exit code is set on every call. A file is written only when a log path was
			// given, replacing any existing file with a header line, the status and the message. A
			// write failure is passed to LogError instead.
			System.Environment.ExitCode=nStatus;
			
			if ( s_strCommandLogFile.Length > 0 )
			{
				TextWriter oLogFile = null;
				try
				{
					oLogFile = new StreamWriter( s_strCommandLogFile, false );
					oLogFile.WriteLine( LicenseStrings.Decode("ᓄᒮᓛᓛᓘᓛᓆ") );
					oLogFile.WriteLine( String.Format( LicenseStrings.Decode("ᒼᓝᓊᓝᓞᓜᒦᓤᒙᓦ"), nStatus ) );
					oLogFile.WriteLine( String.Format( LicenseStrings.Decode("ᒶᓎᓜᓜᓊᓐᓎᒦᓤᒙᓦ"), strErrorMessage ) );
				}
				catch ( Exception oException )
				{
					LicenseUtilityRes.LogError( nStatus, 0, LicenseStrings.Decode("ᒪᒬᒵᓒᓌᒾᓝᓕ"), strErrorMessage,
						oException.Message, oException.StackTrace );
				}
				finally
				{
					if (oLogFile != null)
					{
						oLogFile.Close();
					}
				}
			}
		}

		private void ShowSoftwareConfigurationForm()
		{
			using (ServerConfigForm oServerConfigForm = new ServerConfigForm(m_oSALicClient))
			{
				oServerConfigForm.ShowDialog(this);
				// Refreshes after OK only if no fetch is running.
				if (oServerConfigForm.DialogResult == DialogResult.OK && menuItemRefresh.Enabled)
				{
					RefreshListBox();
				}
			}
		}

		private void SoftwareConfigurationButton_Click(object sender, EventArgs e)
		{
			try
			{
				ShowSoftwareConfigurationForm();
			}
			catch (Exception exception)
			{
				HandleException(this, LicenseStrings.Decode("ᓖᓗᓞᒱᓎᓕᓙᒪᓋᓘᓞᓝᓈᒬᓕᓒᓌᓔ"), SALicErrorCodes.UL4WINFORMS_EVENT_HANDLER_ERROR, exception, false);
			}
		}

		protected override string HelpResourceName
		{
			get
			{
				// Fixed resource name for the help shown through the LicenseForm base.
				return LicenseStrings.Decode("ᓒᓗᓍᓎᓡᒗᓑᓝᓖᓕ");
			}
		}

		private void menuItemDisplayExpired_Click(object sender, EventArgs e)
		{
			// The check mark is flipped before redrawing because AddTermLicensesToTabBar reads it.
			menuItemDisplayExpired.Checked = !menuItemDisplayExpired.Checked;
			featureListView.Items.Clear();
			volumeListView.Items.Clear();
			systemListView.Items.Clear();
			connectedStationLicenses.Items.Clear();
			// This rebuilds the lists from the cached server state without contacting the server.
			// Before the first answer there is no state; that answer then draws the lists.
			if (null != m_CachedLicState)
			{
				DoRefreshTabBar(m_CachedLicState);
			}
		}
	}
} 
