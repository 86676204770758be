/*
 * Displays and edits one data slice as a row in an IntegralUI tree list, with a child node holding
 * that slice's PLP settings. The node keeps a TC2DSlice copy, shows its fields in six sub-item
 * columns and writes the user's edits back into it. SetDSliceParams, MergeDSliceParams and the
 * StartFreq, Bandwidth and GuardItv setters push values in, and GetDSliceParams returns a copy.
 * Offset edits, toggling the enabled checkbox and PLP changes all raise DSliceUpdateParamsChanged.
 * Every change ends with UpdateSubItems, which recomputes the tuning text and the enabled state
 * from the stored values.
 */
namespace C2Controls
{
using System;
using LidorSystems.IntegralUI.Lists;
using System.Windows.Forms;
using C2Config;
using C2Utils;

public class EvdariaDSliceUpdateNode : EvdariaConfigNode, IDisposable
{
  #region member attributes

/// <summary>
/// Raised after any edit made through this row or its PLP child node, with this node as sender.
/// </summary>
public event System.EventHandler DSliceUpdateParamsChanged; 
  /// <summary>
  /// Working copy of the slice. UpdateSubItems reads it, and GetDSliceParams copies it, adding the
  /// PLPs from the child node.
  /// </summary>
  private TC2DSlice DSliceParams;
  private bool PreventRecursion;
  /// <summary>
  /// Not part of TC2DSlice. It is passed to NumCarriers2FreqMHz and added to the tuning frequency.
  /// </summary>
  private int m_StartFreq;
  private tBandwidth m_Bandwidth;
  private tGuardItv m_GuardItv;

  #endregion  






  #region properties

  /// <summary>
  /// Each accessor casts the slot at its ColTDSliceUpdate index, so the slots must hold the types
  /// assigned in the constructor.
  /// </summary>
  private EvdariaSubItemItemInfo SubItemDSliceId // 0 of 6
  {
    get { return (EvdariaSubItemItemInfo)SubItems[(int)ColTDSliceUpdate.DSliceId]; }
    set { SubItems[(int)ColTDSliceUpdate.DSliceId] = value; }
  }

  private EvdariaSubItemCheckBox SubItemEnabled // 1 of 6
  {
    get { return (EvdariaSubItemCheckBox)SubItems[(int)ColTDSliceUpdate.Enabled]; }
    set { SubItems[(int)ColTDSliceUpdate.Enabled] = value; }
  }

  private EvdariaSubItemItemInfo SubItemTunePos // 2 of 6
  {
    get { return (EvdariaSubItemItemInfo)SubItems[(int)ColTDSliceUpdate.TunePos]; }
    set { SubItems[(int)ColTDSliceUpdate.TunePos] = value; }
  }

  private EvdariaSubItemUpDownNum SubItemOffsetLeft // 3 of 6
  {
    get { return (EvdariaSubItemUpDownNum)SubItems[(int)ColTDSliceUpdate.OffsetLeft]; }
    set { SubItems[(int)ColTDSliceUpdate.OffsetLeft] = value; }
  }

  private EvdariaSubItemUpDownNum SubItemOffsetRight // 4 of 6
  {
    get { return (EvdariaSubItemUpDownNum)SubItems[(int)ColTDSliceUpdate.OffsetRight]; }
    set { SubItems[(int)ColTDSliceUpdate.OffsetRight] = value; }
  }

  private EvdariaSubItemItemInfo SubItemTuneInfo // 5 of 6
  {
    get { return (EvdariaSubItemItemInfo)SubItems[(int)ColTDSliceUpdate.TuneInfo]; }
    set { SubItems[(int)ColTDSliceUpdate.TuneInfo] = value; }
  }



  #endregion


  #region "constructor"

  /// <summary>
  /// Valid only while the PLP collection node added by the constructor is the first child. After
  /// DestroyComponents, Nodes[0] no longer exists.
  /// </summary>
  public EvdariaPlpUpdateCollectionNode PlpsNode
  {
    get { return (EvdariaPlpUpdateCollectionNode)Nodes[0]; }
  }

