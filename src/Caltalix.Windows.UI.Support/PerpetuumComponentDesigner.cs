/*
 * Loads an instrument definition from an XML file into a preview widget, lets the user edit it in
 * the library's designer form, and writes it back to a chosen XML file. One IndicatorWidget lives
 * for the life of the form and has its Instrument replaced on each load or edit. Nothing can be
 * edited or saved until a file has been loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using PerpetuumSoft.Instrumentation.Windows.Forms.Design;
using PerpetuumSoft.Framework.Serialization;

namespace Caltalix.Windows.UI.Support
{
    public class PerpetuumComponentDesigner : Form
    {
        IndicatorWidget mainControl;

        private System.Windows.Forms.Panel pnlMainControl;
        private System.Windows.Forms.Label lblComponentPath;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btnTemplateFilepath;
        private System.Windows.Forms.Label lblSavingFilepath;
        private System.Windows.Forms.Button btnSavingFilepath;
        private System.Windows.Forms.Panel pnlControlBorder;
        private System.Windows.Forms.LinkLabel lnkRunDesigner;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.ComponentModel.IContainer components = null;

        public PerpetuumComponentDesigner()
        {
            InitializeComponent();
            // The widget is created here but stays off-screen until a file is loaded into
            // pnlMainControl.
            mainControl = new IndicatorWidget();
        }

        private void btnTemplateFilepath_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Removing before adding keeps exactly one instance of the widget in the panel
                    // across repeated loads.
                    pnlMainControl.Controls.Remove(mainControl);
                    mainControl.Instrument = (Instrument)XSerializationManager.Read(openFileDialog1.FileName);
                    mainControl.Location = new Point(0, 0);
                    pnlMainControl.Controls.Add(mainControl);
                    
                }

            }
            catch (Exception exc)
            {
                // Read and cast failures, such as an XML file that does not hold an Instrument,
                // are reported in a message box instead of propagating.
                MessageBox.Show(exc.Message);
            }
        }

        private void lnkRunDesigner_Click(object sender, EventArgs e)
        {
            if (mainControl != null && mainControl.Instrument != null)
            {
                using (DesignerForm d = new DesignerForm())
                {
                    // The designer edits a clone, so cancelling leaves the previewed instrument
                    // unchanged. The edited copy replaces it only on OK.
                    d.Instrument = (Instrument)XSerializationManager.Clone(mainControl.Instrument);
                    if (d.ShowDialog() == DialogResult.OK)
                    {
                        mainControl.Instrument = d.Instrument;
                    }
                }
            }
        }

        private void btnSavingFilepath_Click(object sender, EventArgs e)
        {
            // The save dialog always opens, but nothing is written if no instrument has been
            // loaded.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && mainControl.Instrument != null)
            {
                mainControl.Instrument.Write(saveFileDialog1.FileName);
            }
        }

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
            this.pnlMainControl = new System.Windows.Forms.Panel();
            this.lblComponentPath = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnTemplateFilepath = new System.Windows.Forms.Button();
            this.lblSavingFilepath = new System.Windows.Forms.Label();
            this.btnSavingFilepath = new System.Windows.Forms.Button();
            this.pnlControlBorder = new System.Windows.Forms.Panel();
            this.lnkRunDesigner = new System.Windows.Forms.LinkLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.pnlControlBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMainControl
            // 
            this.pnlMainControl.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMainControl.Location = new System.Drawing.Point(5, 5);
            this.pnlMainControl.Name = "pnlMainControl";
            this.pnlMainControl.Size = new System.Drawing.Size(198, 302);
            this.pnlMainControl.TabIndex = 0;
            // 
            // lblComponentPath
            // 
            this.lblComponentPath.AutoSize = true;
            this.lblComponentPath.Location = new System.Drawing.Point(237, 49);
            this.lblComponentPath.Name = "lblComponentPath";
            this.lblComponentPath.Size = new System.Drawing.Size(94, 13);
            this.lblComponentPath.TabIndex = 2;
            this.lblComponentPath.Text = "Template Filepath:";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = ".xml|*.xml";
            // 
            // btnTemplateFilepath
            // 
            this.btnTemplateFilepath.Location = new System.Drawing.Point(240, 79);
            this.btnTemplateFilepath.Name = "btnTemplateFilepath";
            this.btnTemplateFilepath.Size = new System.Drawing.Size(64, 23);
            this.btnTemplateFilepath.TabIndex = 3;
            this.btnTemplateFilepath.Text = "Load";
            this.btnTemplateFilepath.UseVisualStyleBackColor = true;
            this.btnTemplateFilepath.Click += new System.EventHandler(this.btnTemplateFilepath_Click);
            // 
            // lblSavingFilepath
            // 
            this.lblSavingFilepath.AutoSize = true;
            this.lblSavingFilepath.Location = new System.Drawing.Point(237, 117);
            this.lblSavingFilepath.Name = "lblSavingFilepath";
            this.lblSavingFilepath.Size = new System.Drawing.Size(83, 13);
            this.lblSavingFilepath.TabIndex = 2;
            this.lblSavingFilepath.Text = "Saving Filepath:";
            // 
            // btnSavingFilepath
            // 
            this.btnSavingFilepath.Location = new System.Drawing.Point(240, 145);
            this.btnSavingFilepath.Name = "btnSavingFilepath";
            this.btnSavingFilepath.Size = new System.Drawing.Size(64, 23);
            this.btnSavingFilepath.TabIndex = 3;
            this.btnSavingFilepath.Text = "Save";
            this.btnSavingFilepath.UseVisualStyleBackColor = true;
            this.btnSavingFilepath.Click += new System.EventHandler(this.btnSavingFilepath_Click);
            // 
            // pnlControlBorder
            // 
            this.pnlControlBorder.BackColor = System.Drawing.Color.Red;
            this.pnlControlBorder.Controls.Add(this.pnlMainControl);
            this.pnlControlBorder.Location = new System.Drawing.Point(12, 49);
            this.pnlControlBorder.Name = "pnlControlBorder";
            this.pnlControlBorder.Size = new System.Drawing.Size(208, 315);
            this.pnlControlBorder.TabIndex = 4;
            // 
            // lnkRunDesigner
            // 
            this.lnkRunDesigner.AutoSize = true;
            this.lnkRunDesigner.Location = new System.Drawing.Point(83, 390);
            this.lnkRunDesigner.Name = "lnkRunDesigner";
            this.lnkRunDesigner.Size = new System.Drawing.Size(72, 13);
            this.lnkRunDesigner.TabIndex = 5;
            this.lnkRunDesigner.TabStop = true;
            this.lnkRunDesigner.Text = "Run Designer";
            this.lnkRunDesigner.Click += new System.EventHandler(this.lnkRunDesigner_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = ".xml|*.xml";
            // 
            // PerpetuumComponentDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 429);
            this.Controls.Add(this.lnkRunDesigner);
            this.Controls.Add(this.pnlControlBorder);
            this.Controls.Add(this.btnSavingFilepath);
            this.Controls.Add(this.lblSavingFilepath);
            this.Controls.Add(this.btnTemplateFilepath);
            this.Controls.Add(this.lblComponentPath);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PerpetuumComponentDesigner";
            this.Text = "PerpetuumComponentDesigner";
            this.pnlControlBorder.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
