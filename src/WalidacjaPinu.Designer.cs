using System.Drawing;

namespace LockyWinBlocker
{
    partial class WalidacjaPinu
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">Prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta formularzy systemu Windows        

        /// <summary>
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.Pozytywny = new System.Windows.Forms.Button();
            this.Negatywny = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.code = new System.Windows.Forms.TextBox();
            this.tokenlogin = new System.Windows.Forms.TextBox();
            this.Llogin = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Pozytywny
            // 
            this.Pozytywny.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Pozytywny.Location = new System.Drawing.Point(25, 238);
            this.Pozytywny.Margin = new System.Windows.Forms.Padding(4);
            this.Pozytywny.Name = "Pozytywny";
            this.Pozytywny.Size = new System.Drawing.Size(152, 51);
            this.Pozytywny.TabIndex = 0;
            this.Pozytywny.Text = "OK";
            this.Pozytywny.UseVisualStyleBackColor = true;
            this.Pozytywny.Click += new System.EventHandler(this.Pozytywny_Click);
            // 
            // Negatywny
            // 
            this.Negatywny.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Negatywny.Location = new System.Drawing.Point(319, 238);
            this.Negatywny.Margin = new System.Windows.Forms.Padding(4);
            this.Negatywny.Name = "Negatywny";
            this.Negatywny.Size = new System.Drawing.Size(144, 51);
            this.Negatywny.TabIndex = 1;
            this.Negatywny.Text = "Cancel";
            this.Negatywny.UseVisualStyleBackColor = true;
            this.Negatywny.Click += new System.EventHandler(this.Negatywny_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 126);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(333, 26);
            this.label1.TabIndex = 2;
            this.label1.Text = "Podaj PIN do autoryzacji operacji";
            // 
            // code
            // 
            this.code.Location = new System.Drawing.Point(25, 169);
            this.code.Margin = new System.Windows.Forms.Padding(4);
            this.code.Name = "code";
            this.code.PasswordChar = '*';
            this.code.Size = new System.Drawing.Size(328, 32);
            this.code.TabIndex = 3;
            // 
            // tokenlogin
            // 
            this.tokenlogin.Location = new System.Drawing.Point(25, 67);
            this.tokenlogin.Margin = new System.Windows.Forms.Padding(4);
            this.tokenlogin.Name = "tokenlogin";
            this.tokenlogin.Size = new System.Drawing.Size(438, 32);
            this.tokenlogin.TabIndex = 4;
            // 
            // Llogin
            // 
            this.Llogin.AutoSize = true;
            this.Llogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Llogin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Llogin.Location = new System.Drawing.Point(20, 34);
            this.Llogin.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Llogin.Name = "Llogin";
            this.Llogin.Size = new System.Drawing.Size(190, 29);
            this.Llogin.TabIndex = 5;
            this.Llogin.Text = "Podaj id dziecka";
            // 
            // WalidacjaPinu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 26F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(513, 309);
            this.Controls.Add(this.Llogin);
            this.Controls.Add(this.tokenlogin);
            this.Controls.Add(this.code);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Negatywny);
            this.Controls.Add(this.Pozytywny);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "WalidacjaPinu";
            this.Text = "Weryfikacja Uprawnień";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button Pozytywny;
        private System.Windows.Forms.Button Negatywny;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox code;
        private System.Windows.Forms.TextBox tokenlogin;
        private System.Windows.Forms.Label Llogin;
    }
}
