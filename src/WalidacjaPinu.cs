/*
 * Modal dialog that collects a child id and a PIN: OK copies both text boxes into public fields,
 * Cancel blanks them, and DisableLogin hides the id field when only a PIN is needed.
 */
using System;
using System.Windows.Forms;

namespace LockyWinBlocker
{
    public partial class WalidacjaPinu : Form
    {
        public string login;
        public string pin;
        public WalidacjaPinu()
        {
            InitializeComponent();
            login = "";
            pin = "";              
        }

        private void Negatywny_Click(object sender, EventArgs e)
        {
            pin = "";
            login = "";
        }

        private void Pozytywny_Click(object sender, EventArgs e)
        {
            pin = code.Text;
            login = tokenlogin.Text;
        }

        public void DisableLogin()
        {
            tokenlogin.Visible = false;
            Llogin.Visible = false;
        }


    }
}
