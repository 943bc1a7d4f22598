/*
 * A settings window that loads connection and payment-provider values from one registry key, lets
 * the user edit them, and writes them back. It also starts and stops a Windows service through
 * ServerHandler. The constructor builds the controls, starts a 2-second timer and fills the fields
 * from the registry. Load then creates the ServerHandler and sets the initial button states. After
 * that, timer ticks and the Start/Stop handlers keep the status bar and buttons in step with the
 * service. Minimizing or closing hides the window, and double-clicking the tray icon shows it
 * again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Security.AccessControl;

namespace CreditCardAuthenticationManager
{
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Every value this form reads or writes lives under this one key. Registry.SetValue
		/// creates the key if it does not exist yet.
		/// </summary>
		private const string RegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Calsaro Corporation Inc.\CCAS";

		private System.Windows.Forms.StatusBar stbMain;
		private System.Windows.Forms.StatusBarPanel stpMessage;
		private System.Windows.Forms.StatusBarPanel stbServerStatus;
		private System.Windows.Forms.StatusBarPanel stbStatus;
		private System.ServiceProcess.ServiceController svcCCAuthenticationServer;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button btnExit;
		private ServerHandler svrHandler;
		private System.Windows.Forms.ImageList imlMainImages;
		private System.Windows.Forms.ErrorProvider erpClients;
		private System.Windows.Forms.ToolTip ttpMain;
		private System.Windows.Forms.NotifyIcon nfyCCAServer;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.TabControl tbcSettings;
		private System.Windows.Forms.TabPage tpgGeneral;
		private System.Windows.Forms.TabPage tpgEPP;
		private System.Windows.Forms.Label lblStep1;
		private System.Windows.Forms.RadioButton rbtEPP;
		private System.Windows.Forms.Label lblStep2;
		private System.Windows.Forms.RadioButton rbtMidAmerican;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblStep11;
		private System.Windows.Forms.Label lblIP;
		private IPAddressControl txtip;
		private System.Windows.Forms.TextBox txtPass;
		private System.Windows.Forms.Label lblPass;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.TextBox txtLib;
		private System.Windows.Forms.Label lblDB;
		private System.Windows.Forms.Panel pnlEPP;
		private System.Windows.Forms.TextBox txtPin;
		private System.Windows.Forms.Label lblPin;
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.Label lblSourceKey;
		/// <summary>
		/// Set to true in Load and cleared after the first successful Start or Stop click. While it
		/// is true, setServerStatus updates only the status panel and leaves the buttons as Load
		/// set them.
		/// </summary>
		private bool isAppStarting;
		private System.Windows.Forms.TabPage tpgMidAm;
		private System.Windows.Forms.Panel pnlMidAmerican;
		private System.Windows.Forms.Button btnSaveMidAm;
		private System.Windows.Forms.Label lblStep3_2;
		private System.Windows.Forms.TextBox txtMerchantPwd;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtMerchantID;
		private System.Windows.Forms.Label lblMerchantID;


		/***************Class Constructor (Start)*******************/
		public frmMain()
		{
			// InitializeComponent has to run before ReadSettings, because ReadSettings writes
			// straight into the controls it creates.
			InitializeComponent();
			timer.Start();
			ReadSettings();
		}


		/// <summary>
		/// Each value that is absent (GetValue returns null) leaves the designer default in place.
		/// An exception, such as a cast failing on a value that is not a string, is swallowed and
		/// skips all remaining values.
		/// </summary>
		private void ReadSettings()
		{
			try
			{
				Object pcn = Registry.GetValue(RegKey, "pcn", null);
				if (pcn != null)
				{
					// "1001" checks the EPP radio button and "2001" checks the other provider's.
					// Any other code leaves the designer default, which has EPP checked.
					switch ((string)pcn)
					{
						case "1001":
							rbtEPP.Checked = true;
							break;
						case "2001":
							rbtMidAmerican.Checked = true;
							break;
						default:
							break;
					}
				}

				Object ip = Registry.GetValue(RegKey, "ip", null);
				if (ip != null)
					txtip.Text = (string)ip;

				Object db = Registry.GetValue(RegKey, "db", null);
				if (db != null)
					txtLib.Text = (string)db;

				Object usr = Registry.GetValue(RegKey, "usr", null);
				if (usr != null)
					txtUser.Text = (string)usr;

				Object pas = Registry.GetValue(RegKey, "pas", null);
				// Secret values are stored reversed, and reversing them again here restores the
				// text that was typed.
				if (pas != null)
					txtPass.Text = RevertValue((string)pas);

				Object sk = Registry.GetValue(RegKey, "sk", null);
				if (sk != null)
					txtSource.Text = RevertValue((string)sk);

				Object pin = Registry.GetValue(RegKey, "pin", null);
				if (pin != null)
					txtPin.Text = RevertValue((string)pin);

				Object mid = Registry.GetValue(RegKey, "mid", null);
				if (mid != null)
					txtMerchantID.Text =RevertValue((string)mid);

				Object mpw = Registry.GetValue(RegKey, "mpw", null);
				if (mpw != null)
					txtMerchantPwd.Text = RevertValue((string)mpw);
			}
			catch (Exception)
			{
			}
		}


		/// <summary>
		/// Values are written one at a time and validation stops at the first bad field, so earlier
		/// values (ip, db, usr) may already be saved when a later check fails. Returns whether all
		/// values were saved.
		/// </summary>
		private bool WriteSettings()
		{
			try
			{
				string user = Environment.UserDomainName + "\\" + Environment.UserName;

				RegistrySecurity regAC = new RegistrySecurity();
				RegistryAccessRule ruleAC = new RegistryAccessRule(user, RegistryRights.FullControl, AccessControlType.Allow);
				regAC.AddAccessRule(ruleAC);

				if (txtip.Text != null && txtip.Text.Trim() != "0.0.0.0")
					Registry.SetValue(RegKey, "ip", txtip.Text);
				else
				{
					MessageBox.Show("Server IP Address is not valid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				if (txtLib.Text.Trim() != "")
					Registry.SetValue(RegKey, "db", txtLib.Text.Trim());
				else
				{
					MessageBox.Show("Library is not valid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				if (txtUser.Text.Trim() != "")
					Registry.SetValue(RegKey, "usr", txtUser.Text.Trim());
				else
				{
					MessageBox.Show("User Name is not valid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				// The password is stored reversed without any emptiness check, so an empty
				// password is saved as an empty string.
				Registry.SetValue(RegKey, "pas", RevertValue(txtPass.Text.Trim()));

				// The provider code is written before that provider's fields are checked. A failed
				// check therefore still leaves the new code in the registry.
				if (rbtEPP.Checked)
				{
					Registry.SetValue(RegKey, "pcn", "1001");
					if (txtSource.Text.Trim() != "")
						Registry.SetValue(RegKey, "sk", RevertValue(txtSource.Text.Trim()));
					else
					{
						MessageBox.Show("Source Key is not valid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
					if (txtPin.Text.Trim() != "")
						Registry.SetValue(RegKey, "pin", RevertValue(txtPin.Text.Trim()));
					else
					{
						MessageBox.Show("Pin is not valid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
				}
				else if (rbtMidAmerican.Checked)
				{
					Registry.SetValue(RegKey, "pcn", "2001");
					if (txtMerchantID.Text.Trim() != "")
						Registry.SetValue(RegKey, "mid", RevertValue(txtMerchantID.Text.Trim()));
					else
					{
						MessageBox.Show("Merchant ID is not valid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
					if (txtMerchantPwd.Text.Trim() != "")
						Registry.SetValue(RegKey, "mpw", RevertValue(txtMerchantPwd.Text.Trim()));
					else
					{
						MessageBox.Show("Merchant Password is not valid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
				}
				else
				{
					MessageBox.Show("Payment Processing Provider not selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

		}
		#region Revert Value

		/// <summary>
		/// Returns p reversed, for example "ab12" gives "21ba". Applying it twice gives back the
		/// original, which is how ReadSettings recovers what WriteSettings stored. An empty string
		/// gives an empty string, and a null p throws at ToCharArray, which is outside the try
		/// block.
		/// </summary>
		private string RevertValue(string p)
		{
			char[] charry = p.ToCharArray();
			char[] rev = new char[charry.Length];
			string revstr = "";
			int j = charry.Length - 1;

			try
			{
				// i moves forward from the first index while j moves back from the last, so the
				// characters are copied in reverse order.
				for (int i = 0; i < charry.Length; i++)
				{
					rev[i] = charry[j];
					j--;
				}
				foreach (char r in rev)
					revstr += r;
			}
			catch (Exception)
			{
			}

			return revstr;
		}
		#endregion
		#region Server Utility Method

		/// <summary>
		/// The panel is cleared first, so if getStatus throws, the panel stays blank. Only the
		/// exact strings "Running" and "Stopped" change the buttons; any other status is just
		/// displayed.
		/// </summary>
		private void setServerStatus()
		{
			stbServerStatus.Text = "";
			try
			{
				stbServerStatus.Text = svrHandler.getStatus();
				if (stbServerStatus.Text == "Running" && !isAppStarting)
				{
					stbMain.Panels[0].Text = "Server started successfully";
					btnStart.Enabled = false;
					btnStop.Enabled = true;
				}
				else if (stbServerStatus.Text == "Stopped" && !isAppStarting)
				{
					stbMain.Panels[0].Text = "Server stopped successfully";
					btnStart.Enabled = true;
					btnStop.Enabled = false;
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		/***************Class Destructor (Start)********************/
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.imlMainImages = new System.Windows.Forms.ImageList(this.components);
			this.stbMain = new System.Windows.Forms.StatusBar();
			this.stpMessage = new System.Windows.Forms.StatusBarPanel();
			this.stbServerStatus = new System.Windows.Forms.StatusBarPanel();
			this.stbStatus = new System.Windows.Forms.StatusBarPanel();
			this.svcCCAuthenticationServer = new System.ServiceProcess.ServiceController();
			this.btnExit = new System.Windows.Forms.Button();
			this.erpClients = new System.Windows.Forms.ErrorProvider(this.components);
			this.btnStart = new System.Windows.Forms.Button();
			this.ttpMain = new System.Windows.Forms.ToolTip(this.components);
			this.btnStop = new System.Windows.Forms.Button();
			this.nfyCCAServer = new System.Windows.Forms.NotifyIcon(this.components);
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.tbcSettings = new System.Windows.Forms.TabControl();
			this.tpgGeneral = new System.Windows.Forms.TabPage();
			this.txtPass = new System.Windows.Forms.TextBox();
			this.lblPass = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.txtLib = new System.Windows.Forms.TextBox();
			this.lblDB = new System.Windows.Forms.Label();
			this.txtip = new CreditCardAuthenticationManager.IPAddressControl();
			this.lblIP = new System.Windows.Forms.Label();
			this.lblStep11 = new System.Windows.Forms.Label();
			this.rbtMidAmerican = new System.Windows.Forms.RadioButton();
			this.lblStep1 = new System.Windows.Forms.Label();
			this.rbtEPP = new System.Windows.Forms.RadioButton();
			this.tpgEPP = new System.Windows.Forms.TabPage();
			this.pnlEPP = new System.Windows.Forms.Panel();
			this.txtPin = new System.Windows.Forms.TextBox();
			this.lblPin = new System.Windows.Forms.Label();
			this.txtSource = new System.Windows.Forms.TextBox();
			this.lblSourceKey = new System.Windows.Forms.Label();
			this.lblStep2 = new System.Windows.Forms.Label();
			this.tpgMidAm = new System.Windows.Forms.TabPage();
			this.pnlMidAmerican = new System.Windows.Forms.Panel();
			this.txtMerchantPwd = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtMerchantID = new System.Windows.Forms.TextBox();
			this.lblMerchantID = new System.Windows.Forms.Label();
			this.lblStep3_2 = new System.Windows.Forms.Label();
			this.btnSaveMidAm = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.stpMessage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stbServerStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stbStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.erpClients)).BeginInit();
			this.tbcSettings.SuspendLayout();
			this.tpgGeneral.SuspendLayout();
			this.tpgEPP.SuspendLayout();
			this.pnlEPP.SuspendLayout();
			this.tpgMidAm.SuspendLayout();
			this.pnlMidAmerican.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imlMainImages
			// 
			this.imlMainImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlMainImages.ImageStream")));
			this.imlMainImages.TransparentColor = System.Drawing.Color.Magenta;
			this.imlMainImages.Images.SetKeyName(0, "");
			this.imlMainImages.Images.SetKeyName(1, "");
			this.imlMainImages.Images.SetKeyName(2, "CCAServer.ico");
			this.imlMainImages.Images.SetKeyName(3, "Error.bmp");
			this.imlMainImages.Images.SetKeyName(4, "Warning.bmp");
			this.imlMainImages.Images.SetKeyName(5, "Information.bmp");
			this.imlMainImages.Images.SetKeyName(6, "delete.bmp");
			this.imlMainImages.Images.SetKeyName(7, "refresh.bmp");
			this.imlMainImages.Images.SetKeyName(8, "save.bmp");
			// 
			// stbMain
			// 
			this.stbMain.Location = new System.Drawing.Point(0, 268);
			this.stbMain.Name = "stbMain";
			this.stbMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.stpMessage,
            this.stbServerStatus,
            this.stbStatus});
			this.stbMain.ShowPanels = true;
			this.stbMain.Size = new System.Drawing.Size(615, 22);
			this.stbMain.SizingGrip = false;
			this.stbMain.TabIndex = 15;
			// 
			// stpMessage
			// 
			this.stpMessage.Name = "stpMessage";
			this.stpMessage.Width = 275;
			// 
			// stbServerStatus
			// 
			this.stbServerStatus.Name = "stbServerStatus";
			this.stbServerStatus.Width = 225;
			// 
			// stbStatus
			// 
			this.stbStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.stbStatus.Name = "stbStatus";
			this.stbStatus.Width = 115;
			// 
			// svcCCAuthenticationServer
			// 
			this.svcCCAuthenticationServer.ServiceName = "Credit Card Authentication Server";
			// 
			// btnExit
			// 
			this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.Location = new System.Drawing.Point(516, 238);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(92, 24);
			this.btnExit.TabIndex = 3;
			this.btnExit.Text = "&Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// erpClients
			// 
			this.erpClients.ContainerControl = this;
			// 
			// btnStart
			// 
			this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.erpClients.SetIconAlignment(this.btnStart, System.Windows.Forms.ErrorIconAlignment.TopRight);
			this.btnStart.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.Image")));
			this.btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnStart.Location = new System.Drawing.Point(520, 23);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(88, 24);
			this.btnStart.TabIndex = 1;
			this.btnStart.Text = "Start Server";
			this.btnStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ttpMain.SetToolTip(this.btnStart, "Start Credit Card Authentication Server");
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnStop
			// 
			this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
			this.btnStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnStop.Location = new System.Drawing.Point(520, 53);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(88, 24);
			this.btnStop.TabIndex = 2;
			this.btnStop.Text = "Stop Server";
			this.btnStop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ttpMain.SetToolTip(this.btnStop, "Stop Credit Card Authentication Server");
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// nfyCCAServer
			// 
			this.nfyCCAServer.Icon = ((System.Drawing.Icon)(resources.GetObject("nfyCCAServer.Icon")));
			this.nfyCCAServer.Text = "Credit Card Authentication Server";
			this.nfyCCAServer.DoubleClick += new System.EventHandler(this.nfyCCAServer_DoubleClick);
			// 
			// timer
			// 
			this.timer.Interval = 2000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// tbcSettings
			// 
			this.tbcSettings.Controls.Add(this.tpgGeneral);
			this.tbcSettings.Controls.Add(this.tpgEPP);
			this.tbcSettings.Controls.Add(this.tpgMidAm);
			this.tbcSettings.Location = new System.Drawing.Point(7, 5);
			this.tbcSettings.Name = "tbcSettings";
			this.tbcSettings.SelectedIndex = 0;
			this.tbcSettings.Size = new System.Drawing.Size(507, 257);
			this.tbcSettings.TabIndex = 0;
			this.tbcSettings.SelectedIndexChanged += new System.EventHandler(this.tbcSettings_SelectedIndexChanged);
			// 
			// tpgGeneral
			// 
			this.tpgGeneral.Controls.Add(this.txtPass);
			this.tpgGeneral.Controls.Add(this.lblPass);
			this.tpgGeneral.Controls.Add(this.txtUser);
			this.tpgGeneral.Controls.Add(this.lblUser);
			this.tpgGeneral.Controls.Add(this.txtLib);
			this.tpgGeneral.Controls.Add(this.lblDB);
			this.tpgGeneral.Controls.Add(this.txtip);
			this.tpgGeneral.Controls.Add(this.lblIP);
			this.tpgGeneral.Controls.Add(this.lblStep11);
			this.tpgGeneral.Controls.Add(this.rbtMidAmerican);
			this.tpgGeneral.Controls.Add(this.lblStep1);
			this.tpgGeneral.Controls.Add(this.rbtEPP);
			this.tpgGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpgGeneral.Name = "tpgGeneral";
			this.tpgGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpgGeneral.Size = new System.Drawing.Size(499, 231);
			this.tpgGeneral.TabIndex = 0;
			this.tpgGeneral.Text = "General Settings";
			this.tpgGeneral.UseVisualStyleBackColor = true;
			// 
			// txtPass
			// 
			this.txtPass.Location = new System.Drawing.Point(363, 70);
			this.txtPass.MaxLength = 10;
			this.txtPass.Name = "txtPass";
			this.txtPass.PasswordChar = '*';
			this.txtPass.Size = new System.Drawing.Size(98, 20);
			this.txtPass.TabIndex = 3;
			// 
			// lblPass
			// 
			this.lblPass.AutoSize = true;
			this.lblPass.Location = new System.Drawing.Point(292, 73);
			this.lblPass.Name = "lblPass";
			this.lblPass.Size = new System.Drawing.Size(59, 13);
			this.lblPass.TabIndex = 10;
			this.lblPass.Text = "Password :";
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point(114, 70);
			this.txtUser.MaxLength = 10;
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(98, 20);
			this.txtUser.TabIndex = 2;
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.Location = new System.Drawing.Point(16, 73);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(66, 13);
			this.lblUser.TabIndex = 8;
			this.lblUser.Text = "User Name :";
			// 
			// txtLib
			// 
			this.txtLib.Location = new System.Drawing.Point(363, 35);
			this.txtLib.MaxLength = 10;
			this.txtLib.Name = "txtLib";
			this.txtLib.Size = new System.Drawing.Size(100, 20);
			this.txtLib.TabIndex = 1;
			// 
			// lblDB
			// 
			this.lblDB.AutoSize = true;
			this.lblDB.Location = new System.Drawing.Point(292, 39);
			this.lblDB.Name = "lblDB";
			this.lblDB.Size = new System.Drawing.Size(44, 13);
			this.lblDB.TabIndex = 1;
			this.lblDB.Text = "Library :";
			// 
			// txtip
			// 
			this.txtip.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtip.Location = new System.Drawing.Point(114, 35);
			this.txtip.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.txtip.Name = "txtip";
			this.txtip.Size = new System.Drawing.Size(154, 20);
			this.txtip.TabIndex = 0;
			// 
			// lblIP
			// 
			this.lblIP.AutoSize = true;
			this.lblIP.Location = new System.Drawing.Point(16, 39);
			this.lblIP.Name = "lblIP";
			this.lblIP.Size = new System.Drawing.Size(98, 13);
			this.lblIP.TabIndex = 4;
			this.lblIP.Text = "Server IP Address :";
			// 
			// lblStep11
			// 
			this.lblStep11.AutoSize = true;
			this.lblStep11.Location = new System.Drawing.Point(8, 108);
			this.lblStep11.Name = "lblStep11";
			this.lblStep11.Size = new System.Drawing.Size(260, 13);
			this.lblStep11.TabIndex = 3;
			this.lblStep11.Text = "Step 2 : Select the payment processing provider here.";
			// 
			// rbtMidAmerican
			// 
			this.rbtMidAmerican.AutoSize = true;
			this.rbtMidAmerican.Enabled = false;
			this.rbtMidAmerican.Location = new System.Drawing.Point(34, 168);
			this.rbtMidAmerican.Name = "rbtMidAmerican";
			this.rbtMidAmerican.Size = new System.Drawing.Size(135, 17);
			this.rbtMidAmerican.TabIndex = 5;
			this.rbtMidAmerican.Text = "Through Mid American.";
			this.rbtMidAmerican.UseVisualStyleBackColor = true;
			this.rbtMidAmerican.CheckedChanged += new System.EventHandler(this.rbtMidAmerican_CheckedChanged);
			// 
			// lblStep1
			// 
			this.lblStep1.AutoSize = true;
			this.lblStep1.Location = new System.Drawing.Point(8, 10);
			this.lblStep1.Name = "lblStep1";
			this.lblStep1.Size = new System.Drawing.Size(137, 13);
			this.lblStep1.TabIndex = 1;
			this.lblStep1.Text = "Step 1 : AS400 Information.";
			// 
			// rbtEPP
			// 
			this.rbtEPP.AutoSize = true;
			this.rbtEPP.Checked = true;
			this.rbtEPP.Location = new System.Drawing.Point(34, 138);
			this.rbtEPP.Name = "rbtEPP";
			this.rbtEPP.Size = new System.Drawing.Size(234, 17);
			this.rbtEPP.TabIndex = 4;
			this.rbtEPP.TabStop = true;
			this.rbtEPP.Text = "Through Electronic Payment Provider (EPP).";
			this.rbtEPP.UseVisualStyleBackColor = true;
			this.rbtEPP.CheckedChanged += new System.EventHandler(this.rbtEPP_CheckedChanged);
			// 
			// tpgEPP
			// 
			this.tpgEPP.Controls.Add(this.pnlEPP);
			this.tpgEPP.Controls.Add(this.lblStep2);
			this.tpgEPP.Location = new System.Drawing.Point(4, 22);
			this.tpgEPP.Name = "tpgEPP";
			this.tpgEPP.Padding = new System.Windows.Forms.Padding(3);
			this.tpgEPP.Size = new System.Drawing.Size(499, 231);
			this.tpgEPP.TabIndex = 1;
			this.tpgEPP.Text = "EPP Settings";
			this.tpgEPP.UseVisualStyleBackColor = true;
			// 
			// pnlEPP
			// 
			this.pnlEPP.Controls.Add(this.txtPin);
			this.pnlEPP.Controls.Add(this.lblPin);
			this.pnlEPP.Controls.Add(this.txtSource);
			this.pnlEPP.Controls.Add(this.lblSourceKey);
			this.pnlEPP.Location = new System.Drawing.Point(11, 37);
			this.pnlEPP.Name = "pnlEPP";
			this.pnlEPP.Size = new System.Drawing.Size(432, 111);
			this.pnlEPP.TabIndex = 0;
			// 
			// txtPin
			// 
			this.txtPin.Location = new System.Drawing.Point(93, 43);
			this.txtPin.Name = "txtPin";
			this.txtPin.Size = new System.Drawing.Size(308, 20);
			this.txtPin.TabIndex = 1;
			// 
			// lblPin
			// 
			this.lblPin.AutoSize = true;
			this.lblPin.Location = new System.Drawing.Point(19, 46);
			this.lblPin.Name = "lblPin";
			this.lblPin.Size = new System.Drawing.Size(28, 13);
			this.lblPin.TabIndex = 10;
			this.lblPin.Text = "Pin :";
			// 
			// txtSource
			// 
			this.txtSource.Location = new System.Drawing.Point(93, 11);
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(308, 20);
			this.txtSource.TabIndex = 0;
			// 
			// lblSourceKey
			// 
			this.lblSourceKey.AutoSize = true;
			this.lblSourceKey.Location = new System.Drawing.Point(19, 14);
			this.lblSourceKey.Name = "lblSourceKey";
			this.lblSourceKey.Size = new System.Drawing.Size(68, 13);
			this.lblSourceKey.TabIndex = 8;
			this.lblSourceKey.Text = "Source Key :";
			// 
			// lblStep2
			// 
			this.lblStep2.AutoSize = true;
			this.lblStep2.Location = new System.Drawing.Point(8, 10);
			this.lblStep2.Name = "lblStep2";
			this.lblStep2.Size = new System.Drawing.Size(164, 13);
			this.lblStep2.TabIndex = 2;
			this.lblStep2.Text = "Step 3 : Set all necessary values.";
			// 
			// tpgMidAm
			// 
			this.tpgMidAm.Controls.Add(this.pnlMidAmerican);
			this.tpgMidAm.Controls.Add(this.lblStep3_2);
			this.tpgMidAm.Location = new System.Drawing.Point(4, 22);
			this.tpgMidAm.Name = "tpgMidAm";
			this.tpgMidAm.Size = new System.Drawing.Size(499, 231);
			this.tpgMidAm.TabIndex = 2;
			this.tpgMidAm.Text = "Mid American Settings";
			this.tpgMidAm.UseVisualStyleBackColor = true;
			// 
			// pnlMidAmerican
			// 
			this.pnlMidAmerican.Controls.Add(this.txtMerchantPwd);
			this.pnlMidAmerican.Controls.Add(this.lblPassword);
			this.pnlMidAmerican.Controls.Add(this.txtMerchantID);
			this.pnlMidAmerican.Controls.Add(this.lblMerchantID);
			this.pnlMidAmerican.Location = new System.Drawing.Point(11, 37);
			this.pnlMidAmerican.Name = "pnlMidAmerican";
			this.pnlMidAmerican.Size = new System.Drawing.Size(432, 112);
			this.pnlMidAmerican.TabIndex = 14;
			// 
			// txtMerchantPwd
			// 
			this.txtMerchantPwd.Location = new System.Drawing.Point(93, 43);
			this.txtMerchantPwd.Name = "txtMerchantPwd";
			this.txtMerchantPwd.Size = new System.Drawing.Size(308, 20);
			this.txtMerchantPwd.TabIndex = 12;
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(19, 46);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(59, 13);
			this.lblPassword.TabIndex = 14;
			this.lblPassword.Text = "Password :";
			// 
			// txtMerchantID
			// 
			this.txtMerchantID.Location = new System.Drawing.Point(93, 11);
			this.txtMerchantID.Name = "txtMerchantID";
			this.txtMerchantID.Size = new System.Drawing.Size(308, 20);
			this.txtMerchantID.TabIndex = 11;
			// 
			// lblMerchantID
			// 
			this.lblMerchantID.AutoSize = true;
			this.lblMerchantID.Location = new System.Drawing.Point(19, 14);
			this.lblMerchantID.Name = "lblMerchantID";
			this.lblMerchantID.Size = new System.Drawing.Size(72, 13);
			this.lblMerchantID.TabIndex = 13;
			this.lblMerchantID.Text = "Merchant ID :";
			// 
			// lblStep3_2
			// 
			this.lblStep3_2.AutoSize = true;
			this.lblStep3_2.Location = new System.Drawing.Point(8, 10);
			this.lblStep3_2.Name = "lblStep3_2";
			this.lblStep3_2.Size = new System.Drawing.Size(164, 13);
			this.lblStep3_2.TabIndex = 4;
			this.lblStep3_2.Text = "Step 3 : Set all necessary values.";
			// 
			// btnSaveMidAm
			// 
			this.btnSaveMidAm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSaveMidAm.ImageKey = "save.bmp";
			this.btnSaveMidAm.ImageList = this.imlMainImages;
			this.btnSaveMidAm.Location = new System.Drawing.Point(516, 208);
			this.btnSaveMidAm.Name = "btnSaveMidAm";
			this.btnSaveMidAm.Size = new System.Drawing.Size(92, 24);
			this.btnSaveMidAm.TabIndex = 8;
			this.btnSaveMidAm.Text = "&Save Mid ";
			this.btnSaveMidAm.Click += new System.EventHandler(this.btnSaveMidAm_Click);
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSave.ImageKey = "save.bmp";
			this.btnSave.ImageList = this.imlMainImages;
			this.btnSave.Location = new System.Drawing.Point(516, 208);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(92, 24);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "&Save EPP";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(93, 11);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(308, 20);
			this.textBox2.TabIndex = 9;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(19, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(68, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Source Key :";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.textBox2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new System.Drawing.Point(11, 26);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(432, 172);
			this.panel1.TabIndex = 9;
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button1.ImageKey = "save.bmp";
			this.button1.ImageList = this.imlMainImages;
			this.button1.Location = new System.Drawing.Point(473, 215);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 24);
			this.button1.TabIndex = 7;
			this.button1.Text = "&Save";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(190, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(0, 13);
			this.label2.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 10);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(176, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Step 2 : Set all necessary values for";
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(615, 290);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.btnSaveMidAm);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.stbMain);
			this.Controls.Add(this.tbcSettings);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Credit Card Authentication Manager - Version 2.0";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.Resize += new System.EventHandler(this.frmMain_Resize);
			((System.ComponentModel.ISupportInitialize)(this.stpMessage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stbServerStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stbStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.erpClients)).EndInit();
			this.tbcSettings.ResumeLayout(false);
			this.tpgGeneral.ResumeLayout(false);
			this.tpgGeneral.PerformLayout();
			this.tpgEPP.ResumeLayout(false);
			this.tpgEPP.PerformLayout();
			this.pnlEPP.ResumeLayout(false);
			this.pnlEPP.PerformLayout();
			this.tpgMidAm.ResumeLayout(false);
			this.tpgMidAm.PerformLayout();
			this.pnlMidAmerican.ResumeLayout(false);
			this.pnlMidAmerican.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Main Entry Point
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new frmMain());
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// The ServerHandler wraps the service controller whose ServiceName is set in
		/// InitializeComponent. The button that does not apply to the current state is disabled,
		/// and the tray icon is shown so a hidden window can be restored. Only the save button for
		/// the checked provider is made visible.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			svrHandler = new ServerHandler(svcCCAuthenticationServer);
			isAppStarting = true;
			if (svrHandler.isServerStarted())
			{
				btnStart.Enabled = false;
			}
			else
			{
				btnStop.Enabled = false;
			}
			nfyCCAServer.Visible = true;
			if (rbtEPP.Checked)
			{
				btnSave.Visible = true;
				btnSaveMidAm.Visible = false;
			}
			else if (rbtMidAmerican.Checked)
			{
				btnSaveMidAm.Visible = true;
				btnSave.Visible = false;
			}
			
		}

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			stbMain.Panels[0].Text = "Starting Server...";
			
			// isAppStarting is cleared only on success, so from then on timer ticks also update
			// the buttons.
			if (svrHandler.StartServer())
			{
				isAppStarting = false;
				setServerStatus();
				btnStart.Enabled = false;
				btnStop.Enabled = true;
			}
			else
				stbMain.Panels[0].Text = "Unable to start server";
			
		}

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			stbMain.Panels[0].Text = "Stopping Server...";
			if (svrHandler.StopServer())//if success
			{
				isAppStarting = false;
				setServerStatus();
				btnStart.Enabled = true;
				btnStop.Enabled = false;
			}
			else
				stbMain.Panels[0].Text = "Unable to stop server";
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Runs every 2000 ms. stpMessage is Panels[0], so any message written there lasts at most
		/// until the next tick, including the one setServerStatus just wrote.
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			setServerStatus();
			stpMessage.Text = "";
		}

		/// <summary>
		/// The window is restored only when it is hidden. BringToFront is called only if the window
		/// was also minimized.
		/// </summary>
		private void nfyCCAServer_DoubleClick(object sender, System.EventArgs e)
		{
			if (!this.Visible)
			{
				this.Visible = true;
				if (WindowState == FormWindowState.Minimized)
				{
					WindowState = FormWindowState.Normal;
					this.BringToFront();
				}
			}

		}

		/// <summary>
		/// Minimizing hides the window, leaving only the tray icon to bring it back.
		/// </summary>
		private void frmMain_Resize(object sender, System.EventArgs e)
		{
			if (WindowState == FormWindowState.Minimized && this.Visible == true)
			{
				WindowState = FormWindowState.Minimized;
				this.Visible = false;
			}
		}

		/// <summary>
		/// A close request hides and minimizes the window.
		/// </summary>
		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
			this.Visible = false;
		}

		/// <summary>
		/// When the service is running, Source Key and Pin are checked before the service is
		/// stopped. When it is already stopped, the handler goes straight to WriteSettings, which
		/// does its own validation.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (svrHandler.isServerStarted())
			{
				if ((rbtEPP.Checked && txtSource.Text == "") || txtPin.Text == "")
				{
					MessageBox.Show("Source Key or Pin is empty", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				stpMessage.Text = "Stopping the server ......";
				// The service is stopped before writing, presumably so it does not keep running on
				// the old settings; the user must start it again, which is why Start is enabled and
				// Stop disabled.
				svrHandler.StopServer();
				btnStart.Enabled = true;
				btnStop.Enabled = false;
			}
			if (!WriteSettings())
				return;
			stpMessage.Text = "Changes successfully saved.";
			MessageBox.Show("Changes successfully saved.");
		}
		/// <summary>
		/// Unlike the EPP save, this handler does not stop the service. On success it reports only
		/// in the status panel and shows no message box.
		/// </summary>
		private void btnSaveMidAm_Click(object sender, System.EventArgs e)
		{
			if ((rbtMidAmerican.Checked && txtMerchantID.Text == "") || txtMerchantPwd.Text == "")
			{
				MessageBox.Show("Merchant ID or Password is empty", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else if (WriteSettings())
			{
				stpMessage.Text = "Changes successfully saved.";
			}
		}
		/// <summary>
		/// Each time the tab changes, both provider pages are re-evaluated, and only the controls
		/// on the checked provider's page are enabled. A change of radio button therefore takes
		/// effect on the pages at the next tab switch.
		/// </summary>
		private void tbcSettings_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (rbtEPP.Checked)
			{
				foreach (Control ctrl in tpgEPP.Controls)
					ctrl.Enabled = true;
			}
			else
			{
				foreach (Control ctrl in tpgEPP.Controls)
					ctrl.Enabled = false;
			}

			if (rbtMidAmerican.Checked)
			{
				foreach (Control ctrl in tpgMidAm.Controls)
					ctrl.Enabled = true;
			}
			else
			{
				foreach (Control ctrl in tpgMidAm.Controls)
					ctrl.Enabled = false;
			}
		}

		/// <summary>
		/// Both save buttons sit at the same location, so this handler and the next one swap which
		/// one is visible. Each acts only when its own radio button becomes checked, since
		/// CheckedChanged also fires on the button being unchecked.
		/// </summary>
		private void rbtEPP_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbtEPP.Checked)
			{
				btnSave.Visible = true;
				btnSaveMidAm.Visible = false;
			}
		}

		private void rbtMidAmerican_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbtMidAmerican.Checked)
			{
				btnSave.Visible = false;
				btnSaveMidAm.Visible = true;
			}
		}

		#endregion
	}
}
