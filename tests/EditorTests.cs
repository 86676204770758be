/*
 * Tests the tree-list editors for data slices, notches and ACM headers, and also the ACM dialog,
 * the L1 update page and the PAPR control. Each editing test shows its editor in a form and
 * reaches the private tree by reflection. It then acts as a user would: opening a cell editor and
 * typing, sending keys straight to OnKeyDown, or clicking context-menu items. Afterwards it reads
 * the configuration back through the editor's Get method. Change events are counted to check that
 * only accepted edits raise them, while the round-trip tests need no form and compare with Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C2Config;
using C2Controls;
using LidorSystems.IntegralUI.Lists;
using Xunit;

namespace C2Xpress.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// The slice, ACM and notch editors are all passed here, so they share this base class and
        /// its private tree field; the field name must match that class.
        /// </summary>
        static TreeListViewControl Tree(EvdariaBaseTlvControl grid)
        {
            return (TreeListViewControl)typeof(EvdariaBaseTlvControl).GetField("treeListView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
        }

        // shows the grid in a form with a button to move the focus to
        static Form Show(Control grid, out Button other)
        {
            Form form = new Form();
            form.ClientSize = new Size(900, 400);
            other = new Button();
            other.Dock = DockStyle.Bottom;
            // Fill docking keeps the grid at full size. The bottom button gives the helpers a
            // second focusable control, so moving the focus there commits an open cell edit.
            grid.Dock = DockStyle.Fill;
            form.Controls.Add(grid);
            form.Controls.Add(other);
            form.Show();
            // Pumps pending messages so handles and layout exist before a test opens cells or
            // shows menus.
            Application.DoEvents();
            return form;
        }

        // clicks the cell open, types into its editor and moves the focus on, as a user does
        static void Type(TreeListViewControl tree, Button other, TreeListViewSubItem cell, string text)
        {
            // Opens the cell editor without selecting its text. Find then returns the first
            // TextBox under the tree, so only one cell editor may be open at a time.
            tree.OpenSubItem(cell, false);
            TextBox tb = InputControlTests.Find<TextBox>(tree);
            tb.Focus();
            Application.DoEvents();
            tb.Text = text;
            other.Focus();
            Application.DoEvents();
        }

        static void Key(TreeListViewControl tree, Keys key)
        {
            // Invokes the protected OnKeyDown directly, so the key reaches the tree's own handler
            // without needing focus or a real key message.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new KeyEventArgs(key) });
        }

        // opens the context menu on the selected row and clicks the item
        static void Menu(TreeListViewControl tree, string item)
        {
            // The strip is shown at a point inside the tree and closed before the click, so
            // PerformClick runs with no menu open. If two items share a text the last one wins,
            // and a missing item fails at NotNull rather than with a null reference.
            ContextMenuStrip strip = tree.ContextMenuStrip;
            strip.Show(tree, new Point(5, 5));
            ToolStripItem found = null;
            foreach (ToolStripItem i in strip.Items)
                if (i.Text == item)
                    found = i;
            strip.Close();
            Assert.NotNull(found);
            found.PerformClick();
        }

        /// <summary>
        /// The first ID goes to the PLP made by SetDefault, and one default PLP is appended for
        /// each further ID. For example, Slice(4, 2, 9) gives slice 4 with PLPs 2 and 9. plpIds
        /// must hold at least one ID, or plpIds[0] throws.
        /// </summary>
        static TC2DSlice Slice(int id, params int[] plpIds)
        {
            TC2DSlice ds = new TC2DSlice(id);
            ds.SetDefault(id, plpIds[0]);
            for (int i = 1; i < plpIds.Length; i++)
            {
                TC2PlpParams plp = new TC2PlpParams(plpIds[i]);
                plp.SetDefault(plpIds[i]);
                ds.Plps.Add(plp);
            }
            return ds;
        }

        /// <summary>
        /// Turns a slice list into its IDs in list order, so the order can be compared with an int
        /// array.
        /// </summary>
        static int[] Ids(ArrayList dslices)
        {
            int[] ids = new int[dslices.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = ((TC2DSlice)dslices[i]).DSliceId;
            return ids;
        }

        [Fact]
        public void DSliceConfigSetThenGetGivesBackSlicesAndPlps()
        {
            using (DSliceParams grid = new DSliceParams())
            {
                // A non-default tune position and modulation make the Equals check on the second
                // slice meaningful.
                TC2DSlice ds = Slice(4, 2, 9);
                ds.TunePosition = 1000;
                ((TC2PlpParams)ds.Plps[1]).Modulation = tPlpModulation.qam1024;
                grid.SetDSliceConfig(new ArrayList { Slice(1, 0), ds });

                ArrayList back = grid.GetDSliceConfig();
                Assert.Equal(new[] { 1, 4 }, Ids(back));
                Assert.True(((TC2DSlice)back[1]).Equals(ds));
                // The first slice was built with a single PLP, so it must come back with exactly
                // one.
                Assert.Single(((TC2DSlice)back[0]).Plps);
            }
        }

        [Fact]
        public void AddingSliceAndPlpsThroughMenuAndKeysGrowsTheConfig()
        {
            DSliceParams grid = new DSliceParams();
            Button other;
            using (Form form = Show(grid, out other))
            {
                TreeListViewControl tree = Tree(grid);
                grid.SetDSliceConfig(new ArrayList { Slice(0, 0) });
                int raised = 0;
                // The handler is attached after loading, so SetDSliceConfig itself adds nothing to
                // the count.
                grid.DSliceParamsChanged += (s, e) => raised++;

                // With no row selected, the menu appends a slice, and the test expects it to get
                // ID 1 after the existing 0.
                tree.SelectedNode = null;
                Menu(tree, "Add Data Slice");
                Assert.Equal(1, raised);
                Assert.Equal(new[] { 0, 1 }, Ids(grid.GetDSliceConfig()));

                EvdariaDSliceNode first = (EvdariaDSliceNode)tree.Nodes[0];
                // Insert on the PLP group node and the menu item on its first child each add one
                // PLP and raise one event. The set check at the end expects three distinct PLP
                // IDs, so an added PLP must not reuse an ID.
                tree.SelectedNode = first.PlpsNode;
                Key(tree, Keys.Insert);
                Assert.Equal(2, raised);
                tree.SelectedNode = first.PlpsNode.Nodes[0];
                Menu(tree, "Insert PLP below");
                Assert.Equal(3, raised);

                ArrayList plps = ((TC2DSlice)grid.GetDSliceConfig()[0]).Plps;
                Assert.Equal(3, plps.Count);
                Assert.Equal(3, new HashSet<int> { ((TC2PlpParams)plps[0]).PlpId, ((TC2PlpParams)plps[1]).PlpId, ((TC2PlpParams)plps[2]).PlpId }.Count);
            }
        }

        [Fact]
        public void DSliceIdHeldByAnotherSliceIsRejected()
        {
            DSliceParams grid = new DSliceParams();
            Button other;
            using (Form form = Show(grid, out other))
            {
                TreeListViewControl tree = Tree(grid);
                grid.SetDSliceConfig(new ArrayList { Slice(0, 0), Slice(1, 1) });
                int raised = 0;
                grid.DSliceParamsChanged += (s, e) => raised++;
                // SubItems[0] of the second row is its slice ID, and the same cell object is used
                // for both edits.
                TreeListViewSubItem idCell = tree.Nodes[1].SubItems[0];

                // 5 is held by no other slice, so the edit is accepted and raises exactly one
                // event.
                Type(tree, other, idCell, "5");
                Assert.Equal(1, raised);
                Assert.Equal(new[] { 0, 5 }, Ids(grid.GetDSliceConfig()));

                // 0 is held by the first slice, so no event is raised, the model keeps 5 and the
                // cell text goes back to 5.
                Type(tree, other, idCell, "0");
                Assert.Equal(1, raised);
                Assert.Equal(new[] { 0, 5 }, Ids(grid.GetDSliceConfig()));
                Assert.Equal("5", idCell.Text);

                // A configuration with one ID twice is refused; the second slice keeps the ID it had.
                Assert.Throws<ApplicationException>(() => grid.SetDSliceConfig(new ArrayList { Slice(0, 0), Slice(0, 1) }));
                Assert.Equal(new[] { 0, 1 }, Ids(grid.GetDSliceConfig()));
                // After the refused load, Insert with no selection appends ID 2, so the IDs
                // counted as in use are those of the two slices kept.
                tree.SelectedNode = null;
                Key(tree, Keys.Insert);
                Assert.Equal(new[] { 0, 1, 2 }, Ids(grid.GetDSliceConfig()));
            }
        }

        [Fact]
        public void ListsAtTheirCapAddNothingAndMoveDownNeedsARow()
        {
            Button other;
            AcmHeaders acm = new AcmHeaders();
            using (Form form = Show(acm, out other))
            {
                TreeListViewControl tree = Tree(acm);
                List<TAcmHeader> hdrs = new List<TAcmHeader>();
                // 256 headers are loaded. Insert and AddItem must then add nothing, and
                // MoveDownItem with no row selected must leave the count as it was.
                for (int i = 0; i < 256; i++)
                    hdrs.Add(new TAcmHeader());
                acm.SetAcmHeaders(hdrs);
                tree.SelectedNode = null;
                Key(tree, Keys.Insert);
                acm.AddItem();
                acm.MoveDownItem();
                Assert.Equal(256, acm.GetAcmHeaders().Count);
            }

            DSliceParams dslices = new DSliceParams();
            using (Form form = Show(dslices, out other))
            {
                TreeListViewControl tree = Tree(dslices);
                ArrayList config = new ArrayList();
                // 255 slices, each with slice ID and PLP ID equal, are loaded. Insert and AddItem
                // must not add a slice even with a row selected, and MoveDownItem with no row
                // selected must change nothing.
                for (int i = 0; i < 255; i++)
                    config.Add(Slice(i, i));
                dslices.SetDSliceConfig(config);
                tree.SelectedNode = tree.Nodes[0];
                Key(tree, Keys.Insert);
                dslices.AddItem();
                tree.SelectedNode = null;
                dslices.MoveDownItem();
                Assert.Equal(255, dslices.GetDSliceConfig().Count);
            }

            NotchParams notches = new NotchParams();
            using (Form form = Show(notches, out other))
            {
                TreeListViewControl tree = Tree(notches);
                ArrayList config = new ArrayList();
                // Fifteen notches start 10 apart with width 2, so none overlap; Insert and AddItem
                // must then leave the count at 15.
                for (int i = 0; i < 15; i++)
                    config.Add(new TC2Notch { Start = 10 * i, Width = 2 });
                notches.SetNotchParams(config);
                tree.SelectedNode = null;
                Key(tree, Keys.Insert);
                notches.AddItem();
                Assert.Equal(15, notches.GetNotchParams().Count);
            }
        }

        [Fact]
        public void TunePositionBeyondTheSpinnerRangeIsDropped()
        {
            DSliceParams grid = new DSliceParams();
            Button other;
            using (Form form = Show(grid, out other))
            {
                TreeListViewControl tree = Tree(grid);
                grid.SetDSliceConfig(new ArrayList { Slice(0, 0) });
                // SubItems[3] of a slice row holds the tune position. Its text is saved first so
                // the test can check the cell shows the same text again after the out-of-range
                // entry.
                TreeListViewSubItem tuneCell = tree.Nodes[0].SubItems[3];
                string shown = tuneCell.Text;

                Type(tree, other, tuneCell, "99999");
                Assert.Equal(shown, tuneCell.Text);
                Assert.Equal(Slice(0, 0).TunePosition, ((TC2DSlice)grid.GetDSliceConfig()[0]).TunePosition);
            }
        }

        /// <summary>
        /// Formats with two decimals. For example, 1201 carriers * 64 / 28672 = 2.6808, shown as
        /// 2.68.
        /// </summary>
        static string MHz(int carriers)
        {
            // 8 MHz channel: T = 7/64 us, 4096 carriers
            return (carriers * 64.0 / (7 * 4096)).ToString("##0.00");
        }

        [Fact]
        public void NotchesAddRemoveAndShowTheirMHz()
        {
            NotchParams grid = new NotchParams();
            Button other;
            using (Form form = Show(grid, out other))
            {
                TreeListViewControl tree = Tree(grid);
                TC2Notch n1 = new TC2Notch();
                n1.Start = 10; n1.Width = 2;
                TC2Notch n2 = new TC2Notch();
                n2.Start = 100; n2.Width = 4;
                grid.SetNotchParams(new ArrayList { n1, n2 });
                int raised = 0;
                grid.NotchParamsChanged += (s, e) => raised++;

                // Insert with no selection adds a third notch and raises the first event. Delete
                // on the first row removes n1 and raises the second, which leaves n2 first with 1
                // in its number column.
                tree.SelectedNode = null;
                Key(tree, Keys.Insert);
                Assert.Equal(3, grid.GetNotchParams().Count);
                tree.SelectedNode = tree.Nodes[0];
                Key(tree, Keys.Delete);
                Assert.Equal(2, raised);
                ArrayList notches = grid.GetNotchParams();
                Assert.Equal(2, notches.Count);
                Assert.True(((TC2Notch)notches[0]).Equals(n2));
                Assert.Equal("1", tree.Nodes[0].SubItems[0].Text);

                // Dx 12: the notch starts at carrier 12 * start + 1 and ends at 12 * (start + width)
                TreeListViewNode row = tree.Nodes[0];
                // For n2, with start 100 and width 4, the notch runs from carrier 1201 to 1248, a
                // span of 47.
                Assert.Equal(MHz(1201) + " / " + MHz(47), row.SubItems[3].Text);
                // Each accepted edit raises one event and updates the MHz column. Start 200 and
                // width 10 give carriers 2401 to 2520, a span of 119.
                Type(tree, other, row.SubItems[1], "200");
                Type(tree, other, row.SubItems[2], "10");
                Assert.Equal(4, raised);
                Assert.Equal(MHz(2401) + " / " + MHz(119), row.SubItems[3].Text);
                Assert.Equal(200, ((TC2Notch)grid.GetNotchParams()[0]).Start);
            }
        }

        [Fact]
        public void AcmHeadersDialogGivesBackTheHeadersSet()
        {
            using (AcmHdrsDialog dlg = new AcmHdrsDialog())
            {
                // The two headers set different fields, including an XFecCount of 256, so each
                // header must come back in its own position with every field intact.
                TAcmHeader a = new TAcmHeader();
                a.FecType = tFecType.ldpc_16k; a.Modulation = tPlpModulation.qam256; a.CodeRate = tPlpCodeRate.cr_8_9_or_9_10; a.HdrCntr = 1; a.XFecCount = 17;
                TAcmHeader b = new TAcmHeader();
                b.Modulation = tPlpModulation.qam4096; b.CodeRate = tPlpCodeRate.cr_2_3; b.XFecCount = 256;
                dlg.SetAcmHdrs(new List<TAcmHeader> { a, b });

                List<TAcmHeader> back = dlg.GetAcmHdrs();
                Assert.Equal(2, back.Count);
                Assert.True(back[0].Equals(a));
                Assert.True(back[1].Equals(b));
            }
        }

        [Fact]
        public void MergeKeepsTheEnableFlagsOfSlicesThatStay()
        {
            using (L1UpdateParamsControl ctl = new L1UpdateParamsControl())
            {
                TC2DSlice u0 = Slice(0, 0), u1 = Slice(1, 1), u2 = Slice(2, 2);
                u0.Enabled = false;
                u2.Enabled = false;
                // Slices 0 and 2 are disabled in the update, so their enable flags can be observed
                // after the merge; 3 is the frame count checked at the end.
                ctl.SetL1Updates(new TC2L1Update(new ArrayList { u0, u1, u2 }, 3, false));

                // the configuration drops slice 1 and makes slice 2 a type 1; its slices are all enabled
                TC2DSlice typeChanged = Slice(2, 2);
                typeChanged.Type = tDSliceType.type1;
                ctl.MergeDSliceUpdates(new ArrayList { Slice(0, 0), typeChanged });
                ArrayList back = ctl.GetL1Updates().DSliceUpdates;
                // Slice 2 takes its new type from the configuration but keeps the false Enabled
                // flag it had in the update.
                Assert.Equal(new[] { 0, 2 }, Ids(back));
                Assert.False(((TC2DSlice)back[0]).Enabled);
                Assert.False(((TC2DSlice)back[1]).Enabled);
                Assert.Equal(tDSliceType.type1, ((TC2DSlice)back[1]).Type);
                Assert.Equal(3, ctl.GetL1Updates().NumFrames);
            }
        }

        [Fact]
        public void PaprSetThenGetGivesTheSameSettings()
        {
            using (PaprControl ctl = new PaprControl())
            {
                // Only the tone-reservation fields are set; every other field keeps its
                // constructor value on both sides of Equals.
                TPaprParams papr = new TPaprParams();
                papr.TrEnable = true; papr.TrVclip = 2.5; papr.TrMaxIter = 20;
                ctl.SetPaprSettings(papr);
                Assert.True(ctl.GetPaprSettings().Equals(papr));
            }
        }
    }
}
