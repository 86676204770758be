/*
 * Edits one L1 update: a frame count, an early-warning flag and the embedded data slice list.
 * Start frequency, bandwidth and guard interval pass straight through to the embedded list.
 * SetL1Updates loads all three parts and GetL1Updates builds a new update from them. Only slice
 * list changes are re-raised as L1UpdateParamsChanged; frame count and flag edits are just
 * accepted or rejected by their handlers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C2Controls
{
	public class L1UpdateParamsControl : System.Windows.Forms.UserControl
	{
		public event EventHandler L1UpdateParamsChanged = null;

		System.Windows.Forms.GroupBox gbAwgn;
		System.Windows.Forms.Label lbNumFrames;
		EvdariaNumUpDown nudNumFrames;
		EvdariaCheckBox chbEws;
		DSliceUpdateParams dSliceUpdateParams1;

		int m_StartFreq;
		C2Config.tC2Version m_C2Version;


		/// <summary>
		/// If InitializeComponent or UserInit throws, the finally block disposes the partly built
		/// control and the exception still propagates.
		/// </summary>
		public L1UpdateParamsControl()
		{
			bool bConstructed = false;

			try
			{
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();

				UserInit();

				bConstructed = true;			
			}
			finally
			{
				if (!bConstructed)
					base.Dispose(true);
			}
		}

		private void InitializeComponent()
		{
			this.nudNumFrames = new EvdariaNumUpDown();
			this.lbNumFrames = new System.Windows.Forms.Label();
			this.dSliceUpdateParams1 = new C2Controls.DSliceUpdateParams();
			this.chbEws = new EvdariaCheckBox();
			this.SuspendLayout();
			// 
			// nudNumFrames
			// 
			this.nudNumFrames.Location = new System.Drawing.Point(55, 3);
			this.nudNumFrames.Name = "nudNumFrames";
			this.nudNumFrames.Size = new System.Drawing.Size(64, 20);
			this.nudNumFrames.TabIndex = 3;
			this.nudNumFrames.ToolTipText = null;
			// 
			// lbNumFrames
			// 
			this.lbNumFrames.AutoSize = true;
			this.lbNumFrames.Location = new System.Drawing.Point(3, 7);
			this.lbNumFrames.Name = "lbNumFrames";
			this.lbNumFrames.Size = new System.Drawing.Size(51, 13);
			this.lbNumFrames.TabIndex = 1;
			this.lbNumFrames.Text = "#Frames:";
			// 
			// dSliceUpdateParams1
			// 
			this.dSliceUpdateParams1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dSliceUpdateParams1.Bandwidth = C2Config.tBandwidth.bw_8;
			this.dSliceUpdateParams1.EnableControls = null;
			this.dSliceUpdateParams1.GuardItv = C2Config.tGuardItv.gi_1_64;
			this.dSliceUpdateParams1.Location = new System.Drawing.Point(3, 29);
			this.dSliceUpdateParams1.Name = "dSliceUpdateParams1";
			this.dSliceUpdateParams1.Size = new System.Drawing.Size(823, 384);
			this.dSliceUpdateParams1.StartFreq = 0;
			this.dSliceUpdateParams1.TabIndex = 6;
			// 
			// chbEws
			// 
			this.chbEws.Checked = true;
			this.chbEws.LabelText = "Early Warning System";
			this.chbEws.Location = new System.Drawing.Point(199, 5);
			this.chbEws.Name = "chbEws";
			this.chbEws.Size = new System.Drawing.Size(133, 17);
			this.chbEws.TabIndex = 27;
			this.chbEws.ToolTipText = null;
			// 
			// L1UpdateParamsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chbEws);
			this.Controls.Add(this.dSliceUpdateParams1);
			this.Controls.Add(this.nudNumFrames);
			this.Controls.Add(this.lbNumFrames);
			this.Name = "L1UpdateParamsControl";
			this.Size = new System.Drawing.Size(829, 416);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Properties

		// Start Freq
		public int StartFreq
		{
			get {return dSliceUpdateParams1.StartFreq;}
			set {dSliceUpdateParams1.StartFreq = value;}
		}
		// Bandwidth
		public C2Config.tBandwidth Bandwidth
		{
			get {return dSliceUpdateParams1.Bandwidth;}
			set {dSliceUpdateParams1.Bandwidth = value;}
		}
		// Guard interval
		public C2Config.tGuardItv GuardItv
		{
			get {return dSliceUpdateParams1.GuardItv;}
			set {dSliceUpdateParams1.GuardItv = value;}
		}
		// C2 version
		public C2Config.tC2Version C2Version
		{
			get {return m_C2Version;}
			// The early-warning checkbox is only editable for the v1_3_1 version. The stored Ews
			// value is kept either way.
			set {m_C2Version = value; chbEws.Enabled = (m_C2Version == C2Config.tC2Version.v1_3_1);}
		}

		#endregion

		/// <summary>
		/// The frame count spinner starts at 1 and is capped at Int32.MaxValue, which keeps
		/// GetL1Updates' Decimal.ToInt32 within range.
		/// </summary>
		void UserInit()
		{
			// Setup#Frames
			decimal min = 1;
			decimal max = Int32.MaxValue;
			decimal increment = 1;
			decimal step = 1;
			nudNumFrames.Init(increment, step, false, min, max, min, 1, null, null, "Number of frames");
			nudNumFrames.ValueChanged+=new ValueChangedEventHandler(OnNumFramesChanged);

			chbEws.ValueChanged+=new ValueChangedEventHandler(OnEwsChanged);

			dSliceUpdateParams1.DSliceUpdateParamsChanged+=new EventHandler(OnDSliceUpdateParamsChanged);
		}

		#region public
		
		public void SetL1Updates(C2Config.TC2L1Update update)
		{
			nudNumFrames.SetValue(update.NumFrames);
			chbEws.Checked = update.Ews;
			dSliceUpdateParams1.SetDSliceUpdates(update.DSliceUpdates);
		}

		/// <summary>
		/// Passes straight to the embedded list, which throws when the counts differ by more than
		/// one or exceed the cap.
		/// </summary>
		public void MergeDSliceUpdates(ArrayList dslices)
		{
			dSliceUpdateParams1.MergeDSliceUpdates(dslices);
		}

		public C2Config.TC2L1Update GetL1Updates()
		{
			C2Config.TC2L1Update update = new C2Config.TC2L1Update();
			update.NumFrames = Decimal.ToInt32(nudNumFrames.GetValue());
			update.Ews = chbEws.Checked;
			update.DSliceUpdates = dSliceUpdateParams1.GetDSliceUpdates();
			return update;
		}

		#endregion

		/// <summary>
		/// Accepts values above zero up to Int32.MaxValue. For example, 0 and negative values are
		/// rejected.
		/// </summary>
		private void OnNumFramesChanged(object sender, ValueChangedEventArgs e)
		{
			decimal min = 0;
			decimal max = Int32.MaxValue;
			if((Decimal)e.Value > min && (Decimal)e.Value <= max)
			{
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		private void OnEwsChanged(object sender, ValueChangedEventArgs e)
		{
			e.Accepted = true;
		}

		private void OnDSliceUpdateParamsChanged(object sender, EventArgs e)
		{
			if(L1UpdateParamsChanged != null)
			{
				L1UpdateParamsChanged(this, e);
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// A disposing call goes to the base with true; the finalizer path passes false.
			if (disposing)
			{
				try
				{

				}
				finally
				{
					base.Dispose(true);
				}
				return;
			}
			base.Dispose(false);
		}
	}
}
