/*
 * Restricts a text box to digit entry using two keyboard handlers. KeyDown classifies each key and
 * sets a flag. The KeyPress event that follows for the same keystroke reads that flag and marks
 * the character as handled, so it never reaches the text.
 */
namespace CreditCardAuthenticationManager
{
    using System.Windows.Forms;

    public class NumberTextBox : TextBox
    {
        public bool notnumber = false;
        public bool bakspace = false;

        public NumberTextBox()
        {
            this.KeyDown += new KeyEventHandler(this.nTextBox_KeyDown);
            this.KeyPress += new KeyPressEventHandler(this.nTextBox_KeyPress); 
        }
       
        private void nTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
          
        if (notnumber) { e.Handled = true; }
        }
        private void nTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            notnumber = false;
            bakspace = false;
            // Any press with Shift or Alt held is rejected. This blocks Shift+5 even though its
            // key code is D5, so shifted symbols on the digit row cannot be typed.
            if (e.KeyCode == Keys.ShiftKey || e.Shift || e.Alt || e.KeyCode == Keys.Alt)
            {
                notnumber = true;
                return;
            }
            if ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9))
                {
                
                }
                else
                {
          
                    if ((e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
                    {
                    }
                    else
                    {
                        // Keys other than top-row digits, keypad digits, Backspace and Delete are
                        // rejected. Backspace and Delete are allowed and set bakspace instead.
                        if (!(e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete))
                            notnumber = true;
                        if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
                            bakspace = true;                     
                       
                    }

                }
            
        }
        
     }
}
