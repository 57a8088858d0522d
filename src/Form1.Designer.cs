namespace MelleZo
{
    partial class Form1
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
            this.Starta = new System.Windows.Forms.Button();
            this.buttondockatalog = new System.Windows.Forms.Button();
            this.buttonpdfkatalog = new System.Windows.Forms.Button();
            this.labelword = new System.Windows.Forms.Label();
            this.labelpdf = new System.Windows.Forms.Label();
            this.countPDF = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Starta
            // 
            this.Starta.Location = new System.Drawing.Point(329, 220);
            this.Starta.Name = "Starta";
            this.Starta.Size = new System.Drawing.Size(96, 27);
            this.Starta.TabIndex = 0;
            this.Starta.Text = "Starta";
            this.Starta.UseVisualStyleBackColor = true;
            this.Starta.Click += new System.EventHandler(this.Starta_Click);
            // 
            // buttondockatalog
            // 
            this.buttondockatalog.Location = new System.Drawing.Point(11, 9);
            this.buttondockatalog.Name = "buttondockatalog";
            this.buttondockatalog.Size = new System.Drawing.Size(100, 30);
            this.buttondockatalog.TabIndex = 1;
            this.buttondockatalog.Text = "Välj doc katalog";
            this.buttondockatalog.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttondockatalog.UseVisualStyleBackColor = true;
            this.buttondockatalog.Click += new System.EventHandler(this.buttondockatalog_Click);
            // 
            // buttonpdfkatalog
            // 
            this.buttonpdfkatalog.Location = new System.Drawing.Point(15, 60);
            this.buttonpdfkatalog.Name = "buttonpdfkatalog";
            this.buttonpdfkatalog.Size = new System.Drawing.Size(96, 25);
            this.buttonpdfkatalog.TabIndex = 2;
            this.buttonpdfkatalog.Text = "Välj pdf katalog";
            this.buttonpdfkatalog.UseVisualStyleBackColor = true;
            this.buttonpdfkatalog.Click += new System.EventHandler(this.buttonpdfkatalog_Click);
            // 
            // labelword
            // 
            this.labelword.AutoSize = true;
            this.labelword.Location = new System.Drawing.Point(134, 15);
            this.labelword.Name = "labelword";
            this.labelword.Size = new System.Drawing.Size(0, 13);
            this.labelword.TabIndex = 3;
            // 
            // labelpdf
            // 
            this.labelpdf.AutoSize = true;
            this.labelpdf.Location = new System.Drawing.Point(134, 66);
            this.labelpdf.Name = "labelpdf";
            this.labelpdf.Size = new System.Drawing.Size(0, 13);
            this.labelpdf.TabIndex = 4;
            // 
            // countPDF
            // 
            this.countPDF.AutoSize = true;
            this.countPDF.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.countPDF.ForeColor = System.Drawing.SystemColors.Highlight;
            this.countPDF.Location = new System.Drawing.Point(201, 148);
            this.countPDF.Name = "countPDF";
            this.countPDF.Size = new System.Drawing.Size(0, 24);
            this.countPDF.TabIndex = 5;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 266);
            this.Controls.Add(this.countPDF);
            this.Controls.Add(this.labelpdf);
            this.Controls.Add(this.labelword);
            this.Controls.Add(this.buttonpdfkatalog);
            this.Controls.Add(this.buttondockatalog);
            this.Controls.Add(this.Starta);
            this.Name = "Form1";
            this.Text = "Konvertera word till pdf";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button Starta;
        private System.Windows.Forms.Button buttondockatalog;
        private System.Windows.Forms.Button buttonpdfkatalog;
        private System.Windows.Forms.Label labelword;
        private System.Windows.Forms.Label labelpdf;
        private System.Windows.Forms.Label countPDF;
    }
}
