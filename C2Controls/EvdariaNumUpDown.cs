using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C2Controls
{
	/// <summary>
	/// Number spinner. ValueChanged is raised only when the user commits a value (arrow, Enter,
	/// leaving the control) and carries the proposed value as a decimal; typed text outside the
	/// range is dropped. Not accepted, the old value is shown again. Values set by code raise
	/// nothing.
	/// </summary>
	public class EvdariaNumUpDown : EvdariaInputControl
	{
		public delegate bool DecToTextConvertor(decimal dec, ref string txt);

		private class Spinner : UpDownBase
		{
			internal EvdariaNumUpDown m_Owner;

			// The base class may call these before the owner is set.
			public override void UpButton() { if (m_Owner != null) m_Owner.Spin(1); }
			public override void DownButton() { if (m_Owner != null) m_Owner.Spin(-1); }
			protected override void UpdateEditText() { if (m_Owner != null) m_Owner.ShowValue(); }
			protected override void ValidateEditText() { if (m_Owner != null) m_Owner.Commit(); }
		}

		private Spinner m_Spinner;
		private decimal m_Increment = 1;
		private decimal m_Step = 1;
		private bool m_Hexadecimal = false;
		private decimal m_Min = 0;
		private decimal m_Max = 100;
		private decimal m_Value = 0;
		private int m_DecimalPlaces = 0;
		private DecToTextConvertor m_EditConvertor = null;
		private DecToTextConvertor m_IdleConvertor = null;
		private bool m_Editing = false;
		// Set while a value is proposed: a handler that moves the focus commits the text again.
		private bool m_Proposing = false;
		// The text last shown by code; a different text in the box is a user edit.
		private string m_ShownText = "";

		public EvdariaNumUpDown()
		{
			m_Spinner = new Spinner();
			m_Spinner.m_Owner = this;
			Host(m_Spinner, 70, 20);
			ShowValue();
		}

		/// <summary>
		/// increment is the arrow step, step the grid the arrows keep the value on.
		/// </summary>
		public void SetParams(decimal increment, decimal step, bool hexadecimal, decimal min, decimal max, decimal value, int decimalPlaces)
		{
			m_Increment = increment;
			m_Step = step;
			m_Hexadecimal = hexadecimal;
			m_Min = min;
			m_Max = max;
			m_Value = Math.Max(min, Math.Min(max, value));
			m_DecimalPlaces = decimalPlaces;
			ShowValue();
		}

		public void GetParams(ref decimal incr, ref decimal step, ref bool hex, ref decimal min, ref decimal max, ref decimal cur, ref int decPlaces)
		{
			incr = m_Increment;
			step = m_Step;
			hex = m_Hexadecimal;
			min = m_Min;
			max = m_Max;
			cur = m_Value;
			decPlaces = m_DecimalPlaces;
		}

		/// <summary>
		/// editConvertor gives the text while editing (and when idle if idleConvertor is null), idleConvertor the idle text.
		/// </summary>
		public void Init(decimal increment, decimal step, bool hexadecimal, decimal min, decimal max, decimal value, int decimalPlaces,
			DecToTextConvertor editConvertor, DecToTextConvertor idleConvertor, string toolTip)
		{
			m_EditConvertor = editConvertor;
			m_IdleConvertor = idleConvertor;
			ToolTipText = toolTip;
			SetParams(increment, step, hexadecimal, min, max, value, decimalPlaces);
		}

		public void SetValue(decimal value)
		{
			m_Value = value;
			ShowValue();
		}

		public decimal GetValue()
		{
			return m_Value;
		}

		private string ValueToText(decimal dec)
		{
			string txt = "";
			DecToTextConvertor conv = (m_Editing || m_IdleConvertor == null) ? m_EditConvertor : m_IdleConvertor;
			if (conv != null && conv(dec, ref txt))
				return txt;
			if (m_Hexadecimal)
				return Decimal.ToInt64(dec).ToString("X");
			return dec.ToString("0.############");
		}

		private void ShowValue()
		{
			m_ShownText = ValueToText(m_Value);
			m_Spinner.Text = m_ShownText;
		}

		private void Spin(int direction)
		{
			Commit();
			decimal v = m_Value + direction * m_Increment;
			if (m_Step > 0)
				v = Math.Round(v / m_Step) * m_Step;
			v = Math.Max(m_Min, Math.Min(m_Max, v));
			if (v != m_Value)
				Take(v);
		}

		/// <summary>
		/// Commits text the user typed: unreadable or out of range text is dropped, a new number
		/// is proposed. Called on Enter and when the control loses the focus; does nothing if the
		/// text is unchanged.
		/// </summary>
		public override void Commit()
		{
			string txt = m_Spinner.Text.Trim();
			if (txt == m_ShownText)
				return;
			decimal v;
			long h;
			bool ok;
			if (m_Hexadecimal)
			{
				ok = Int64.TryParse(txt, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out h);
				v = h;
			}
			else
				ok = Decimal.TryParse(txt, NumberStyles.Number, CultureInfo.CurrentCulture, out v);
			if (ok && v != m_Value && v >= m_Min && v <= m_Max)
				Take(v);
			else
				ShowValue();
		}

		private void Take(decimal v)
		{
			if (m_Proposing)
				return;
			m_Proposing = true;
			try
			{
				if (Propose(v))
					m_Value = v;
			}
			finally
			{
				m_Proposing = false;
			}
			ShowValue();
		}

		protected override void OnEnter(EventArgs e)
		{
			m_Editing = true;
			ShowValue();
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			m_Editing = false;
			ShowValue();
		}
	}
}
