/*
 * Builds a fixed-size About dialog in code: a two-line label and an OK button, centred on the
 * window that opens it, with neither a minimise nor a maximise box.
 */
using System;
using System.Windows.Forms;

namespace PhotoMosaicTest
{
	/// <summary>
	/// Help > About IMosaic.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Button buttonOK;

		public AboutForm()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelName.Location = new System.Drawing.Point(16, 16);
			this.labelName.Size = new System.Drawing.Size(232, 40);
			this.labelName.Text = "IMosaic" + Environment.NewLine + "Photo mosaics from images collections";
			// With DialogResult set on the button, a click closes a dialog opened by ShowDialog
			// with OK, and AcceptButton below makes Enter do the same.
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(96, 64);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "OK";
			this.AcceptButton = this.buttonOK;
			// 264x96 fits the label, which ends at 16+232 = 248 across, and the button, which ends
			// at 64+23 = 87 down.
			this.ClientSize = new System.Drawing.Size(264, 96);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About IMosaic";
		}
	}
}
