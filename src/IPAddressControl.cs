/*
 * Lays out four NumberTextBox octet boxes in a row, with a dot label before each box after the
 * first. Text reads the boxes as one dotted address and writes a dotted string back into them.
 */
namespace CreditCardAuthenticationManager
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Four digit-only octet boxes with dots between them; an empty box reads as 0.
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private NumberTextBox[] txtOctets = new NumberTextBox[4];

        public IPAddressControl()
        {
            for (int i = 0; i < txtOctets.Length; i++)
            {
                if (i > 0)
                {
                    Label lblDot = new Label();
                    lblDot.Text = ".";
                    // Box i spans x = 37i+2 to 37i+32, so for i = 1 the dot sits at 32 to 37, in
                    // the gap before box 1 at 39.
                    lblDot.Location = new Point(i * 37 - 5, 1);
                    lblDot.Size = new Size(5, 14);
                    Controls.Add(lblDot);
                }
                txtOctets[i] = new NumberTextBox();
                txtOctets[i].BorderStyle = BorderStyle.None;
                txtOctets[i].MaxLength = 3;
                txtOctets[i].TextAlign = HorizontalAlignment.Center;
                txtOctets[i].Location = new Point(i * 37 + 2, 2);
                txtOctets[i].Size = new Size(30, 14);
                Controls.Add(txtOctets[i]);
            }
        }

        public override string Text
        {
            get
            {
                string[] octets = new string[txtOctets.Length];
                for (int i = 0; i < octets.Length; i++)
                    octets[i] = txtOctets[i].Text == "" ? "0" : txtOctets[i].Text;
                // Boxes holding 12, empty, empty, empty give 12.0.0.0.
                return string.Join(".", octets);
            }
            set
            {
                // A null value clears every box. Parts past the fourth are dropped, so 1.2.3.4.5
                // loses the 5, and boxes with no part are cleared.
                string[] octets = (value ?? "").Split('.');
                for (int i = 0; i < txtOctets.Length; i++)
                    txtOctets[i].Text = i < octets.Length ? octets[i] : "";
            }
        }
    }
}
