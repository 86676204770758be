/*
 * A tree-list row that edits one notch's start and width through two numeric sub-items and shows
 * the notch's position in MHz. It holds its own TC2Notch plus the start frequency, bandwidth and
 * guard interval, and any change to these goes through UpdateSubItems to redraw the MHz text. When
 * the user edits start or width, the handlers range-check the value, store it, refresh the text
 * and raise NotchParamsChanged. Disposal empties the sub-items and child nodes before base
 * disposal.
 */
using System;
using System.Windows.Forms;
using TsUtils;
using C2Config;
using LidorSystems.IntegralUI.Lists;

namespace C2Controls
{
  public partial class EvdariaNotchNode : EvdariaConfigNode, IDisposable
  {
    private C2Config.TC2Notch       m_NotchParams;
    public event                    EventHandler NotchParamsChanged;
    private EvdariaSubItemItemInfo      SubItemNotchId
    {
      get { return (EvdariaSubItemItemInfo)SubItems[0]; }
      set { ((LidorSystems.IntegralUI.Collections.ObjectCollection)SubItems)[0] = value; }
    }
    private EvdariaSubItemUpDownNum     SubItemNotchStart
    {
      get { return (EvdariaSubItemUpDownNum)SubItems[1]; }
      set { ((LidorSystems.IntegralUI.Collections.ObjectCollection)SubItems)[1] = value; }
    }
    private EvdariaSubItemUpDownNum     SubItemNotchWidth
    {
      get { return (EvdariaSubItemUpDownNum)SubItems[2]; }
      set { ((LidorSystems.IntegralUI.Collections.ObjectCollection)SubItems)[2] = value; }
    }
    private EvdariaSubItemItemInfo      SubItemNotchInfoMHz
    {
      get { return (EvdariaSubItemItemInfo)SubItems[3]; }
      set { ((LidorSystems.IntegralUI.Collections.ObjectCollection)SubItems)[3] = value; }
    }
    private int                     m_StartFreq;
    private C2Config.tBandwidth     m_Bandwidth;
    private C2Config.tGuardItv      m_GuardItv;

    /// <summary>
    /// ret starts at -1, and ~(-1) is 0, so another notch node compares equal and any other node
    /// type compares as -1.
    /// </summary>
    public override int CompareTo(EvdariaConfigNode otherNode)
    {
      Int32 ret = -1;
      if (otherNode is EvdariaNotchNode)
        ret=~ret;
      return ret;
    }

    public EvdariaNotchNode()
    {
      bool success = false;
      try
      {
        m_NotchParams=new TC2Notch();
        m_StartFreq=0;
        m_Bandwidth=tBandwidth.bw_8;
        m_GuardItv=tGuardItv.gi_1_64;
        this.StyleFromParent=false;
        // Five placeholder sub-items go in first so the indexed setters below have slots 0 to 3 to
        // replace.
        SubItems.Add(new TreeListViewSubItem());
        SubItems.Add(new TreeListViewSubItem());
        SubItems.Add(new TreeListViewSubItem());
        SubItems.Add(new TreeListViewSubItem());
        SubItems.Add(new TreeListViewSubItem());
        // The id column is 1-based: a node at Index 2 shows "3".
        SubItemNotchId=new EvdariaSubItemItemInfo(this,Convert.ToString(this.Index+1), 35);
        SubItemNotchStart=new EvdariaSubItemUpDownNum(this, m_NotchParams.Start,-16384,16383,100,"Start of Notch", new EvdariaNumUpDown.DecToTextConvertor(decToText));
        SubItemNotchStart.ShowControl=false;
        SubItemNotchWidth=new EvdariaSubItemUpDownNum(this, m_NotchParams.Width, 0, 511, 100, "Width of Notch", new EvdariaNumUpDown.DecToTextConvertor(decToText));
        SubItemNotchWidth.ShowControl=false;
        // The placeholder text is overwritten at once by UpdateSubItems.
        SubItemNotchInfoMHz=new EvdariaSubItemItemInfo(this, "888.88 / 888.88", 110);
        UpdateSubItems();

        SubItemNotchStart.ValueChanged+=new C2Controls.ValueChangedEventHandler(this.onNotchStartChanged);
        SubItemNotchWidth.ValueChanged+=onNotchWidthChanged;
        success = true;
      }
      finally
      {
        if (!success)
        {
          this.Dispose();
        }
      }
    }

