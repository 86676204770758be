/*
 * Holds the settings of one data slice with its ordered list of pipes, and moves them to and from
 * the serializer's record types. A slice gets its values in one of four ways: defaults built from
 * an id, a copy made through op_Assign, a full record, or an update record. ToXmlParams and
 * ToXmlUpdateParams write the same two record forms back. The update form carries only Enabled,
 * the two offsets and each pipe's enable flag, while the full form carries every field but
 * Enabled. Every routine that fills plps starts from a new list.
 */
using System;

using System.Collections;
using C2Serializer;


namespace C2Config
{
    public class TC2DSlice
    {
        bool enabled;
        int dsliceId;
        int tunePosition;
        int offsetLeft;
        int offsetRight;
        tTiDepth tiDepth;
        tDSliceType type;
        tFecHdrType fecHdrType;
        bool constConf;
        bool leftNotch;
        /// <summary>
        /// Untyped list whose items must all be TC2PlpParams. Equals, op_Assign and both ToXml
        /// methods cast each item and would throw InvalidCastException on anything else. Order
        /// matters.
        /// </summary>
        ArrayList plps;


        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public int DSliceId
        {
            get { return this.dsliceId; }
            set { this.dsliceId = value; }
        }

        public int TunePosition
        {
            get { return this.tunePosition; }
            set { this.tunePosition = value; }
        }

        public int OffsetLeft
        {
            get { return this.offsetLeft; }
            set { this.offsetLeft = value; }
        }

        public int OffsetRight
        {
            get { return this.offsetRight; }
            set { this.offsetRight = value; }
        }

        public tTiDepth TiDepth
        {
            get { return this.tiDepth; }
            set { this.tiDepth = value; }
        }

        public tDSliceType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public tFecHdrType FecHdrType
        {
            get { return this.fecHdrType; }
            set { this.fecHdrType = value; }
        }

        public bool ConstConf
        {
            get { return this.constConf; }
            set { this.constConf = value; }
        }

        public bool LeftNotch
        {
            get { return this.leftNotch; }
            set { this.leftNotch = value; }
        }

        public ArrayList Plps
        {
            get { return this.plps; }
            set { this.plps = value; }
        }