  public override int CompareTo(EvdariaConfigNode otherNode)
  {
    // Returns 0 when the other node is a data slice node, because ~(-1) is 0. Any other node type,
    // or null, returns -1.
    int retVal = -1;

    otherNode = otherNode as EvdariaDSliceUpdateNode;
    if (otherNode != null) { retVal = ~retVal; }

    return retVal;
  }

  public EvdariaDSliceUpdateNode()
      : base()
  {
    // If any step throws, the finally block disposes the partly built node before the exception
    // propagates.
    bool done = false;
    try
    {
      this.PreventRecursion = false;
      this.DSliceParams = new TC2DSlice(0);
      this.DSliceParams.SetDefault(0, -1);
      this.m_StartFreq = 0;
      this.m_Bandwidth = tBandwidth.bw_8;
      this.m_GuardItv = tGuardItv.gi_1_64;

      this.StyleFromParent = false;
      // Seven empty slots are added so that the indexed setters below have positions to replace.
      // Six of them are then replaced.
      for (uint i = 0; i < 7; i++)
      {
        SubItems.Add(new TreeListViewSubItem());
      }

      this.SubItemDSliceId = new EvdariaSubItemItemInfo(this, (this.DSliceParams.DSliceId).ToString(), 80);
      this.SubItemEnabled = new EvdariaSubItemCheckBox(this, this.DSliceParams.Enabled, 48, "Data Slice enabled");
      this.SubItemTunePos = new EvdariaSubItemItemInfo(this, (this.DSliceParams.TunePosition).ToString(), 62);
      this.SubItemOffsetLeft = new EvdariaSubItemUpDownNum(this, this.DSliceParams.OffsetLeft, -255, +255, 75,
          "DSlice start position by means of the distance to the left from " +
          "the tuning position specified in multiples of the pilot carrier spacing", DecToText);
      // The offset up-down controls start hidden, so the cells show only their text until a
      // control is displayed.
      this.SubItemOffsetLeft.ShowControl = false;
      this.SubItemOffsetRight = new EvdariaSubItemUpDownNum(this, this.DSliceParams.OffsetRight, -255, +255, 75,
          "DSlice end position by means of the distance to the right from " +
          "the tuning position specified in multiples of the pilot carrier spacing", DecToText);
      this.SubItemOffsetRight.ShowControl = false;
      // Placeholder text, overwritten by UpdateSubItems at the end of the constructor.
      this.SubItemTuneInfo = new EvdariaSubItemItemInfo(this, "888.88 / -8.88 / 8.88", 80);

      this.SubItemOffsetLeft.ValueChanged += new ValueChangedEventHandler(this.OnOffsetLeftChanged);
      this.SubItemOffsetRight.ValueChanged += new ValueChangedEventHandler(this.OnOffsetRightChanged);

      // The PLP child must be added before PlpsNode is read, since that property takes Nodes[0].
      this.Nodes.AddRange(new TreeListViewNode[] {new EvdariaPlpUpdateCollectionNode(this)});
      this.PlpsNode.SetPlpConfigs(this.DSliceParams.Plps);

      this.PlpsNode.PlpUpdateParamsChanged += new System.EventHandler(OnPlpUpdateParamsChanged);
      this.UpdateSubItems();
      done = true;
    }
    finally
    {
      if (!done) { this.Dispose(); }
    }
  }

  private void DestroyComponents()
  {
    while (this.SubItems.Count > 0)
    {
      TreeListViewSubItem subitem = this.SubItems[0];
      this.SubItems.RemoveAt(0);
      if (subitem != null) { subitem.Dispose(); }
    }
    while (this.Nodes.Count > 0)
    {
      TreeListViewNode node = this.Nodes[0];
      this.Nodes.RemoveAt(0);
      if (node != null) { node.Dispose(); }
    }
  }

  #endregion

  #region public functions

