namespace LockyWinBlocker
{
    partial class Form1
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Timer getProfileTimer;
        private System.Windows.Forms.Timer BlockApp;
        private System.Windows.Forms.Timer SendingAppList;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem listaZainstalowanychAplikacjiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zainstalowaneAplikacjeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profilDzieckaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stanPolaczeniaZSerweremToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem komunikatySystemuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem panelAdminaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rozparowanieToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem parowanieToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem skanRejestrówListaAplikacjiToolStripMenuItem;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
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
            this.components = new System.ComponentModel.Container();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.getProfileTimer = new System.Windows.Forms.Timer(this.components);
            this.BlockApp = new System.Windows.Forms.Timer(this.components);
            this.SendingAppList = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.listaZainstalowanychAplikacjiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zainstalowaneAplikacjeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profilDzieckaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stanPolaczeniaZSerweremToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.komunikatySystemuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.skanRejestrówListaAplikacjiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelAdminaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rozparowanieToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.parowanieToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 26;
            this.listBox1.Location = new System.Drawing.Point(16, 66);
            this.listBox1.Margin = new System.Windows.Forms.Padding(4);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(675, 394);
            this.listBox1.TabIndex = 5;
            // 
            // getProfileTimer
            // 
            this.getProfileTimer.Interval = 60000;
            this.getProfileTimer.Tick += new System.EventHandler(this.getProfileTimer_Tick);
            // 
            // BlockApp
            // 
            this.BlockApp.Interval = 10000;
            this.BlockApp.Tick += new System.EventHandler(this.BlockApp_Tick);
            // 
            // SendingAppList
            // 
            this.SendingAppList.Interval = 300000;
            this.SendingAppList.Tick += new System.EventHandler(this.SendingAppList_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.listaZainstalowanychAplikacjiToolStripMenuItem,
            this.panelAdminaToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(12, 4, 0, 4);
            this.menuStrip1.Size = new System.Drawing.Size(705, 42);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // listaZainstalowanychAplikacjiToolStripMenuItem
            // 
            this.listaZainstalowanychAplikacjiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zainstalowaneAplikacjeToolStripMenuItem,
            this.profilDzieckaToolStripMenuItem,
            this.stanPolaczeniaZSerweremToolStripMenuItem,
            this.komunikatySystemuToolStripMenuItem,
            this.skanRejestrówListaAplikacjiToolStripMenuItem});
            this.listaZainstalowanychAplikacjiToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listaZainstalowanychAplikacjiToolStripMenuItem.Name = "listaZainstalowanychAplikacjiToolStripMenuItem";
            this.listaZainstalowanychAplikacjiToolStripMenuItem.Size = new System.Drawing.Size(153, 34);
            this.listaZainstalowanychAplikacjiToolStripMenuItem.Text = "Diagnostyka ";
            // 
            // zainstalowaneAplikacjeToolStripMenuItem
            // 
            this.zainstalowaneAplikacjeToolStripMenuItem.Name = "zainstalowaneAplikacjeToolStripMenuItem";
            this.zainstalowaneAplikacjeToolStripMenuItem.Size = new System.Drawing.Size(398, 38);
            this.zainstalowaneAplikacjeToolStripMenuItem.Text = "Zainstalowane aplikacje";
            this.zainstalowaneAplikacjeToolStripMenuItem.Click += new System.EventHandler(this.zainstalowaneAplikacjeToolStripMenuItem_Click);
            // 
            // profilDzieckaToolStripMenuItem
            // 
            this.profilDzieckaToolStripMenuItem.Name = "profilDzieckaToolStripMenuItem";
            this.profilDzieckaToolStripMenuItem.Size = new System.Drawing.Size(398, 38);
            this.profilDzieckaToolStripMenuItem.Text = "Szczegóły profilu dziecka";
            this.profilDzieckaToolStripMenuItem.Click += new System.EventHandler(this.profilDzieckaToolStripMenuItem_Click);
            // 
            // stanPolaczeniaZSerweremToolStripMenuItem
            // 
            this.stanPolaczeniaZSerweremToolStripMenuItem.Name = "stanPolaczeniaZSerweremToolStripMenuItem";
            this.stanPolaczeniaZSerweremToolStripMenuItem.Size = new System.Drawing.Size(398, 38);
            this.stanPolaczeniaZSerweremToolStripMenuItem.Text = "Stan polaczenia z serwerem";
            this.stanPolaczeniaZSerweremToolStripMenuItem.Click += new System.EventHandler(this.stanPolaczeniaZSerweremToolStripMenuItem_Click);
            // 
            // komunikatySystemuToolStripMenuItem
            // 
            this.komunikatySystemuToolStripMenuItem.Name = "komunikatySystemuToolStripMenuItem";
            this.komunikatySystemuToolStripMenuItem.Size = new System.Drawing.Size(398, 38);
            this.komunikatySystemuToolStripMenuItem.Text = "Komunikaty systemu";
            this.komunikatySystemuToolStripMenuItem.Click += new System.EventHandler(this.komunikatySystemuToolStripMenuItem_Click);
            // 
            // skanRejestrówListaAplikacjiToolStripMenuItem
            // 
            this.skanRejestrówListaAplikacjiToolStripMenuItem.Name = "skanRejestrówListaAplikacjiToolStripMenuItem";
            this.skanRejestrówListaAplikacjiToolStripMenuItem.Size = new System.Drawing.Size(398, 38);
            this.skanRejestrówListaAplikacjiToolStripMenuItem.Text = "Skan rejestrów - lista aplikacji";
            this.skanRejestrówListaAplikacjiToolStripMenuItem.Click += new System.EventHandler(this.skanRejestrówListaAplikacjiToolStripMenuItem_Click);
            // 
            // panelAdminaToolStripMenuItem
            // 
            this.panelAdminaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rozparowanieToolStripMenuItem,
            this.parowanieToolStripMenuItem,
            this.restartToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.panelAdminaToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelAdminaToolStripMenuItem.Name = "panelAdminaToolStripMenuItem";
            this.panelAdminaToolStripMenuItem.Size = new System.Drawing.Size(157, 34);
            this.panelAdminaToolStripMenuItem.Text = "Panel admina";
            // 
            // rozparowanieToolStripMenuItem
            // 
            this.rozparowanieToolStripMenuItem.Name = "rozparowanieToolStripMenuItem";
            this.rozparowanieToolStripMenuItem.Size = new System.Drawing.Size(252, 38);
            this.rozparowanieToolStripMenuItem.Text = "Rozparowanie";
            this.rozparowanieToolStripMenuItem.Click += new System.EventHandler(this.rozparowanieToolStripMenuItem_Click);
            // 
            // parowanieToolStripMenuItem
            // 
            this.parowanieToolStripMenuItem.Name = "parowanieToolStripMenuItem";
            this.parowanieToolStripMenuItem.Size = new System.Drawing.Size(252, 38);
            this.parowanieToolStripMenuItem.Text = "Parowanie";
            this.parowanieToolStripMenuItem.Click += new System.EventHandler(this.parowanieToolStripMenuItem_Click_1);
            // 
            // restartToolStripMenuItem
            // 
            this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
            this.restartToolStripMenuItem.Size = new System.Drawing.Size(252, 38);
            this.restartToolStripMenuItem.Text = "Restart ";
            this.restartToolStripMenuItem.Click += new System.EventHandler(this.restartToolStripMenuItem_Click_1);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(252, 38);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click_1);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(705, 471);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Form1";
            this.Text = "LockyWinBlocker";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