    private void release()
    {
      // Each sub-item is detached from the collection before it is disposed, and index 0 is taken
      // until the collection is empty.
      while (SubItems.Count > 0)
      {
        TreeListViewSubItem item=SubItems[0];
        SubItems.RemoveAt(0);
        if (item != null)
          ((IDisposable)item).Dispose();
      }
      while (Nodes.Count > 0)
      {
        TreeListViewNode node=Nodes[0];
        Nodes.RemoveAt(0);
        if (node != null)
          ((IDisposable)node).Dispose();
      }
    }

    private bool decToText(decimal dec, ref string txt)
    {
      // The result has group separators and no decimals, so 12345 shows as "12,345" and -16384
      // shows as "-16,384", with the separator set by the current culture.
      txt = dec.ToString("###,###,##0");
      return true;
    }

    public TC2Notch GetNotchParams()
    {
      // This returns a new object filled from the stored params, so callers never get the node's
      // own instance.
      TC2Notch res=new TC2Notch();
      res.op_Assign(m_NotchParams);
      return res;
    }
    /// <summary>
    /// The controls' numbers are set here as well as the stored params, so that the editors and the
    /// MHz text agree.
    /// </summary>
    public void SetNotchParams(TC2Notch pars)
    {
      m_NotchParams.op_Assign(pars);
      SubItemNotchStart.Number = pars.Start;
      SubItemNotchWidth.Number = pars.Width;
      UpdateSubItems();
    }
    public int StartFreq
    {
      get { return m_StartFreq; }
      set {
            m_StartFreq = value;
            UpdateSubItems();
          }
    }
    public tBandwidth Bandwidth
    {
      get { return m_Bandwidth; }
      set {
            m_Bandwidth = value;
            UpdateSubItems();
          }
    }
    public tGuardItv GuardItv
    {
      get { return m_GuardItv; }
      set {
            m_GuardItv = value;
            UpdateSubItems();
          }
    }
    public void UpdateNotchNum()
    {
      // Index is read at call time, so this must be called again after the node's position
      // changes.
      SubItemNotchId.ItemInfo=Convert.ToString(this.Index+1);
    }
    /// <summary>
    /// Shows the notch's start and width in MHz as "start / width", with two decimals.
    /// </summary>
    public unsafe void UpdateSubItems()
    {
      double startMHz, widthMHz;
      // Notch2MHz writes both results through the pointers to these locals, which is why the
      // method is unsafe.
      C2Utils.C2Calcs.Notch2MHz(m_StartFreq, m_Bandwidth, m_GuardItv, m_NotchParams.Start, m_NotchParams.Width, &startMHz, &widthMHz);
      SubItemNotchInfoMHz.ItemInfo = startMHz.ToString("##0.00") + " / " + widthMHz.ToString("##0.00");
    }
    private void onNotchStartChanged(object sender, ValueChangedEventArgs e)
    {
      // An out-of-range value sets Accepted to false, and the stored params, MHz text and
      // listeners stay unchanged.
      if (((decimal)e.Value >= -16384) && ((decimal)e.Value <= 16383))
      {
        m_NotchParams.Start=Decimal.ToInt32((decimal)e.Value);
        UpdateSubItems();
        if (NotchParamsChanged != null)
          NotchParamsChanged(this, e); // same args
        e.Accepted=true;
      }
      else
        e.Accepted=false;
    }
    private void onNotchWidthChanged(object sender, ValueChangedEventArgs e)
    {
      if (((decimal)e.Value >= 0) && ((decimal)e.Value <= 16383))
      {
        m_NotchParams.Width=Decimal.ToInt32((decimal)e.Value);
        UpdateSubItems();
        if (NotchParamsChanged != null)
          NotchParamsChanged(this, e); // same args
        e.Accepted=true;
      }
      else
        e.Accepted=false;
    }
    public override void LeftMouseClicked(int column)
    {
    }
    public override bool Toggle(int column)
    {
      return false;
    }
    public override void DoubleClicked(int column)
    {
    }
    /// <summary>
    /// The clicked node and column are stored, then menu building is passed to the parent with this
    /// node as the target.
    /// </summary>
    public override void CreateContextMenu(ContextMenuStrip contextMenuStrip, int column, EvdariaConfigNode node)
    {
      ContextMenuNode = node;
      ContextMenuColumn = column;
      EvdariaConfigNode parentNode = this.Parent as EvdariaConfigNode;
      if (parentNode != null)
        parentNode.CreateContextMenu(contextMenuStrip, column, this);
    }
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
          release();
        }
        finally
        {
          // The finally block lets base disposal run even if release throws.
          base.Dispose();
        }
      }
    }
    public sealed override void Dispose()
    {
      this.Dispose(true);
      // GC.SuppressFinalize is called because Dispose(true) has already done the cleanup.
      GC.SuppressFinalize(this);
    }
  }
}