  public TC2DSlice GetDSliceParams()
  {
    // Returns a new object, so callers can change it without touching this node's state. The PLP
    // list is taken from the child node because PLP edits are stored there.
    TC2DSlice dsliceparams = new TC2DSlice(0);

    dsliceparams.op_Assign(this.DSliceParams);
    dsliceparams.Plps = this.PlpsNode.GetPlpConfigs();
    return dsliceparams;
  }

  public void SetDSliceParams(TC2DSlice dslice)
  {
    this.PreventRecursion = true;
    this.SubItemDSliceId.ItemInfo = (dslice.DSliceId).ToString();
    this.SubItemEnabled.CheckState = dslice.Enabled;
    this.SubItemTunePos.ItemInfo = (dslice.TunePosition).ToString();
    this.SubItemOffsetLeft.Number = dslice.OffsetLeft;
    this.SubItemOffsetRight.Number = dslice.OffsetRight;
    this.PlpsNode.SetDSliceType(dslice.Type);
    this.PlpsNode.SetPlpConfigs(dslice.Plps);

    // The stored copy is replaced only after the sub-items are set. UpdateSubItems then reads the
    // new values for the frequency text and enabled state.
    this.DSliceParams.op_Assign(dslice);
    this.PreventRecursion = false;
    this.UpdateSubItems();
  }

  /// <summary>
  /// Unlike SetDSliceParams, only the id, tuning position and type are taken from the incoming
  /// slice. The enabled flag and both offsets keep their local values, and the PLPs are merged
  /// rather than replaced.
  /// </summary>
  public void MergeDSliceParams(TC2DSlice dslice)
  {
    this.PreventRecursion = true;
    this.SubItemDSliceId.ItemInfo = (dslice.DSliceId).ToString();
    this.SubItemTunePos.ItemInfo = (dslice.TunePosition).ToString();
    this.PlpsNode.SetDSliceType(dslice.Type);
    this.PlpsNode.MergePlpConfigs(dslice.Plps);

    this.DSliceParams.DSliceId = dslice.DSliceId;
    this.DSliceParams.TunePosition = dslice.TunePosition;
    this.DSliceParams.Type = dslice.Type;
    this.PreventRecursion = false;
    this.UpdateSubItems();
  }

  public int StartFreq
  {
    get { return this.m_StartFreq; }
    set
    { 
      this.m_StartFreq = value;
      this.UpdateSubItems(); 
    }
  }

  public tBandwidth Bandwidth
  {
    get { return this.m_Bandwidth; }
    set
    { 
      this.m_Bandwidth = value;
      this.UpdateSubItems(); 
    }
  }

  public tGuardItv GuardItv
  {
    get { return this.m_GuardItv; }
    set
    { 
      this.m_GuardItv = value;
      this.UpdateSubItems(); 
    }
  }


  public void UpdateSubItems()
  {
    // The tuning frequency is the tuning position converted to MHz plus StartFreq converted to
    // MHz. The offsets are converted with the same bandwidth and guard interval. The result is
    // shown as two lines, for example "474.50" over "-1.25 / 1.25".
    double tunefreq = C2Utils.C2Calcs.NumDx2FreqMHz(this.Bandwidth, this.GuardItv, this.DSliceParams.TunePosition);
    tunefreq += (C2Utils.C2Calcs.NumCarriers2FreqMHz(this.Bandwidth, this.StartFreq));
    double left = C2Utils.C2Calcs.NumDx2FreqMHz(this.Bandwidth, this.GuardItv, this.DSliceParams.OffsetLeft);
    double right = C2Utils.C2Calcs.NumDx2FreqMHz(this.Bandwidth, this.GuardItv, this.DSliceParams.OffsetRight);
    this.SubItemTuneInfo.ItemInfo = tunefreq.ToString("##0.00") + "\n" + left.ToString("##0.00") + " / " + right.ToString("##0.00");
    // A disabled slice greys out its detail columns and the whole PLP subtree. The id and checkbox
    // columns stay active so the slice can be switched back on.
    this.SubItemTunePos.Enabled = this.DSliceParams.Enabled;
    this.SubItemOffsetLeft.Enabled = this.DSliceParams.Enabled;
    this.SubItemOffsetRight.Enabled = this.DSliceParams.Enabled;
    this.SubItemTuneInfo.Enabled = this.DSliceParams.Enabled;
    this.PlpsNode.NodeEnabled = this.DSliceParams.Enabled;
  }

