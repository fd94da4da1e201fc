namespace Clue_CS2022
{
    partial class formInstructions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formInstructions));
            this.rtxInstructions = new System.Windows.Forms.RichTextBox();
            this.lstHeadings = new System.Windows.Forms.ListBox();
            this.btnScribblate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rtxInstructions
            // 
            this.rtxInstructions.Location = new System.Drawing.Point(199, 12);
            this.rtxInstructions.Name = "rtxInstructions";
            this.rtxInstructions.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.rtxInstructions.Size = new System.Drawing.Size(413, 445);
            this.rtxInstructions.TabIndex = 0;
            this.rtxInstructions.Text = "";
            // 
            // lstHeadings
            // 
            this.lstHeadings.FormattingEnabled = true;
            this.lstHeadings.Location = new System.Drawing.Point(3, 12);
            this.lstHeadings.Name = "lstHeadings";
            this.lstHeadings.Size = new System.Drawing.Size(190, 446);
            this.lstHeadings.TabIndex = 1;
            // 
            // btnScribblate
            // 
            this.btnScribblate.AutoSize = true;
            this.btnScribblate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnScribblate.Location = new System.Drawing.Point(537, 435);
            this.btnScribblate.Name = "btnScribblate";
            this.btnScribblate.Size = new System.Drawing.Size(69, 23);
            this.btnScribblate.TabIndex = 2;
            this.btnScribblate.Text = "describblify";
            this.btnScribblate.UseVisualStyleBackColor = true;
            this.btnScribblate.Click += new System.EventHandler(this.btnScribblate_Click);
            // 
            // formInstructions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 469);
            this.Controls.Add(this.btnScribblate);
            this.Controls.Add(this.lstHeadings);
            this.Controls.Add(this.rtxInstructions);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "formInstructions";
            this.Text = "formInstructions";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RichTextBox rtxInstructions;
        private System.Windows.Forms.ListBox lstHeadings;
        private System.Windows.Forms.Button btnScribblate;
    }
}
