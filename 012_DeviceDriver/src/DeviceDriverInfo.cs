using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DeviceDriver {
	/// <summary>
	/// Zusammenfassung für Device_Driver_Info.
	/// </summary>
	public class DeviceDriverInfo : System.Windows.Forms.UserControl {
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblActualStatus;
		private System.Windows.Forms.ContextMenu ctmErrorDetails;

		/// <summary>
		/// This starts at the enum's zero value until State or error() assigns it.
		/// </summary>
		private DeviceDriverInfoState _disState;
		private int _intErrorCode;
		private String _strErrorMessage;
		private DeviceDriverData _dddActiveDeviceDriverData;


		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.lblStatus = new System.Windows.Forms.Label();
			this.lblActualStatus = new System.Windows.Forms.Label();
			this.ctmErrorDetails = new System.Windows.Forms.ContextMenu();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new System.Drawing.Point(3, 0);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(47, 13);
			this.lblStatus.TabIndex = 1;
			this.lblStatus.Text = "lblStatus";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActualStatus
			// 
			this.lblActualStatus.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblActualStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActualStatus.Location = new System.Drawing.Point(136, 0);
			this.lblActualStatus.Name = "lblActualStatus";
			this.lblActualStatus.Size = new System.Drawing.Size(75, 18);
			this.lblActualStatus.TabIndex = 0;
			this.lblActualStatus.Text = "lblActualStatus";
			this.lblActualStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblActualStatus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblActualStatus_MouseDown);
			// 
			// Plugin_Info
			// 
			this.Controls.Add(this.lblActualStatus);
			this.Controls.Add(this.lblStatus);
			this.Name = "PluginInfo";
			this.Size = new System.Drawing.Size(211, 18);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Konstruktor
		/// </summary>
		public DeviceDriverInfo() {
			// Erforderlich für die Windows Form-Designerunterstützung

			InitializeComponent();

			// These values appear in the error dialog if ERROR was set through State instead of
			// error().
			this._intErrorCode = -1;
			this._strErrorMessage = "";

		}

		/// <summary>
		/// Setzt die Daten des aktuell verwendeten Plug-Ins.
		/// </summary>
		/// <param name="dddActiveDeviceDriverData">Die Daten des aktuell verwendeten DeviceDrivers.</param>
		public DeviceDriverData ActiveDeviceDriverData {
			set {
				this._dddActiveDeviceDriverData = value;
			}
		}


		/// <summary>
		/// Setzt die Sprache.
		/// </summary>
		public void updateLanguage() {
			CyteLor.ResourceFormatter rs = CyteLor.ResourceFormatter.CreateInstance();

			this.lblStatus.Text = rs.getString("state");

			// Passing the current state back only redraws it in the new language. Because of the
			// ERROR guard, the state cannot change here.
			this.updateStatus(_disState);

		}


		/// <summary>
		/// Setzt den Anzeigestatus des DeviceDrivers.
		/// </summary>
		public DeviceDriverInfoState State {
			get {
				return(this._disState);
			}
			set {
				// The setter goes through updateStatus, so while ERROR is set, assignments are
				// ignored and the getter keeps returning ERROR.
				this.updateStatus(value);
			}
		}


		/// <summary>
		/// Setzt einen Fehler für den DeviceDriver.
		/// Der DeviceDriver-Status wird dabei auf ERROR gesetzt.
		/// </summary>
		/// <param name="intErrorNumber">Die Fehlernummer.</param>
		/// <param name="strErrorDescription">Eine Fehlerbeschreibung.</param>
		public void error(int intErrorNumber, String strErrorDescription) {
			this._intErrorCode = intErrorNumber;
			this._strErrorMessage = strErrorDescription;

			// A second error while ERROR is shown still overwrites the code and message that the
			// details dialog will show.
			updateStatus(DeviceDriverInfoState.ERROR);
		}


		/// <summary>
		/// Achtung: Der Name der Methode wurde geändert von public auf private, 
		/// DeviceDriverInfoStates dürfen über das Plug-In also nur noch
		/// über das state-Property gesetzt werden.
		/// Setzt den DeviceDriverInfoState.
		/// </summary>
		/// <param name="disState">Der neue DeviceDriverInfoState</param>
		private void updateStatus(DeviceDriverInfoState disState) {

			// der neue Status darf nur dann eingetragen werden,
			// wenn momentan kein Fehlerstatus gesetzt ist.
			// Im Fehlerstatus muss vom Benutzer (zunächst) eine
			// Bestätigung vorgenommen werden
			if(_disState != DeviceDriverInfoState.ERROR) {
				this._disState = disState;
			}


			// den Status in Anzeige umsetzen
			CyteLor.ResourceFormatter rs = CyteLor.ResourceFormatter.CreateInstance();
			// This switches on the field, not the parameter, so a state blocked by ERROR still
			// redraws as ERROR. A value with no case leaves the label unchanged.
			switch(this._disState) {
				case DeviceDriverInfoState.NOT_CONNECTED: {
					this.lblActualStatus.Text = rs.getString("notconnected");
					this.lblActualStatus.BackColor = Color.Gray;
					this.lblActualStatus.ForeColor = SystemColors.ControlText;
					break;
				}
				case DeviceDriverInfoState.CONNECTED: {
					this.lblActualStatus.Text = rs.getString("connected");
					this.lblActualStatus.BackColor = Color.Green;
					this.lblActualStatus.ForeColor = SystemColors.ControlLightLight;
					break;
				}
				case DeviceDriverInfoState.ERROR: {
					this.lblActualStatus.Text = rs.getString("error");
					this.lblActualStatus.BackColor = Color.Red;
					this.lblActualStatus.ForeColor = SystemColors.ControlLightLight;
					break;
				}
			}
		}


		/// <summary>
		/// Behandelt den MouseDown-Event auf dem Anzeigestatus.
		/// Je nach angezeigtem Status werden dabei unterschiedliche Aktionen ausgeführt.
		/// </summary>
		/// <param name="sender">Der Sender des Events.</param>
		/// <param name="e">MouseDown-Event-Daten.</param>
		private void lblActualStatus_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			CyteLor.ResourceFormatter rs = CyteLor.ResourceFormatter.CreateInstance();
			// rechte Maustaste gedrückt?
			if(e.Button.Equals(MouseButtons.Right) && this._disState > DeviceDriverInfoState.NOT_CONNECTED) {

				// ja, Kontextmenü anzeigen
				this.ctmErrorDetails.MenuItems.Clear();
				// The menu is rebuilt on every right-click, so the error item appears only while
				// the state is ERROR.
				MenuItem mniContext = new System.Windows.Forms.MenuItem(rs.getString("plugininfos"), new System.EventHandler(this.mniPluginDetailsClick));
				this.ctmErrorDetails.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{mniContext});


				// bei Fehler auch Menüpunkt zur Anzeige der Fehlerinformationen hinzufügen
				if(this._disState == DeviceDriverInfoState.ERROR) {
					mniContext = new System.Windows.Forms.MenuItem(rs.getString("errordetails"), 
																	new System.EventHandler(this.mniErrorDetailsClick));

					this.ctmErrorDetails.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{mniContext});

				}
				//  Kontextmenü mit PlugIn-Infos anzeigen
				this.ctmErrorDetails.Show(this.lblActualStatus, new System.Drawing.Point(e.X, e.Y));
			}
		}


		/// <summary>
		/// Behandelt den Klick auf den Kontextmenüpunkt "Plugin Details", der die Infos eines Plug-Ins anzeigt.
		/// </summary>
		/// <param name="sender">Der Sender des Events.</param>
		/// <param name="e">Opener-Event-Daten.</param>
		private void mniPluginDetailsClick(object sender, System.EventArgs e) {
			DeviceDriverDetails d = new DeviceDriverDetails(this._dddActiveDeviceDriverData);
			d.ShowDialog();
		}


		/// <summary>
		/// Behandelt den Klick auf den Kontextmenüpunkt "Fehler Details".
		/// (Wert für Fehlernummer und -beschreibung müssen bereits gesetzt sein)
		/// </summary>
		/// <param name="sender">Der Sender des Events.</param>
		/// <param name="e">Opener-Event-Daten.</param>
		private void mniErrorDetailsClick(object sender, System.EventArgs e) {
			DeviceDriverErrorDetails d = new DeviceDriverErrorDetails(this._intErrorCode, this._strErrorMessage);
			// ShowDialog is modal, so the error is cleared only after the user closes the dialog.
			// Code and message are not reset afterwards.
			d.ShowDialog();
			// The field is assigned directly because updateStatus ignores every new state while
			// ERROR is set. Acknowledging an error always returns to CONNECTED, never
			// NOT_CONNECTED.
			this._disState = DeviceDriverInfoState.CONNECTED;
			updateStatus(this._disState);
		}

	}

}
