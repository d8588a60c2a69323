namespace VelnefenMB
{
    partial class OutputFunction
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_GBxFunktion = new System.Windows.Forms.GroupBox();
            this.m_RBtnFunktionAnalog = new System.Windows.Forms.RadioButton();
            this.m_RBtnFunktionHysterese = new System.Windows.Forms.RadioButton();
            this.m_RBtnFunktionBereich = new System.Windows.Forms.RadioButton();
            this.m_RBtnFunktionGrenzwert = new System.Windows.Forms.RadioButton();
            this.m_RBtnFunktionAlarm = new System.Windows.Forms.RadioButton();
            this.m_RBtnFunktionImpuls = new System.Windows.Forms.RadioButton();
            this.m_RBtnFunktionInaktiv = new System.Windows.Forms.RadioButton();
            this.m_LVwFunktionParam = new System.Windows.Forms.ListView();
            this.m_BtnSchreiben = new System.Windows.Forms.Button();
            this.m_BtnAbbrechen = new System.Windows.Forms.Button();
            this.m_LblParameter1 = new System.Windows.Forms.Label();
            this.m_EBxParameter1 = new System.Windows.Forms.TextBox();
            this.m_EBxParameter2 = new System.Windows.Forms.TextBox();
            this.m_LblParameter2 = new System.Windows.Forms.Label();
            this.m_GBxInversion = new System.Windows.Forms.GroupBox();
            this.m_RBtnInvertiert = new System.Windows.Forms.RadioButton();
            this.m_RBtnNormal = new System.Windows.Forms.RadioButton();
            this.m_CBxResetWert = new System.Windows.Forms.CheckBox();
            this.m_GBxFunktion.SuspendLayout();
            this.m_GBxInversion.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GBxFunktion
            // 
            this.m_GBxFunktion.Controls.Add(this.m_RBtnFunktionAnalog);
            this.m_GBxFunktion.Controls.Add(this.m_RBtnFunktionHysterese);
            this.m_GBxFunktion.Controls.Add(this.m_RBtnFunktionBereich);
            this.m_GBxFunktion.Controls.Add(this.m_RBtnFunktionGrenzwert);
            this.m_GBxFunktion.Controls.Add(this.m_RBtnFunktionAlarm);
            this.m_GBxFunktion.Controls.Add(this.m_RBtnFunktionImpuls);
            this.m_GBxFunktion.Controls.Add(this.m_RBtnFunktionInaktiv);
            this.m_GBxFunktion.Location = new System.Drawing.Point(12, 12);
            this.m_GBxFunktion.Name = "m_GBxFunktion";
            this.m_GBxFunktion.Size = new System.Drawing.Size(150, 180);
            this.m_GBxFunktion.TabIndex = 0;
            this.m_GBxFunktion.TabStop = false;
            this.m_GBxFunktion.Text = "Funktion";
            // 
            // m_RBtnFunktionAnalog
            // 
            this.m_RBtnFunktionAnalog.AutoSize = true;
            this.m_RBtnFunktionAnalog.Location = new System.Drawing.Point(6, 65);
            this.m_RBtnFunktionAnalog.Name = "m_RBtnFunktionAnalog";
            this.m_RBtnFunktionAnalog.Size = new System.Drawing.Size(58, 17);
            this.m_RBtnFunktionAnalog.TabIndex = 6;
            this.m_RBtnFunktionAnalog.TabStop = true;
            this.m_RBtnFunktionAnalog.Text = "Analog";
            this.m_RBtnFunktionAnalog.UseVisualStyleBackColor = true;
            this.m_RBtnFunktionAnalog.CheckedChanged += new System.EventHandler(this.m_RBtnFunktionAnalog_CheckedChanged);
            // 
            // m_RBtnFunktionHysterese
            // 
            this.m_RBtnFunktionHysterese.AutoSize = true;
            this.m_RBtnFunktionHysterese.Location = new System.Drawing.Point(6, 157);
            this.m_RBtnFunktionHysterese.Name = "m_RBtnFunktionHysterese";
            this.m_RBtnFunktionHysterese.Size = new System.Drawing.Size(72, 17);
            this.m_RBtnFunktionHysterese.TabIndex = 5;
            this.m_RBtnFunktionHysterese.TabStop = true;
            this.m_RBtnFunktionHysterese.Text = "Hysterese";
            this.m_RBtnFunktionHysterese.UseVisualStyleBackColor = true;
            this.m_RBtnFunktionHysterese.CheckedChanged += new System.EventHandler(this.m_RBtnFunktionHysterese_CheckedChanged);
            // 
            // m_RBtnFunktionBereich
            // 
            this.m_RBtnFunktionBereich.AutoSize = true;
            this.m_RBtnFunktionBereich.Location = new System.Drawing.Point(6, 134);
            this.m_RBtnFunktionBereich.Name = "m_RBtnFunktionBereich";
            this.m_RBtnFunktionBereich.Size = new System.Drawing.Size(61, 17);
            this.m_RBtnFunktionBereich.TabIndex = 4;
            this.m_RBtnFunktionBereich.TabStop = true;
            this.m_RBtnFunktionBereich.Text = "Bereich";
            this.m_RBtnFunktionBereich.UseVisualStyleBackColor = true;
            this.m_RBtnFunktionBereich.CheckedChanged += new System.EventHandler(this.m_RBtnFunktionBereich_CheckedChanged);
            // 
            // m_RBtnFunktionGrenzwert
            // 
            this.m_RBtnFunktionGrenzwert.AutoSize = true;
            this.m_RBtnFunktionGrenzwert.Location = new System.Drawing.Point(6, 111);
            this.m_RBtnFunktionGrenzwert.Name = "m_RBtnFunktionGrenzwert";
            this.m_RBtnFunktionGrenzwert.Size = new System.Drawing.Size(73, 17);
            this.m_RBtnFunktionGrenzwert.TabIndex = 3;
            this.m_RBtnFunktionGrenzwert.TabStop = true;
            this.m_RBtnFunktionGrenzwert.Text = "Grenzwert";
            this.m_RBtnFunktionGrenzwert.UseVisualStyleBackColor = true;
            this.m_RBtnFunktionGrenzwert.CheckedChanged += new System.EventHandler(this.m_RBtnFunktionGrenzwert_CheckedChanged);
            // 
            // m_RBtnFunktionAlarm
            // 
            this.m_RBtnFunktionAlarm.AutoSize = true;
            this.m_RBtnFunktionAlarm.Location = new System.Drawing.Point(6, 88);
            this.m_RBtnFunktionAlarm.Name = "m_RBtnFunktionAlarm";
            this.m_RBtnFunktionAlarm.Size = new System.Drawing.Size(51, 17);
            this.m_RBtnFunktionAlarm.TabIndex = 2;
            this.m_RBtnFunktionAlarm.TabStop = true;
            this.m_RBtnFunktionAlarm.Text = "Alarm";
            this.m_RBtnFunktionAlarm.UseVisualStyleBackColor = true;
            this.m_RBtnFunktionAlarm.CheckedChanged += new System.EventHandler(this.m_RBtnFunktionAlarm_CheckedChanged);
            // 
            // m_RBtnFunktionImpuls
            // 
            this.m_RBtnFunktionImpuls.AutoSize = true;
            this.m_RBtnFunktionImpuls.Location = new System.Drawing.Point(6, 42);
            this.m_RBtnFunktionImpuls.Name = "m_RBtnFunktionImpuls";
            this.m_RBtnFunktionImpuls.Size = new System.Drawing.Size(55, 17);
            this.m_RBtnFunktionImpuls.TabIndex = 1;
            this.m_RBtnFunktionImpuls.TabStop = true;
            this.m_RBtnFunktionImpuls.Text = "Impuls";
            this.m_RBtnFunktionImpuls.UseVisualStyleBackColor = true;
            this.m_RBtnFunktionImpuls.CheckedChanged += new System.EventHandler(this.m_RBtnFunktionImpuls_CheckedChanged);
            // 
            // m_RBtnFunktionInaktiv
            // 
            this.m_RBtnFunktionInaktiv.AutoSize = true;
            this.m_RBtnFunktionInaktiv.Location = new System.Drawing.Point(6, 19);
            this.m_RBtnFunktionInaktiv.Name = "m_RBtnFunktionInaktiv";
            this.m_RBtnFunktionInaktiv.Size = new System.Drawing.Size(57, 17);
            this.m_RBtnFunktionInaktiv.TabIndex = 0;
            this.m_RBtnFunktionInaktiv.TabStop = true;
            this.m_RBtnFunktionInaktiv.Text = "Inaktiv";
            this.m_RBtnFunktionInaktiv.UseVisualStyleBackColor = true;
            this.m_RBtnFunktionInaktiv.CheckedChanged += new System.EventHandler(this.m_RBtnFunktionInaktiv_CheckedChanged);
            // 
            // m_LVwFunktionParam
            // 
            this.m_LVwFunktionParam.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_LVwFunktionParam.HideSelection = false;
            this.m_LVwFunktionParam.Location = new System.Drawing.Point(168, 17);
            this.m_LVwFunktionParam.MultiSelect = false;
            this.m_LVwFunktionParam.Name = "m_LVwFunktionParam";
            this.m_LVwFunktionParam.ShowGroups = false;
            this.m_LVwFunktionParam.Size = new System.Drawing.Size(189, 175);
            this.m_LVwFunktionParam.TabIndex = 1;
            this.m_LVwFunktionParam.UseCompatibleStateImageBehavior = false;
            this.m_LVwFunktionParam.View = System.Windows.Forms.View.List;
            this.m_LVwFunktionParam.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.m_LVwFunktionParam_ItemChecked);
            this.m_LVwFunktionParam.SelectedIndexChanged += new System.EventHandler(this.m_LVwFunktionParam_SelectedIndexChanged);
            // 
            // m_BtnSchreiben
            // 
            this.m_BtnSchreiben.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_BtnSchreiben.Location = new System.Drawing.Point(505, 338);
            this.m_BtnSchreiben.Name = "m_BtnSchreiben";
            this.m_BtnSchreiben.Size = new System.Drawing.Size(75, 23);
            this.m_BtnSchreiben.TabIndex = 2;
            this.m_BtnSchreiben.Text = "Schreiben";
            this.m_BtnSchreiben.UseVisualStyleBackColor = true;
            this.m_BtnSchreiben.Click += new System.EventHandler(this.m_BtnSchreiben_Click);
            // 
            // m_BtnAbbrechen
            // 
            this.m_BtnAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_BtnAbbrechen.Location = new System.Drawing.Point(12, 338);
            this.m_BtnAbbrechen.Name = "m_BtnAbbrechen";
            this.m_BtnAbbrechen.Size = new System.Drawing.Size(75, 23);
            this.m_BtnAbbrechen.TabIndex = 3;
            this.m_BtnAbbrechen.Text = "Abbrechen";
            this.m_BtnAbbrechen.UseVisualStyleBackColor = true;
            // 
            // m_LblParameter1
            // 
            this.m_LblParameter1.AutoSize = true;
            this.m_LblParameter1.Location = new System.Drawing.Point(378, 31);
            this.m_LblParameter1.Name = "m_LblParameter1";
            this.m_LblParameter1.Size = new System.Drawing.Size(61, 13);
            this.m_LblParameter1.TabIndex = 4;
            this.m_LblParameter1.Text = "Parameter1";
            // 
            // m_EBxParameter1
            // 
            this.m_EBxParameter1.Location = new System.Drawing.Point(486, 28);
            this.m_EBxParameter1.Name = "m_EBxParameter1";
            this.m_EBxParameter1.Size = new System.Drawing.Size(94, 20);
            this.m_EBxParameter1.TabIndex = 5;
            // 
            // m_EBxParameter2
            // 
            this.m_EBxParameter2.Location = new System.Drawing.Point(486, 54);
            this.m_EBxParameter2.Name = "m_EBxParameter2";
            this.m_EBxParameter2.Size = new System.Drawing.Size(94, 20);
            this.m_EBxParameter2.TabIndex = 7;
            // 
            // m_LblParameter2
            // 
            this.m_LblParameter2.AutoSize = true;
            this.m_LblParameter2.Location = new System.Drawing.Point(378, 57);
            this.m_LblParameter2.Name = "m_LblParameter2";
            this.m_LblParameter2.Size = new System.Drawing.Size(61, 13);
            this.m_LblParameter2.TabIndex = 6;
            this.m_LblParameter2.Text = "Parameter2";
            // 
            // m_GBxInversion
            // 
            this.m_GBxInversion.Controls.Add(this.m_RBtnInvertiert);
            this.m_GBxInversion.Controls.Add(this.m_RBtnNormal);
            this.m_GBxInversion.Location = new System.Drawing.Point(380, 86);
            this.m_GBxInversion.Name = "m_GBxInversion";
            this.m_GBxInversion.Size = new System.Drawing.Size(200, 106);
            this.m_GBxInversion.TabIndex = 8;
            this.m_GBxInversion.TabStop = false;
            this.m_GBxInversion.Text = "Umschalten";
            // 
            // m_RBtnInvertiert
            // 
            this.m_RBtnInvertiert.AutoSize = true;
            this.m_RBtnInvertiert.Location = new System.Drawing.Point(43, 37);
            this.m_RBtnInvertiert.Name = "m_RBtnInvertiert";
            this.m_RBtnInvertiert.Size = new System.Drawing.Size(66, 17);
            this.m_RBtnInvertiert.TabIndex = 1;
            this.m_RBtnInvertiert.TabStop = true;
            this.m_RBtnInvertiert.Text = "Invertiert";
            this.m_RBtnInvertiert.UseVisualStyleBackColor = true;
            this.m_RBtnInvertiert.CheckedChanged += new System.EventHandler(this.m_RBtnInvertiert_CheckedChanged);
            // 
            // m_RBtnNormal
            // 
            this.m_RBtnNormal.AutoSize = true;
            this.m_RBtnNormal.Location = new System.Drawing.Point(43, 60);
            this.m_RBtnNormal.Name = "m_RBtnNormal";
            this.m_RBtnNormal.Size = new System.Drawing.Size(58, 17);
            this.m_RBtnNormal.TabIndex = 0;
            this.m_RBtnNormal.TabStop = true;
            this.m_RBtnNormal.Text = "Normal";
            this.m_RBtnNormal.UseVisualStyleBackColor = true;
            this.m_RBtnNormal.CheckedChanged += new System.EventHandler(this.m_RBtnNormal_CheckedChanged);
            // 
            // m_CBxResetWert
            // 
            this.m_CBxResetWert.AutoSize = true;
            this.m_CBxResetWert.Location = new System.Drawing.Point(17, 207);
            this.m_CBxResetWert.Name = "m_CBxResetWert";
            this.m_CBxResetWert.Size = new System.Drawing.Size(123, 17);
            this.m_CBxResetWert.TabIndex = 9;
            this.m_CBxResetWert.Text = "Ereigniswert löschen";
            this.m_CBxResetWert.UseVisualStyleBackColor = true;
            // 
            // OutputFunction
            // 
            this.AcceptButton = this.m_BtnSchreiben;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_BtnAbbrechen;
            this.ClientSize = new System.Drawing.Size(592, 373);
            this.Controls.Add(this.m_CBxResetWert);
            this.Controls.Add(this.m_GBxInversion);
            this.Controls.Add(this.m_EBxParameter2);
            this.Controls.Add(this.m_LblParameter2);
            this.Controls.Add(this.m_EBxParameter1);
            this.Controls.Add(this.m_LblParameter1);
            this.Controls.Add(this.m_BtnAbbrechen);
            this.Controls.Add(this.m_BtnSchreiben);
            this.Controls.Add(this.m_LVwFunktionParam);
            this.Controls.Add(this.m_GBxFunktion);
            this.Name = "OutputFunction";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ausgabe Funktion festlegen";
            this.Shown += new System.EventHandler(this.OutputFunction_Shown);
            this.m_GBxFunktion.ResumeLayout(false);
            this.m_GBxFunktion.PerformLayout();
            this.m_GBxInversion.ResumeLayout(false);
            this.m_GBxInversion.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox m_GBxFunktion;
        private System.Windows.Forms.RadioButton m_RBtnFunktionHysterese;
        private System.Windows.Forms.RadioButton m_RBtnFunktionBereich;
        private System.Windows.Forms.RadioButton m_RBtnFunktionGrenzwert;
        private System.Windows.Forms.RadioButton m_RBtnFunktionAlarm;
        private System.Windows.Forms.RadioButton m_RBtnFunktionImpuls;
        private System.Windows.Forms.RadioButton m_RBtnFunktionInaktiv;
        private System.Windows.Forms.ListView m_LVwFunktionParam;
        private System.Windows.Forms.Button m_BtnSchreiben;
        private System.Windows.Forms.Button m_BtnAbbrechen;
        private System.Windows.Forms.RadioButton m_RBtnFunktionAnalog;
        private System.Windows.Forms.Label m_LblParameter1;
        private System.Windows.Forms.TextBox m_EBxParameter1;
        private System.Windows.Forms.TextBox m_EBxParameter2;
        private System.Windows.Forms.Label m_LblParameter2;
        private System.Windows.Forms.GroupBox m_GBxInversion;
        private System.Windows.Forms.RadioButton m_RBtnInvertiert;
        private System.Windows.Forms.RadioButton m_RBtnNormal;
        private System.Windows.Forms.CheckBox m_CBxResetWert;
    }
}
