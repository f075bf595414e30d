/*
 * Shows an about dialog that fills its title and version labels from App6 when it loads, closes
 * itself on OK, and starts the System Information tool from the other button. The cmdOK and
 * cmdSysInfo setters move their Click handler from the old button to the new one, so the control
 * assignments in InitializeComponent are what connect the buttons to their handlers. StartSysInfo
 * looks up the tool's path in HKEY_LOCAL_MACHINE through GetKeyValue, which wraps the Win32 open,
 * query and close registry calls. If no usable path is found, it shows a message box instead.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CodeArchitects.VB6Library;
using Microsoft.VisualBasic.CompilerServices;

namespace MDIDemo2
{
    [DesignerGenerated]
    internal partial class frmAbout : VB6Form
    {
        /// <summary>
        /// Shared by all instances and filled in the constructor under a lock; it holds weak
        /// references, so adding a form here does not keep that form alive.
        /// </summary>
        private static ArrayList __ENCList;
        private IContainer components;

        /// <summary>
        /// Built in InitializeComponents only after both line controls exist; the elements are
        /// ordered Line1_001, then Line1_000.
        /// </summary>
        public VB6ControlArray<VB6Line> Line1;
        [AccessedThroughProperty("picIcon")]
        private VB6PictureBox _picIcon;
        public virtual VB6PictureBox picIcon
        {
            [DebuggerNonUserCode]
            get
            {
                return _picIcon;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                _picIcon = value;
            }
        }
        [AccessedThroughProperty("cmdOK")]
        private VB6CommandButton _cmdOK;
        public virtual VB6CommandButton cmdOK
        {
            [DebuggerNonUserCode]
            get
            {
                return _cmdOK;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                // Detaching from the previous button before storing the new one stops a replaced
                // button from still calling cmdOK_Click; a null value leaves no handler attached.
                if (_cmdOK != null) _cmdOK.Click -= cmdOK_Click;
                _cmdOK = value;
                if (_cmdOK != null) _cmdOK.Click += cmdOK_Click;
            }
        }
        [AccessedThroughProperty("cmdSysInfo")]
        private VB6CommandButton _cmdSysInfo;
        public virtual VB6CommandButton cmdSysInfo
        {
            [DebuggerNonUserCode]
            get
            {
                return _cmdSysInfo;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                // Same handler swap as cmdOK, for cmdSysInfo_Click.
                if (_cmdSysInfo != null) _cmdSysInfo.Click -= cmdSysInfo_Click;
                _cmdSysInfo = value;
                if (_cmdSysInfo != null) _cmdSysInfo.Click += cmdSysInfo_Click;
            }
        }
        [AccessedThroughProperty("lblDescription")]
        private VB6Label _lblDescription;
        public virtual VB6Label lblDescription
        {
            [DebuggerNonUserCode]
            get
            {
                return _lblDescription;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                _lblDescription = value;
            }
        }
        [AccessedThroughProperty("lblTitle")]
        private VB6Label _lblTitle;
        public virtual VB6Label lblTitle
        {
            [DebuggerNonUserCode]
            get
            {
                return _lblTitle;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                _lblTitle = value;
            }
        }
        [AccessedThroughProperty("Line1_001")]
        private VB6Line _Line1_001;
        public virtual VB6Line Line1_001
        {
            [DebuggerNonUserCode]
            get
            {
                return _Line1_001;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                _Line1_001 = value;
            }
        }
        [AccessedThroughProperty("Line1_000")]
        private VB6Line _Line1_000;
        public virtual VB6Line Line1_000
        {
            [DebuggerNonUserCode]
            get
            {
                return _Line1_000;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                _Line1_000 = value;
            }
        }
        [AccessedThroughProperty("lblVersion")]
        private VB6Label _lblVersion;
        public virtual VB6Label lblVersion
        {
            [DebuggerNonUserCode]
            get
            {
                return _lblVersion;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                _lblVersion = value;
            }
        }
        [AccessedThroughProperty("lblDisclaimer")]
        private VB6Label _lblDisclaimer;
        public virtual VB6Label lblDisclaimer
        {
            [DebuggerNonUserCode]
            get
            {
                return _lblDisclaimer;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                _lblDisclaimer = value;
            }
        }
        /// <summary>
        /// The ANSI entry points with VBByRefStr strings pass each string by reference, so the
        /// native side can write into the caller's string; GetKeyValue relies on this to receive
        /// data in sBuffer.
        /// </summary>
        [DllImport("advapi32", EntryPoint = "RegOpenKeyExA", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern int RegOpenKeyEx(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSubKey, int ulOptions, int samDesired, ref int phkResult);
        [DllImport("advapi32", EntryPoint = "RegQueryValueExA", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern int RegQueryValueEx(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName, int lpReserved, ref int lpType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpData, ref int lpcbData);

        [DllImport("advapi32", EntryPoint = "RegCloseKey", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern int RegCloseKey(int hKey);

        private const int KEY_ALL_ACCESS = 131135;
        private const int KEY_READ = 131097;
        private const int HKEY_LOCAL_MACHINE = -2147483646;
        private const short ERROR_SUCCESS = 0;
        private const short REG_SZ = 1;
        private const short REG_DWORD = 4;
        /// <summary>
        /// StartSysInfo tries the gREGKEYSYSINFO/gREGVALSYSINFO pair first and uses its value as
        /// the full executable path; this pair is the fallback, and its value is treated as a
        /// folder that MSINFO32.EXE is appended to.
        /// </summary>
        private const string gREGKEYSYSINFOLOC = "SOFTWARE\\Microsoft\\Shared Tools Location";
        private const string gREGVALSYSINFOLOC = "MSINFO";
        private const string gREGKEYSYSINFO = "SOFTWARE\\Microsoft\\Shared Tools\\MSINFO";
        private const string gREGVALSYSINFO = "PATH";

        /// <summary>
        /// Runs once before the first instance, so library initialization is done before any form
        /// controls are created.
        /// </summary>
        static frmAbout()
        {
            __ENCList = new ArrayList();
            VisualBasic6_Support.EnsureVB6LibraryInitialization();
        }

        [DebuggerNonUserCode]
        public frmAbout()
        {
            // Subscribed before the controls are built, so Form_Load fires when the form loads.
            Load += Form_Load;
            lock (__ENCList)
                __ENCList.Add(new WeakReference(this));

            InitializeComponents();
        }

        [DebuggerNonUserCode]
        protected override void InitializeComponents()
        {
            // Line1 has to be built after InitializeComponent; before that call Line1_001 and
            // Line1_000 are still null.
            ObjectIsInitializing = true;
            InitializeComponent();
            Line1 = new VB6ControlArray<VB6Line>(
                    new VB6Line[] { Line1_001, Line1_000 }
                    );
            ObjectIsInitializing = false;
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Components are disposed only on an explicit dispose; base.Dispose sits in
                // finally so it still runs if that throws.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAbout));
            this.picIcon = new CodeArchitects.VB6Library.VB6PictureBox();
            this.cmdOK = new CodeArchitects.VB6Library.VB6CommandButton();
            this.cmdSysInfo = new CodeArchitects.VB6Library.VB6CommandButton();
            this.lblDescription = new CodeArchitects.VB6Library.VB6Label();
            this.lblTitle = new CodeArchitects.VB6Library.VB6Label();
            this.Line1_001 = new CodeArchitects.VB6Library.VB6Line();
            this.Line1_000 = new CodeArchitects.VB6Library.VB6Line();
            this.lblVersion = new CodeArchitects.VB6Library.VB6Label();
            this.lblDisclaimer = new CodeArchitects.VB6Library.VB6Label();
            ((System.ComponentModel.ISupportInitialize)(this.Line1_001)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Line1_000)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(36, 36);
            this.picIcon.Location = new System.Drawing.Point(16, 16);
            this.picIcon.AutoSize = true;
            this.picIcon.BackColor = VBMigrationStudio_SupportMethods.FromOleColor6(12632256);
            this.picIcon.Picture = ((System.Drawing.Image)(resources.GetObject("picIcon.Picture")));
            this.picIcon.ScaleHeight = 480f;
            this.picIcon.ScaleMode = CodeArchitects.VB6Library.VBRUN.ScaleModeConstants.vbUser;
            this.picIcon.ScaleWidth = 480f;
            this.picIcon.TabIndex = 2;
            this.picIcon.TabStop = false;
            // 
            // cmdOK
            // 
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(84, 23);
            this.cmdOK.Location = new System.Drawing.Point(283, 175);
            this.cmdOK.Caption = "OK";
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Tag = "OK";
            this.CancelButton = cmdOK;
            this.AcceptButton = cmdOK;
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.None;
            // 
            // cmdSysInfo
            // 
            this.cmdSysInfo.Name = "cmdSysInfo";
            this.cmdSysInfo.Size = new System.Drawing.Size(83, 23);
            this.cmdSysInfo.Location = new System.Drawing.Point(284, 205);
            this.cmdSysInfo.Caption = "&System Info...";
            this.cmdSysInfo.TabIndex = 1;
            this.cmdSysInfo.Tag = "&System Info...";
            // 
            // lblDescription
            // 
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(259, 78);
            this.lblDescription.Location = new System.Drawing.Point(70, 75);
            this.lblDescription.Caption = "A demonstration that you can build better MDI apps using forms' properties and methods";
            this.lblDescription.ForeColor = VBMigrationStudio_SupportMethods.FromOleColor6(0);
            this.lblDescription.TabIndex = 6;
            this.lblDescription.Tag = "App Description";
            // 
            // lblTitle
            // 
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(259, 32);
            this.lblTitle.Location = new System.Drawing.Point(70, 16);
            this.lblTitle.Caption = "Application Title";
            this.lblTitle.ForeColor = VBMigrationStudio_SupportMethods.FromOleColor6(0);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.Tag = "Application Title";
            // 
            // Line1_001
            // 
            this.Line1_001.Name = "Line1_001";
            this.Line1_001.ParentForm = this;
            this.Line1_001.BorderColor = VBMigrationStudio_SupportMethods.FromOleColor6(8421504);
            this.Line1_001.BorderStyle = CodeArchitects.VB6Library.VBRUN.BorderStyleConstants.vbBSInsideSolid;
            this.Line1_001.X1 = 225f;
            this.Line1_001.X2 = 5450f;
            this.Line1_001.Y1 = 2430f;
            this.Line1_001.Y2 = 2430f;
            // 
            // Line1_000
            // 
            this.Line1_000.Name = "Line1_000";
            this.Line1_000.ParentForm = this;
            this.Line1_000.BorderColor = VBMigrationStudio_SupportMethods.FromOleColor6(16777215);
            this.Line1_000.BorderWidth = 2;
            this.Line1_000.X1 = 240f;
            this.Line1_000.X2 = 5450f;
            this.Line1_000.Y1 = 2445f;
            this.Line1_000.Y2 = 2445f;
            // 
            // lblVersion
            // 
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(259, 15);
            this.lblVersion.Location = new System.Drawing.Point(70, 52);
            this.lblVersion.Caption = "Version";
            this.lblVersion.TabIndex = 4;
            this.lblVersion.Tag = "Version";
            // 
            // lblDisclaimer
            // 
            this.lblDisclaimer.Name = "lblDisclaimer";
            this.lblDisclaimer.Size = new System.Drawing.Size(258, 55);
            this.lblDisclaimer.Location = new System.Drawing.Point(17, 175);
            this.lblDisclaimer.Caption = "Warning:   feel free to reuse this code in your own application, as well as change it to meet your needs";
            this.lblDisclaimer.ForeColor = VBMigrationStudio_SupportMethods.FromOleColor6(0);
            this.lblDisclaimer.TabIndex = 3;
            this.lblDisclaimer.Tag = "Warning: ...";
            // 
            // frmAbout
            // 
            this.Name = "frmAbout";
            this.BorderStyle = CodeArchitects.VB6Library.VBRUN.FormBorderStyleConstants.vbFixedDouble;
            this.Caption = "About MDIDemo";
            this.MaxButton = false;
            this.MinButton = false;
            this.ShowInTaskbar = false;
            this.StartUpPosition = CodeArchitects.VB6Library.VBRUN.StartUpPositionConstants.vbStartUpOwner;
            this.Tag = "About MDIDemo";
            this.Location = new System.Drawing.Point(3, 22);
            this.ClientSize = new System.Drawing.Size(377, 242);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdSysInfo);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblDisclaimer);
            ((System.ComponentModel.ISupportInitialize)(this.Line1_001)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Line1_000)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Form_Load()
        {
            // Joins the three App6 numbers with dots; for example, Major 1, Minor 2 and Revision
            // 15 give "Version 1.2.15".
            lblVersion.Caption = "Version " + VB6Methods.App6.Major + "." + VB6Methods.App6.Minor + "." + VB6Methods.App6.Revision;
            lblTitle.Caption = VB6Methods.App6.Title;
        }


        private void cmdSysInfo_Click()
        {
            StartSysInfo();
        }

        private void cmdOK_Click()
        {
            // OK is both AcceptButton and CancelButton, so Enter and Esc also reach this handler
            // and unload the form.
            VB6Methods.Unload6(this);
        }

        public void StartSysInfo()
        {
            // These are locals because GetKeyValue takes every argument by ref.
            int KeyRoot = HKEY_LOCAL_MACHINE;
            string KeyName = gREGKEYSYSINFO;
            string SubKeyRef = gREGVALSYSINFO;
            string SysInfoPath = "";
            // The full path of System Information, else the folder that holds it
            if (!GetKeyValue(ref KeyRoot, ref KeyName, ref SubKeyRef, ref SysInfoPath))
            {
                // The full-path lookup failed, so read the folder value instead and keep it only
                // if Dir finds MSINFO32.EXE in that folder; Dir returns "" when nothing matches.
                KeyName = gREGKEYSYSINFOLOC;
                SubKeyRef = gREGVALSYSINFOLOC;
                if (GetKeyValue(ref KeyRoot, ref KeyName, ref SubKeyRef, ref SysInfoPath) && FileSystem.Dir(SysInfoPath + "\\MSINFO32.EXE") != "")
                {
                    SysInfoPath = SysInfoPath + "\\MSINFO32.EXE";
                }
                else
                {
                    SysInfoPath = "";
                }
            }

            // A path from the first lookup is not checked for existence, so an exception from
            // Shell is swallowed and falls through to the same message as a missing path; a
            // successful launch returns before the message.
            try
            {
                if (SysInfoPath != "")
                {
                    Interaction.Shell(SysInfoPath, AppWinStyle.NormalFocus);
                    return;
                }
            }
            catch (Exception)
            {
            }

            Interaction.MsgBox("System Information Is Unavailable At This Time", MsgBoxStyle.OkOnly);
        }

        /// <summary>
        /// Opens KeyName under KeyRoot with KEY_READ, reads value SubKeyRef into a 1024-character
        /// buffer, then trims and formats it by type into KeyVal. Any open or query failure sets
        /// KeyVal to "" and returns false. Each return path calls RegCloseKey.
        /// </summary>
        public bool GetKeyValue(ref int KeyRoot, ref string KeyName, ref string SubKeyRef, ref string KeyVal)
        {
            int hKey = 0;
            int lResult = 0;
            int lDataBufSize = 0;
            int lValueType = 0;
            string sBuffer = "";
            bool result = false;
            int tmpVal;
            // Open the specified key
            lResult = RegOpenKeyEx(
                       KeyRoot,    // Root Key
                       ref KeyName,  // Name of Key Name to Open
                       0,           // Reserved. Must = 0.
                       KEY_READ,    // Security Access Mask
                       ref hKey);   // Handle To The Opened Key Returned
            // Even on this path, RegCloseKey is called with whatever hKey holds after the failed
            // open.
            if (lResult != ERROR_SUCCESS)
            {
                KeyVal = "";
                result = false;
                RegCloseKey(hKey);
                return result;
            }

            // Fills the buffer with 1024 characters of code 0. On entry, lDataBufSize gives the
            // capacity; on return, it holds the number of bytes written.
            sBuffer = VB6Methods.String6(1024, 0);
            lDataBufSize = 1024;
            lResult = RegQueryValueEx(hKey,           // Handle to an open registry key.
                                          ref SubKeyRef,    // Subkey name.
                                              0,            // Reserved.
                                              ref lValueType,   // Type of data.
                                              ref sBuffer,  // Data buffer.
                                              ref lDataBufSize);    // Size of data buffer.

            // After the call above, lDataBufSize must be contains
            // the requested key length
            if (lResult != ERROR_SUCCESS)
            {
                KeyVal = "";
                result = false;
                RegCloseKey(hKey);
                return result;
            }

            // A zero last byte is treated as a terminator and dropped. For example, "ABC" plus its
            // terminator gives a size of 4; the character at position 4 is 0, so Left keeps "ABC".
            if (Strings.Asc(Strings.Mid(sBuffer, lDataBufSize, 1)) == 0) // If requested value is string
            {
                sBuffer = Strings.Left(sBuffer, lDataBufSize - 1);
            }
            else // Else requested value is number
            {
                sBuffer = Strings.Left(sBuffer, lDataBufSize);
            }
            switch (lValueType)
            {
                case REG_SZ:
                    {
                        KeyVal = sBuffer;
                        break;
                    }

                case REG_DWORD:
                    {
                        // Walks the bytes from last to first and adds two hex digits for each,
                        // because registry DWORDs are stored little-endian. For example, bytes 01
                        // 00 00 01 keep all 4 bytes (the last is nonzero) and build "01000001",
                        // which is passed to Format6 with the &h prefix. The text is appended to
                        // KeyVal, so it starts from the caller's value; StartSysInfo passes "".
                        tmpVal = VB6Methods.Len6(sBuffer);
                        while (tmpVal >= 1)
                        {
                            KeyVal = KeyVal + Strings.Right("0" + Conversion.Hex(Strings.Asc(Strings.Mid(sBuffer, tmpVal, 1))), 2);
                            tmpVal = tmpVal - 1;
                        }

                        KeyVal = VB6Methods.Format6("&h" + KeyVal, null, 0, 0);
                        break;
                    }
            }

            // Also reached for value types other than REG_SZ and REG_DWORD, leaving KeyVal as the
            // caller passed it while still returning true.
            result = true;
            RegCloseKey(hKey);
            return result;
        }
    }
}