        /// <summary>
        /// Compares every field, then the pipes pairwise by position, so the same pipes in another
        /// order count as different. config and both pipe lists must be non-null, or a
        /// NullReferenceException follows.
        /// </summary>
        public bool Equals(TC2DSlice config)
        {
            if (this.enabled != config.enabled)
                return false;

            if (this.dsliceId != config.dsliceId)
                return false;

            if (this.tunePosition != config.tunePosition)
                return false;

            if (this.offsetLeft != config.offsetLeft)
                return false;

            if (this.offsetRight != config.offsetRight)
                return false;

            if (this.tiDepth != config.tiDepth)
                return false;

            if (this.type != config.type)
                return false;

            if (this.fecHdrType != config.fecHdrType)
                return false;

            if (this.constConf != config.constConf)
                return false;

            if (this.leftNotch != config.leftNotch)
                return false;

            if (this.plps.Count != config.plps.Count)
                return false;

            for (int i = 0; i < config.plps.Count; i++)
            {
                TC2PlpParams p1 = (TC2PlpParams)plps[i];
                TC2PlpParams p2 = (TC2PlpParams)config.plps[i];

                if (!p1.Equals(p2))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Needs no Init first, because op_Assign sets every field and creates a new pipe list.
        /// </summary>
        public TC2DSlice(TC2DSlice
          dslice)
        {
            op_Assign(dslice);
        }

        public TC2DSlice(int id)
        {
            Init(id);
        }

        /// <summary>
        /// Restores the defaults and drops all pipes. The tune position steps by 284 per id, with
        /// offsets of -142 and +142. For id 0 the tune position is 142 and for id 1 it is 426. So
        /// 426 + -142 = 284, which equals 142 + 142 for the slice before.
        /// </summary>
        protected void Init(int id)
        {
            this.enabled = true;
            this.dsliceId = id;
            this.tunePosition = ((id * 284) + 142);
            this.offsetLeft = -142;
            this.offsetRight = 142;
            this.tiDepth = tTiDepth.none;
            this.type = tDSliceType.type2;
            this.fecHdrType = tFecHdrType.normal;
            this.constConf = true;
            this.leftNotch = false;
            this.plps = new ArrayList();
        }

        /// <summary>
        /// Resets the slice and gives it exactly one default pipe with id plpId. SetDefault(id)
        /// uses pipe id 0.
        /// </summary>
        public void SetDefault(int id, int plpId)
        {
            Init(id);
            TC2PlpParams item = new TC2PlpParams(plpId);
            item.SetDefault(plpId);
            this.plps.Add(item);
        }

        public void SetDefault(int id)
        {
            SetDefault(id, 0);
        }

        /// <summary>
        /// Each pipe is a new TC2PlpParams filled by its own op_Assign, so the two slices never
        /// share a TC2PlpParams object. Returns this.
        /// </summary>
        public TC2DSlice op_Assign(TC2DSlice
          @params)
        {
            // Without this check, a self-assignment would first replace plps with an empty list.
            // It would then copy from that same empty list, losing every pipe.
            if (this == @params)
                return this;

            this.enabled = @params.enabled;
            this.dsliceId = @params.dsliceId;
            this.tunePosition = @params.tunePosition;
            this.offsetLeft = @params.offsetLeft;
            this.offsetRight = @params.offsetRight;
            this.tiDepth = @params.tiDepth;
            this.type = @params.type;
            this.fecHdrType = @params.fecHdrType;
            this.constConf = @params.constConf;
            this.leftNotch = @params.leftNotch;
            this.plps = new ArrayList();
            for (int i = 0; i < @params.plps.Count; i++)
            {
                TC2PlpParams item = new TC2PlpParams(0);
                item.op_Assign((TC2PlpParams)
                  @params.plps[i]);
                this.plps.Add(item);
            }

            return this;
        }

        /// <summary>
        /// Applies an update record: only Enabled, the offsets and the pipes change, and the id,
        /// tune position, depth, type, header type and flags keep their values. The pipe list is
        /// rebuilt, so its length follows the record. Each new pipe starts from the id-0 defaults,
        /// and only its enable flag is read.
        /// </summary>
        public void FromXmlParams(ModulationParametersDvbC2L1ParUpdatesDSliceParUpdates extDSlice)
        {
            this.enabled = extDSlice.enable;
            this.offsetLeft = extDSlice.offset_left;
            this.offsetRight = extDSlice.offset_right;
            this.plps = new ArrayList();

            for (int i = 0; i < extDSlice.PlpParUpdates.Count; i++)
            {
                TC2PlpParams item = new TC2PlpParams(0);
                item.FromXmlParams(extDSlice.PlpParUpdates[i]);
                this.plps.Add(item);
            }
        }

        /// <summary>
        /// Reads every field but enabled, which keeps its current value. The old pipe list is
        /// replaced by pipes in record order.
        /// </summary>
        public void FromXmlParams(ModulationParametersDvbC2DSlice extDSlice)
        {
            this.dsliceId = extDSlice.dslice_id;
            this.tunePosition = extDSlice.tune_pos;
            this.offsetLeft = extDSlice.offset_left;
            this.offsetRight = extDSlice.offset_right;
            this.tiDepth = extDSlice.ti_depth;
            this.type = extDSlice.type;
            this.fecHdrType = extDSlice.fec_header_type;
            this.constConf = extDSlice.const_conf;
            this.leftNotch = extDSlice.left_notch;

            this.plps = new ArrayList();

            for (int i = 0; i < extDSlice.Plp.Count; i++)
            {
                TC2PlpParams item = new TC2PlpParams(0);
                item.FromXmlParams(extDSlice.Plp[i]);
                this.plps.Add(item);
            }
        }

        /// <summary>
        /// Enabled is not written here; it travels only in the update form from ToXmlUpdateParams.
        /// </summary>
        public ModulationParametersDvbC2DSlice ToXmlParams()
        {
            ModulationParametersDvbC2DSlice _dslice = new ModulationParametersDvbC2DSlice ();

            _dslice.dslice_id = this.dsliceId;
            _dslice.tune_pos = this.tunePosition;
            _dslice.offset_left = this.offsetLeft;
            _dslice.offset_right = this.offsetRight;
            _dslice.ti_depth = this.tiDepth;
            _dslice.type = this.type;
            _dslice.fec_header_type = this.fecHdrType;
            _dslice.const_conf = this.constConf;
            _dslice.left_notch = this.leftNotch;

            for (int i = 0; i < this.plps.Count; i++)
            {
                TC2PlpParams item = (TC2PlpParams)plps[i];
                _dslice.Plp.Add(item.ToXmlParams());
            }

            return _dslice;
        }

        /// <summary>
        /// Counterpart of the update FromXmlParams: writes enable, both offsets and one update
        /// entry per pipe, in list order.
        /// </summary>
        public ModulationParametersDvbC2L1ParUpdatesDSliceParUpdates ToXmlUpdateParams()
        {
            ModulationParametersDvbC2L1ParUpdatesDSliceParUpdates _dslice = new ModulationParametersDvbC2L1ParUpdatesDSliceParUpdates ();

            _dslice.enable = enabled;
            _dslice.offset_left = offsetLeft;
            _dslice.offset_right = offsetRight;

            for (int i = 0; i < this.plps.Count; i++)
            {
                TC2PlpParams item = (TC2PlpParams)plps[i];
                _dslice.PlpParUpdates.Add(item.ToXmlUpdateParams());
            }
            return _dslice;
        }
    }
}
