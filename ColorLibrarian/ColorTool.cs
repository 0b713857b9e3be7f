/*
 * Color picker control in which the R, G and B trackbars hold the current color, and every other
 * view is rebuilt from them. Edits from the per-channel hex and decimal boxes, the combined Hex
 * and Dec boxes, the shift trackbar, the color dialog and the menu commands all set those trackbar
 * values and then call UpdateAll. UpdateAll detaches the TextChanged handlers while it rewrites
 * the boxes, so its own writes don't re-enter it. It then reattaches them and uses timing to
 * decide whether to push the color onto the undo stack. Validating handlers pad or cut the boxes
 * to a fixed width when focus leaves them, and that rewrite fires the matching TextChanged
 * handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ColorLibrarian {
	/// <summary>
	/// Summary description for ColorTool.
	/// </summary>
	public class ColorTool : System.Windows.Forms.UserControl
	{
		internal System.Windows.Forms.MenuItem menuItem1;
		internal System.Windows.Forms.MenuItem menuItem2;
		internal System.Windows.Forms.MenuItem menuItem3;
		internal System.Windows.Forms.MenuItem menuItem4;
		internal System.Windows.Forms.MenuItem menuItem5;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox Dec;
		private System.Windows.Forms.TextBox GHex;
		private System.Windows.Forms.TextBox RDec;
		private System.Windows.Forms.TextBox GDec;
		private System.Windows.Forms.TextBox BDec;
		private System.Windows.Forms.TextBox Hex;
		private System.Windows.Forms.TextBox RHex;
		private System.Windows.Forms.TextBox BHex;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TrackBar trackBar1;
		/// <summary>
		/// R, G and B each run from 0 to 255. Their Value properties are the only source UpdateAll
		/// reads, so any input path must set them before calling it.
		/// </summary>
		private System.Windows.Forms.TrackBar R;
		private System.Windows.Forms.TrackBar G;
		private System.Windows.Forms.TrackBar B;
		private System.Windows.Forms.PictureBox RGB;

		/// <summary>
		/// Delegates made once by Setup, which UnWire removes and ReWire adds back around
		/// UpdateAll's text writes.
		/// </summary>
		EventHandler rhex_e, ghex_e, bhex_e, rdec_e, gdec_e, bdec_e, hex_e, dec_e;

		void Setup() {
			rhex_e = new EventHandler ( RHex_TextChanged );
			ghex_e = new EventHandler ( GHex_TextChanged );
			bhex_e = new EventHandler ( BHex_TextChanged );
			rdec_e = new EventHandler ( RDec_TextChanged );
			gdec_e = new EventHandler ( GDec_TextChanged );
			bdec_e = new EventHandler ( BDec_TextChanged );
			hex_e = new EventHandler ( Hex_TextChanged );
			dec_e = new EventHandler ( Dec_TextChanged );
		}

		void UnWire() {
			RHex.TextChanged -= rhex_e;
			GHex.TextChanged -= ghex_e;
			BHex.TextChanged -= bhex_e;
			RDec.TextChanged -= rdec_e;
			GDec.TextChanged -= gdec_e;
			BDec.TextChanged -= bdec_e;
			Hex.TextChanged -= hex_e;
			Dec.TextChanged -= dec_e;
		}

		void ReWire() {
			RHex.TextChanged += rhex_e;
			GHex.TextChanged += ghex_e;
			BHex.TextChanged += bhex_e;
			RDec.TextChanged += rdec_e;
			GDec.TextChanged += gdec_e;
			BDec.TextChanged += bdec_e;
			Hex.TextChanged += hex_e;
			Dec.TextChanged += dec_e;
		}
		/// <summary>
		/// Last color built by UpdateAll from the three trackbars, always fully opaque.
		/// </summary>
		Color c = SystemColors.Control;

		/// <summary>
		/// Color history; AddHistory pushes to it and the Undo and Redo commands read from it.
		/// </summary>
		UndoStack undo = new UndoStack();
		/// <summary>
		/// Earliest time at which UpdateAll may record history. Starting a day ahead means the
		/// first UpdateAll never records; after that, each call moves it 500 ms past the call.
		/// </summary>
		DateTime last = DateTime.Now.AddDays(1);
		public ColorTool() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Setup must run before ReWire: adding a null delegate does nothing, so no handler
			// would be attached. Both need the text boxes that InitializeComponent creates.
			Setup();
			ReWire();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Reading returns the shown color. Setting moves the trackbars to the channels, centres
		/// the shift trackbar and rebuilds all views; the alpha of the given value is dropped
		/// because UpdateAll rebuilds the color from R, G and B alone.
		/// </summary>
		public Color Color {
			get {
				return RGB.BackColor;
			}
			set {
				RGB.BackColor = value;
				R.Value = RGB.BackColor.R;
				G.Value = RGB.BackColor.G;
				B.Value = RGB.BackColor.B;
				trackBar1.Value = 128;
				lastadj = 128;
				UpdateAll();
			}
		}

		/// <summary>
		/// The trackbars take the default minimum of 0 and a maximum of 255. Only Validating and
		/// Scroll are attached here; the TextChanged handlers are attached by ReWire.
		/// </summary>
		private void InitializeComponent() {
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.Dec = new System.Windows.Forms.TextBox();
			this.GHex = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.RDec = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.GDec = new System.Windows.Forms.TextBox();
			this.BDec = new System.Windows.Forms.TextBox();
			this.Hex = new System.Windows.Forms.TextBox();
			this.RHex = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.BHex = new System.Windows.Forms.TextBox();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.R = new System.Windows.Forms.TrackBar();
			this.G = new System.Windows.Forms.TrackBar();
			this.B = new System.Windows.Forms.TrackBar();
			this.RGB = new System.Windows.Forms.PictureBox();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.R)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.G)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.B)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.Dec);
			this.groupBox2.Controls.Add(this.GHex);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.RDec);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.GDec);
			this.groupBox2.Controls.Add(this.BDec);
			this.groupBox2.Controls.Add(this.Hex);
			this.groupBox2.Controls.Add(this.RHex);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.BHex);
			this.groupBox2.Location = new System.Drawing.Point(144, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(100, 136);
			this.groupBox2.TabIndex = 32;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Values";
			// 
			// Dec
			// 
			this.Dec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Dec.Location = new System.Drawing.Point(8, 112);
			this.Dec.Name = "Dec";
			this.Dec.Size = new System.Drawing.Size(84, 20);
			this.Dec.TabIndex = 30;
			this.Dec.Text = "000, 000, 000";
			this.Dec.Validating += new System.ComponentModel.CancelEventHandler(this.Dec_Validating);
			// 
			// GHex
			// 
			this.GHex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.GHex.Location = new System.Drawing.Point(44, 40);
			this.GHex.Name = "GHex";
			this.GHex.Size = new System.Drawing.Size(20, 20);
			this.GHex.TabIndex = 1;
			this.GHex.Text = "00";
			this.GHex.Validating += new System.ComponentModel.CancelEventHandler(this.GHex_Validating);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(4, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 20);
			this.label6.TabIndex = 25;
			this.label6.Text = "Red";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(4, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 20);
			this.label5.TabIndex = 26;
			this.label5.Text = "Green";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// RDec
			// 
			this.RDec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.RDec.Location = new System.Drawing.Point(68, 16);
			this.RDec.Name = "RDec";
			this.RDec.Size = new System.Drawing.Size(24, 20);
			this.RDec.TabIndex = 3;
			this.RDec.Text = "000";
			this.RDec.Validating += new System.ComponentModel.CancelEventHandler(this.RDec_Validating);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(4, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 20);
			this.label4.TabIndex = 27;
			this.label4.Text = "Blue";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// GDec
			// 
			this.GDec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.GDec.Location = new System.Drawing.Point(68, 40);
			this.GDec.Name = "GDec";
			this.GDec.Size = new System.Drawing.Size(24, 20);
			this.GDec.TabIndex = 4;
			this.GDec.Text = "000";
			this.GDec.Validating += new System.ComponentModel.CancelEventHandler(this.GDec_Validating);
			// 
			// BDec
			// 
			this.BDec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.BDec.Location = new System.Drawing.Point(68, 64);
			this.BDec.Name = "BDec";
			this.BDec.Size = new System.Drawing.Size(24, 20);
			this.BDec.TabIndex = 5;
			this.BDec.Text = "000";
			this.BDec.Validating += new System.ComponentModel.CancelEventHandler(this.BDec_Validating);
			// 
			// Hex
			// 
			this.Hex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Hex.Location = new System.Drawing.Point(44, 88);
			this.Hex.Name = "Hex";
			this.Hex.Size = new System.Drawing.Size(48, 20);
			this.Hex.TabIndex = 16;
			this.Hex.Text = "000000";
			this.Hex.Validating += new System.ComponentModel.CancelEventHandler(this.Hex_Validating);
			// 
			// RHex
			// 
			this.RHex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.RHex.Location = new System.Drawing.Point(44, 16);
			this.RHex.Name = "RHex";
			this.RHex.Size = new System.Drawing.Size(20, 20);
			this.RHex.TabIndex = 0;
			this.RHex.Text = "00";
			this.RHex.Validating += new System.ComponentModel.CancelEventHandler(this.RHex_Validating);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(4, 88);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(40, 20);
			this.label7.TabIndex = 28;
			this.label7.Text = "Hex";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BHex
			// 
			this.BHex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.BHex.Location = new System.Drawing.Point(44, 64);
			this.BHex.Name = "BHex";
			this.BHex.Size = new System.Drawing.Size(20, 20);
			this.BHex.TabIndex = 2;
			this.BHex.Text = "00";
			this.BHex.Validating += new System.ComponentModel.CancelEventHandler(this.BHex_Validating);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.menuItem2.Text = "Random";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItem1.Text = "Rever&se";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1,
																						 this.menuItem2,
																						 this.menuItem3,
																						 this.menuItem4,
																						 this.menuItem5});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuItem4.Text = "Undo";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.menuItem5.Text = "Redo";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// colorDialog1
			// 
			this.colorDialog1.AnyColor = true;
			this.colorDialog1.FullOpen = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.trackBar1);
			this.groupBox1.Controls.Add(this.R);
			this.groupBox1.Controls.Add(this.G);
			this.groupBox1.Controls.Add(this.B);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(140, 232);
			this.groupBox1.TabIndex = 31;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Adjust";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(92, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 20);
			this.label3.TabIndex = 24;
			this.label3.Text = "Blue";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 20);
			this.label2.TabIndex = 23;
			this.label2.Text = "Green";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 20);
			this.label1.TabIndex = 22;
			this.label1.Text = "Red";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// trackBar1
			// 
			this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBar1.LargeChange = 16;
			this.trackBar1.Location = new System.Drawing.Point(4, 184);
			this.trackBar1.Maximum = 255;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(132, 45);
			this.trackBar1.TabIndex = 21;
			this.trackBar1.TickFrequency = 16;
			this.trackBar1.Value = 128;
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
			// 
			// R
			// 
			this.R.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.R.BackColor = System.Drawing.SystemColors.Control;
			this.R.LargeChange = 16;
			this.R.Location = new System.Drawing.Point(4, 36);
			this.R.Maximum = 255;
			this.R.Name = "R";
			this.R.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.R.Size = new System.Drawing.Size(45, 152);
			this.R.TabIndex = 12;
			this.R.TickFrequency = 16;
			this.R.Scroll += new System.EventHandler(this.R_Scroll);
			// 
			// G
			// 
			this.G.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.G.BackColor = System.Drawing.SystemColors.Control;
			this.G.LargeChange = 16;
			this.G.Location = new System.Drawing.Point(48, 36);
			this.G.Maximum = 255;
			this.G.Name = "G";
			this.G.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.G.Size = new System.Drawing.Size(45, 152);
			this.G.TabIndex = 13;
			this.G.TickFrequency = 16;
			this.G.Scroll += new System.EventHandler(this.G_Scroll);
			// 
			// B
			// 
			this.B.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.B.BackColor = System.Drawing.SystemColors.Control;
			this.B.LargeChange = 16;
			this.B.Location = new System.Drawing.Point(92, 36);
			this.B.Maximum = 255;
			this.B.Name = "B";
			this.B.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.B.Size = new System.Drawing.Size(45, 152);
			this.B.TabIndex = 14;
			this.B.TickFrequency = 16;
			this.B.Scroll += new System.EventHandler(this.B_Scroll);
			// 
			// RGB
			// 
			this.RGB.BackColor = System.Drawing.SystemColors.Control;
			this.RGB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.RGB.ContextMenu = this.contextMenu1;
			this.RGB.Location = new System.Drawing.Point(144, 140);
			this.RGB.Name = "RGB";
			this.RGB.Size = new System.Drawing.Size(100, 92);
			this.RGB.TabIndex = 30;
			this.RGB.TabStop = false;
			this.RGB.Click += new System.EventHandler(this.RGB_Click);
			this.RGB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RGB_MouseUp_1);
			// 
			// ColorTool
			// 
			this.ContextMenu = this.contextMenu1;
			this.Controls.Add(this.RGB);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "ColorTool";
			this.Size = new System.Drawing.Size(244, 232);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.R)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.G)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.B)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		// history management
		private void AddHistory( System.Drawing.Color c ) {
			// Only UpdateAll calls this, after its timing check passes.
			undo.Do ( c );
		}

		private void UpdateAll() {
			// Without this, each Text write below would fire a TextChanged handler that sets a
			// trackbar and calls UpdateAll again.
			UnWire();
			c = Color.FromArgb (R.Value, G.Value, B.Value );
			RDec.Text = R.Value.ToString("000");
			RHex.Text = DoHex ( R.Value );
			// Each channel's text is drawn in its pure channel color, e.g. R = 200 gives (200, 0,
			// 0).
			RDec.ForeColor = RHex.ForeColor = Color.FromArgb ( R.Value, 0, 0 );
			GDec.Text = G.Value.ToString("000");
			GHex.Text = DoHex ( G.Value );
			GDec.ForeColor = GHex.ForeColor = Color.FromArgb ( 0, G.Value, 0 );
			BDec.Text = B.Value.ToString("000");
			BHex.Text = DoHex ( B.Value );
			BDec.ForeColor = BHex.ForeColor = Color.FromArgb ( 0, 0, B.Value );
			// E.g. 255, 128, 0 gives "FF8000" here and "255, 128, 000" on the next line.
			Hex.Text = RHex.Text + GHex.Text + BHex.Text;
			Dec.Text = RDec.Text + ", " + GDec.Text + ", " + BDec.Text;

			RGB.BackColor = c;
			ReWire();
			DateTime dt = DateTime.Now;
			// History is recorded only when more than 500 ms have passed since the previous
			// update, so a run of fast updates such as a drag adds nothing. Commands move last
			// into the past to force a record, or into the future to skip one.
			if ( dt.CompareTo(last) > 0 ) {
				AddHistory ( this.RGB.BackColor );
			}
			last = dt.AddMilliseconds (500);
		}

		private Color ReverseColor ( Color c ) {
			return Color.FromArgb ( ReverseInt ( c.R ), ReverseInt ( c.G ), ReverseInt ( c.B ) );
		}

		/// <summary>
		/// Returns 255 - x for 0..255, e.g. 200 gives -55, flipped to 55, so ReverseColor gives the
		/// inverse of each channel.
		/// </summary>
		private int ReverseInt( int x ) {
			int tmp = x - 255;
			if ( tmp < 0 ) {
				tmp *= -1;
			}
			return tmp;
		}

		/// <summary>
		/// Gives two uppercase digits for 0..255, e.g. 10 becomes "a", then "0a", then "0A". The
		/// value-0 line yields the same "00" the previous line already made.
		/// </summary>
		private string DoHex ( int value ) {
			string o = value.ToString("x");
			if ( value < 16 ) o = "0" + o;
			if ( value == 0 ) o = "00";
			return o.ToUpper();
		}

		/// <summary>
		/// The first character is weighted 16 and every later one is added as is, so it reads
		/// exactly two digits: "3F" gives 3*16 + 15 = 63. A character that isn't a hex digit makes
		/// int.Parse throw, which the callers' catch blocks absorb.
		/// </summary>
		private int DeHex ( string input ) {
			int o;
			int retv = 0;
			for ( int i = 0; i < input.Length; i ++ ) {
				string c = input.Substring(i,1).ToUpper();
				switch ( c ) {
					case "A":
						o = 10;
						break;
					case "B":
						o = 11;
						break;
					case "C":
						o = 12;
						break;
					case "D":
						o = 13;
						break;
					case "E":
						o = 14;
						break;
					case "F":
						o = 15;
						break;
					default:
						o = int.Parse(c);
						break;
				}
				if ( i == 0 )
					retv += o * 16;
				else 
					retv += o;
			}
			return retv;
		}

		private void R_Scroll(object sender, System.EventArgs e) {
			UpdateAll();
		}

		private void G_Scroll(object sender, System.EventArgs e) {
			UpdateAll();
		}

		private void B_Scroll(object sender, System.EventArgs e) {
			UpdateAll();
		}

		/// <summary>
		/// Moves all three channels by how far the shift trackbar moved since the last scroll. A
		/// channel that would leave 0..255 is left unchanged rather than clamped: from 128 to 140,
		/// R = 250 stays 250 while G = 100 becomes 112.
		/// </summary>
		private void trackBar1_Scroll(object sender, System.EventArgs e) {
			int adj = trackBar1.Value - lastadj;
			int adjval = R.Value + adj;
			if ( adjval < 256 && adjval > -1 ) R.Value += adj;
			adjval = G.Value + adj;
			if ( adjval < 256 && adjval > -1 ) G.Value += adj;
			adjval = B.Value + adj;
			if ( adjval < 256 && adjval > -1 ) B.Value += adj;
			lastadj = trackBar1.Value;
			UpdateAll();
		}

		private void RGB_Click(object sender, System.EventArgs e) {
		
		}
		/// <summary>
		/// Shift trackbar position at the previous scroll; the Color setter resets it to 128 along
		/// with the trackbar.
		/// </summary>
		int lastadj = 128;
		private void RHex_TextChanged(object sender, System.EventArgs e) {
			try {
				// Partial input is ignored until two characters are present. Bad digits throw in
				// DeHex and are swallowed by the empty catch.
				if ( RHex.Text.Length != 2 ) {
					return;
				}
				R.Value = DeHex ( RHex.Text );
				UpdateAll();
			} catch {
			}
		}

		private void GHex_TextChanged(object sender, System.EventArgs e) {
			try {
				if ( GHex.Text.Length != 2 ) {
					return;
				}
				G.Value = DeHex ( GHex.Text );
				UpdateAll();
			} catch {
			}
		
		}

		private void BHex_TextChanged(object sender, System.EventArgs e) {
			try {
				if ( BHex.Text.Length != 2 ) {
					return;
				}
				B.Value = DeHex ( BHex.Text );
				UpdateAll();
			} catch {
			}
		}

		private void RDec_TextChanged(object sender, System.EventArgs e) {
			try {
				// A three-digit value above 255, such as "300", makes the trackbar's Value setter
				// throw, and the catch leaves the color as it was.
				if ( RDec.Text.Length != 3 ) {
					return;
				}
				R.Value = int.Parse(RDec.Text);
				UpdateAll();
			} catch {
			}
		}

		private void GDec_TextChanged(object sender, System.EventArgs e) {
			
			try {
				if ( GDec.Text.Length != 3 ) {
					return;
				}
				G.Value = int.Parse(GDec.Text);
				UpdateAll();
			} catch {
			}
		}

		private void BDec_TextChanged(object sender, System.EventArgs e) {
			try {
				if ( BDec.Text.Length != 3 ) {
					return;
				}
				B.Value = int.Parse(BDec.Text);
				UpdateAll();
			} catch {
			}
		}

		private void Hex_TextChanged(object sender, System.EventArgs e) {
			try {
				string input = Hex.Text;
				// Accepts an optional leading '#', so "#FF8000" and "FF8000" both parse.
				if ( input.StartsWith("#") ) {
					input = input.Substring(1);
				}
				if ( input.Length != 6 ) {
					return;
				}
				int ur = DeHex ( input.Substring(0,2) );
				int ug = DeHex ( input.Substring(2,2) );
				int ub = DeHex ( input.Substring(4) );
				R.Value = ur;
				G.Value = ug;
				B.Value = ub;
				// Removing a delegate that isn't attached does nothing, so with UpdateAll's own
				// UnWire and ReWire the handlers still end up attached once.
				UnWire();
				UpdateAll();
			} catch {
			}
		}

		private void Dec_TextChanged(object sender, System.EventArgs e) {
			try {
				string input = Dec.Text;
				// With fewer than three comma-separated parts, the indexing below throws and the
				// catch drops the edit, the same result as the length checks.
				string[] sp = input.Split (',');
				sp[0] = sp[0].Trim ();
				sp[1] = sp[1].Trim ();
				sp[2] = sp[2].Trim ();
				if ( sp.Length != 3 ) {
					return;
				}
				if ( sp[0].Length != 3 ) {
					return;
				}
				if ( sp[1].Length != 3 ) {
					return;
				}
				if ( sp[2].Length != 3 ) {
					return;
				}
				int ur = int.Parse ( sp[0] );
				int ug = int.Parse ( sp[1] );
				int ub = int.Parse ( sp[2] );
				R.Value = ur;
				G.Value = ug;
				B.Value = ub;
				UnWire();
				UpdateAll();
			} catch {
			}
		}
		
		public void Reverse () {
			menuItem1_Click(this, EventArgs.Empty );
		}

		/// <summary>
		/// Inverts each channel and flips the item text between "Rever&amp;se" and "e&amp;sreveR";
		/// both keep S as the access key.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e) {
			Color cc = ReverseColor(RGB.BackColor);
			R.Value = cc.R;
			G.Value = cc.G;
			B.Value = cc.B;

			if ( menuItem1.Text.Equals("Rever&se" ) ) {
				menuItem1.Text = "e&sreveR";
			} else {
				menuItem1.Text = "Rever&se";
			}
			// Putting last in the past makes UpdateAll record this color whatever the timing.
			last = DateTime.Now.AddMilliseconds(-500);
			UpdateAll();
		}

		private void RGB_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if ( e.Button == MouseButtons.Right ) {
				colorDialog1.Color = RGB.BackColor;
				if ( colorDialog1.ShowDialog( this ) == DialogResult.OK ) {
					R.Value = colorDialog1.Color.R;
					G.Value = colorDialog1.Color.G;
					B.Value = colorDialog1.Color.B;
					UpdateAll();
				}
			}
		}

		public void Random() {
			menuItem2_Click(this, EventArgs.Empty );
		}
		private void menuItem2_Click(object sender, System.EventArgs e) {
			// The seed is the current millisecond, 0 to 999, and Next(0, 256) returns 0..255 for
			// each channel.
			Random r = new Random( DateTime.Now.Millisecond );
			R.Value = r.Next(0,256);
			G.Value = r.Next(0,256);
			B.Value = r.Next(0,256);
			last = DateTime.Now.AddMilliseconds(-500);
			UpdateAll();
		}

		public void Back() {
			menuItem4_Click(this, EventArgs.Empty );
		}
		private void menuItem4_Click(object sender, System.EventArgs e) {
			// The color returned by UndoStack is applied, and the past timestamp below makes
			// UpdateAll push it back through AddHistory.
			Color cc = undo.Undo();
			R.Value = cc.R;
			G.Value = cc.G;
			B.Value = cc.B;
			last = DateTime.Now.AddMilliseconds(-500);
			UpdateAll();
		}

		public void Forward() {
			menuItem5_Click( this, EventArgs.Empty );
		}
		private void menuItem5_Click(object sender, System.EventArgs e) {
			Color cc = undo.Redo();
			R.Value = cc.R;
			G.Value = cc.G;
			B.Value = cc.B;
			// Unlike the other commands, last is moved into the future, so UpdateAll does not
			// record the redone color.
			last = DateTime.Now.AddMilliseconds(500);
			UpdateAll();
		}

		public bool CanUndo {
			get { return undo.CanUndo; }
		}

		public bool CanRedo {
			get { return undo.CanRedo; }
		}

		/// <summary>
		/// Runs as the context menu opens, so Undo and Redo are greyed out whenever the stack has
		/// nothing to step to.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e) {
			menuItem4.Enabled = undo.CanUndo;
			menuItem5.Enabled = undo.CanRedo;
		}

		/// <summary>
		/// Right-click opens the color dialog seeded with the shown color; OK copies its channels
		/// into the trackbars and rebuilds the views.
		/// </summary>
		private void RGB_MouseUp_1(object sender, System.Windows.Forms.MouseEventArgs e) {
			if ( e.Button == MouseButtons.Right ) {
				colorDialog1.Color = RGB.BackColor;
				if ( colorDialog1.ShowDialog( this ) == DialogResult.OK ) {
					R.Value = colorDialog1.Color.R;
					G.Value = colorDialog1.Color.G;
					B.Value = colorDialog1.Color.B;
					UpdateAll();
				}
			}
		}

		private void RDec_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			// Cuts to three characters or left-pads with zeros, e.g. "7" becomes "007". The new
			// text fires RDec_TextChanged, which then applies the value.
			if ( RDec.Text.Length > 3 ) RDec.Text = RDec.Text.Substring(0,3);
			else if ( RDec.Text.Length < 3 ) 
				while ( RDec.Text.Length < 3 ) RDec.Text = "0" + RDec.Text;
		}

		private void GDec_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if ( GDec.Text.Length > 3 ) GDec.Text = GDec.Text.Substring(0,3);
			else if ( GDec.Text.Length < 3 )
				while ( GDec.Text.Length < 3 ) 
					GDec.Text = "0" + GDec.Text;
		}

		private void BDec_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if ( BDec.Text.Length > 3 ) BDec.Text = BDec.Text.Substring(0,3);
			else if ( BDec.Text.Length < 3 ) 
				while ( BDec.Text.Length < 3 ) BDec.Text = "0" + BDec.Text;
		}

		private void RHex_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if ( RHex.Text.Length > 2 ) RHex.Text = RHex.Text.Substring(0,2);
			else if ( RHex.Text.Length < 2 ) 
				while ( RHex.Text.Length < 2 ) RHex.Text = "0" + RHex.Text;
		}

		private void GHex_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if ( GHex.Text.Length > 2 ) GHex.Text = GHex.Text.Substring(0,2);
			else if ( GHex.Text.Length < 2 )
				while ( GHex.Text.Length < 2 ) GHex.Text = "0" + GHex.Text;
		}

		private void BHex_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if ( BHex.Text.Length > 2 ) BHex.Text = BHex.Text.Substring(0,2);
			else if ( BHex.Text.Length < 2 ) 
				while ( BHex.Text.Length < 2 ) BHex.Text = "0" + BHex.Text;
		}

		private void Hex_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			// Unlike the channel boxes, the combined hex box is padded on the right, so "FF"
			// becomes "FF0000", meaning full red.
			if ( Hex.Text.Length > 6 ) Hex.Text = Hex.Text.Substring(0,6);
			else if ( Hex.Text.Length < 6 ) 
				while ( Hex.Text.Length < 6 ) Hex.Text += "0";
		}

		/// <summary>
		/// Same rule as the channel Validating handlers: "5" gives "005", "1234" gives "123".
		/// </summary>
		private string PadDec ( string dec ) {
			if ( dec.Length > 3 ) dec = dec.Substring(0,3);
			else if ( dec.Length < 3 ) 
				while ( dec.Length < 3 ) dec = "0" + dec;
			return dec;
		}

		private void Dec_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			string input = Dec.Text;
			string[] s = input.Split(',');
			if ( s.Length != 3 ) 
			{
				// With more than three parts, only the first three are kept and padded.
				if ( s.Length > 3 ) Dec.Text = string.Format ("{0}, {1}, {2}", PadDec(s[0].Trim()), PadDec(s[1].Trim()), PadDec(s[2].Trim()));
				else 
				{
					switch ( s.Length ) {
						case 1:
							Dec.Text = string.Format ( "{0}, 000, 000", PadDec(s[0].Trim()));
							break;
						case 0:
							Dec.Text = "000, 000, 000";
							break;
						case 2:
							Dec.Text = string.Format ( "{0}, {1}, 000", PadDec(s[0].Trim()), PadDec(s[1].Trim()));
							break;
					}
				}
				return;
			}
			// With exactly three parts, the text is rewritten only if a trimmed part isn't three
			// characters. This avoids firing Dec_TextChanged when nothing needs fixing.
			bool change = false;
			if ( s[0].Trim().Length != 3 ) change = true;
			if ( s[1].Trim().Length != 3 ) change = true;
			if ( s[2].Trim().Length != 3 ) change = true;
			if ( change ) {
				Dec.Text = string.Format("{0}, {1}, {2}", PadDec(s[0].Trim()), PadDec(s[1].Trim()), PadDec(s[2].Trim()));
			}
		}
	}
}