  #endregion

  #region event handlers

  private void OnOffsetLeftChanged(object sender, ValueChangedEventArgs e)
  {
    // Values from -255 to 255 are stored after truncation toward zero (3.7 becomes 3), and the
    // change is reported. Values outside that range are still marked accepted, but the stored
    // offset stays unchanged and no event is raised.
    if ((decimal)e.Value >= -255
      && (decimal)e.Value <= 255)
    {
      this.DSliceParams.OffsetLeft = decimal.ToInt32((decimal)e.Value);
      e.Accepted = true;
      // The ValueChangedEventArgs is passed on to subscribers as plain EventArgs.
      if (this.DSliceUpdateParamsChanged != null) { this.DSliceUpdateParamsChanged(this, e); }
      this.UpdateSubItems();
      return;
    }
    e.Accepted = true;
  }

  private void OnOffsetRightChanged(object sender, ValueChangedEventArgs e)
  {
    // Same range check and truncation as the left offset, applied to OffsetRight.
    if ((decimal)e.Value >= -255
      && (decimal)e.Value <= 255)
    {
      this.DSliceParams.OffsetRight = decimal.ToInt32((decimal)e.Value);
      e.Accepted = true;
      if (this.DSliceUpdateParamsChanged != null) { this.DSliceUpdateParamsChanged(this, e); }
      this.UpdateSubItems();
      return;
    }
    e.Accepted = true;
  }

  private void OnPlpUpdateParamsChanged(object sender, System.EventArgs e)
  {
    // Forwards PLP edits so listeners only need to subscribe to the data slice node.
    if (this.DSliceUpdateParamsChanged != null) { this.DSliceUpdateParamsChanged(this, e); }
  }

  #endregion



  private bool DecToText(decimal dec, ref string txt)
  {
    // Adds group separators, so 1234 shows as "1,234" and 0 as "0". It always reports success.
    txt = dec.ToString("###,###,##0");
    return true;
  }

  public override void LeftMouseClicked(int column)
  {
    this.Toggle(column);
  }

  public override bool Toggle(int column)
  {
    // Only the enabled column toggles. The checkbox is flipped first, and its new state is then
    // copied into DSliceParams so the display and the stored data agree before the event fires.
    if (column == (int)ColTDSliceUpdate.Enabled)
    {
      this.SubItemEnabled.CheckState = !this.SubItemEnabled.CheckState;
      this.DSliceParams.Enabled = this.SubItemEnabled.CheckState;
      this.UpdateSubItems();
      if (this.DSliceUpdateParamsChanged != null) { this.DSliceUpdateParamsChanged(this, System.EventArgs.Empty); }
      return true;
    }

    // False tells the caller that the click on this column was not handled.
    return false;
  }

  public override void DoubleClicked(int column)
  {
  }

  public override void CreateContextMenu(ContextMenuStrip contextMenuStrip, int column, EvdariaConfigNode node)
  {
    
  }

  #region dispose
  //----------------------dispose--------------------------
  // do not modify this code, is a standard dispose pattern
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose(bool disposing) {
    // DestroyComponents runs only for explicit disposal. The base Dispose runs in the finally
    // block, so it still runs if tearing down the children throws.
    if (disposing) {
        try {
            this.DestroyComponents();
            return;
        }
        finally {
            base.Dispose();
        }
    }

  }

  public sealed override void Dispose()  // seal this method
  {
    // Sealed, so subclasses change cleanup only through Dispose(bool).
    Dispose(true);
    GC.SuppressFinalize(this);
  }
  //--------------------end dispose------------------------
  #endregion dispose
}
}
