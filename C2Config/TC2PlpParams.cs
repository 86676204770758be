/*
 * Holds the settings of one data pipe, including its input source and ACM headers, and converts
 * them to and from the serializer's record types. A pipe is created with defaults from an id,
 * copied with op_Assign, or filled from a full or an update record. The ToXml methods produce the
 * same two forms. The input source is one of six source classes. When reading, the record's source
 * type selects the class; when writing, the exact runtime type selects the record. The update form
 * carries only the enable flag.
 */
using System;
using System.Collections.Generic;

using C2Serializer;

namespace C2Config
{
    /// <summary>
    /// Settings of one data pipe. Equality and copying are member by member.
    /// </summary>
    public class TC2PlpParams
    {
        /// <summary>
        /// These initializers are overwritten by Init, which the constructor always runs.
        /// </summary>
        bool enabled = false;
        bool hem = false;
        tIssy issy = 0;
        int issyBufs = 0;
        int issyOutputDelay = 0;
        bool npd = false;
        int plpId = 0;
        bool bundled = false;
        tPlpType type = 0;
        int groupId = 0;
        tFecType fecType = 0;
        tPlpModulation modulation = 0;
        tPlpCodeRate codeRate = 0;
        bool psiReproc = false;
        int hdrCntr = 0;
        int tsId = 0;
        int onwId = 0;
        bool ccm = false;
        /// <summary>
        /// Init sets a PRBS source. Equals, op_Assign and ToXmlParams dereference this field, so it
        /// must not be null.
        /// </summary>
        TPlpSource plpSource;
        /// <summary>
        /// Ordered list that Init creates empty.
        /// </summary>
        List<TAcmHeader> acmHeaders;


        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public bool Hem
        {
            get { return this.hem; }
            set { this.hem = value; }
        }

        public tIssy Issy
        {
            get { return this.issy; }
            set { this.issy = value; }
        }

        public int IssyBufs
        {
            get { return this.issyBufs; }
            set { this.issyBufs = value; }
        }

        public int IssyOutputDelay
        {
            get { return this.issyOutputDelay; }
            set { this.issyOutputDelay = value; }
        }

        public bool Npd
        {
            get { return this.npd; }
            set { this.npd = value; }
        }

        public int PlpId
        {
            get { return this.plpId; }
            set { this.plpId = value; }
        }

        public bool Bundled
        {
            get { return this.bundled; }
            set { this.bundled = value; }
        }

        public tPlpType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public int GroupId
        {
            get { return this.groupId; }
            set { this.groupId = value; }
        }

        public tFecType FecType
        {
            get { return this.fecType; }
            set { this.fecType = value; }
        }

        public tPlpModulation Modulation
        {
            get { return this.modulation; }
            set { this.modulation = value; }
        }
        
        public tPlpCodeRate CodeRate
        {
            get { return this.codeRate; }
            set { this.codeRate = value; }
        }

        public bool PsiReproc
        {
            get { return this.psiReproc; }
            set { this.psiReproc = value; }
        }

        public int HdrCntr
        {
            get { return this.hdrCntr; }
            set { this.hdrCntr = value; }
        }

        public int TsId
        {
            get { return this.tsId; }
            set { this.tsId = value; }
        }

        public int OnwId
        {
            get { return this.onwId; }
            set { this.onwId = value; }
        }

        public bool Ccm
        {
            get { return this.ccm; }
            set { this.ccm = value; }
        }

        public TPlpSource PlpSource
        {
            get { return this.plpSource; }
            set { this.plpSource = value; }
        }

        public List<TAcmHeader> AcmHeaders
        {
            get { return this.acmHeaders; }
            set { this.acmHeaders = value; }
        }

        /// <summary>
        /// Compares the plain fields, then hands the source to its own Equals, then compares the
        /// ACM headers pairwise by position. config, both sources and both header lists must be
        /// non-null.
        /// </summary>
        public bool Equals(TC2PlpParams config)
        {
            if (this.enabled != config.enabled)
                return false;

            if (this.hem != config.hem)
                return false;

            if (this.issy != config.issy)
                return false;

            if (this.issyBufs != config.issyBufs)
                return false;

            if (this.issyOutputDelay != config.issyOutputDelay)
                return false;

            if (this.npd != config.npd)
                return false;

            if (this.plpId != config.plpId)
                return false;

            if (this.bundled != config.bundled)
                return false;

            if (this.type != config.type)
                return false;

            if (this.groupId != config.groupId)
                return false;

            if (this.fecType != config.fecType)
                return false;

            if (this.modulation != config.modulation)
                return false;

            if (this.codeRate != config.codeRate)
                return false;

            if (this.psiReproc != config.psiReproc)
                return false;

            if (this.hdrCntr != config.hdrCntr)
                return false;

            if (this.tsId != config.tsId)
                return false;

            if (this.onwId != config.onwId)
                return false;

            if (this.ccm != config.ccm)
                return false;

            if (!this.plpSource.Equals(config.plpSource))
                return false;

            if (this.acmHeaders.Count != config.acmHeaders.Count)
                return false;

            for (int i = 0; i < config.acmHeaders.Count; i++)
            {
                if (!this.acmHeaders[i].Equals(config.acmHeaders[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Every instance starts from Init, and op_Assign relies on this for a non-null header
        /// list. TC2DSlice creates pipes with id 0 before copying or reading into them.
        /// </summary>
        public TC2PlpParams(int id)
        {
            Init(id);
        }

        /// <summary>
        /// Sets every field, so SetDefault also discards a previous state, including any ACM
        /// headers.
        /// </summary>
        void Init(int id)
        {
            this.enabled = true;
            this.hem = true;
            this.issy = tIssy.none;
            this.issyBufs = 0;
            this.issyOutputDelay = 0;
            this.npd = false;
            this.plpId = id;
            this.bundled = false;
            this.type = tPlpType.normal;
            this.groupId = 0;
            this.fecType = tFecType.ldpc_64k;
            this.modulation = tPlpModulation.qam256;
            this.codeRate = tPlpCodeRate.cr_3_4;
            this.hdrCntr = 0;
            this.psiReproc = true;
            this.tsId = 0;
            this.onwId = 0;
            this.ccm = true;
            // The first argument, 4096 + id, is what ToXmlParams writes as pid. For id 5 it is
            // 4101, and the other three values are zero.
            this.plpSource = new TPlpInPrbs((4096 + id), 0, 0, 0);
            this.acmHeaders = new List<TAcmHeader>();
        }

        /// <summary>
        /// Same result as construction: every field returns to the defaults for id.
        /// </summary>
        public void SetDefault(int id)
        {
            Init(id);
        }

        /// <summary>
        /// Copies each plain field and takes the source through MyClone. It rebuilds the header
        /// list with a new TAcmHeader per entry, filled by that header's op_Assign, so the two
        /// pipes share no header objects. Returns this.
        /// </summary>
        public TC2PlpParams op_Assign(TC2PlpParams
          @params)
        {
            // Needed because acmHeaders.Clear() below would otherwise empty the very list being
            // copied from, leaving no headers.
            if (this == @params)
                return this;

            this.enabled = @params.enabled;
            this.hem = @params.hem;
            this.issy = @params.issy;
            this.issyBufs = @params.issyBufs;
            this.issyOutputDelay = @params.issyOutputDelay;
            this.npd = @params.npd;
            this.plpId = @params.plpId;
            this.bundled = @params.bundled;
            this.type = @params.type;
            this.groupId = @params.groupId;
            this.fecType = @params.fecType;
            this.modulation = @params.modulation;
            this.codeRate = @params.codeRate;
            this.psiReproc = @params.psiReproc;
            this.hdrCntr = @params.hdrCntr;
            this.tsId = @params.tsId;
            this.onwId = @params.onwId;
            this.ccm = @params.ccm;
            this.plpSource = @params.plpSource.MyClone();

            // Cleared in place rather than replaced, so the target must already hold a list, as
            // every constructed instance does through Init.
            this.acmHeaders.Clear();

            for (int i = 0; i < @params.acmHeaders.Count; i++)
            {
                TAcmHeader item = @params.acmHeaders[i];
                TAcmHeader hdr = new TAcmHeader();
                hdr.op_Assign(item);
                this.acmHeaders.Add(hdr);
            }

            return this;
        }

        /// <summary>
        /// Reads a full pipe: every field, the source of the kind the record holds, and the ACM
        /// headers in order. A record with no source keeps the current one.
        /// </summary>
        public void FromXmlParams(ModulationParametersDvbC2DSlicePlp extPlp)
        {
            this.enabled = extPlp.enabled;
            this.hem = extPlp.hem;
            this.issy = extPlp.issy;
            this.issyBufs = extPlp.issy_bufs;
            this.issyOutputDelay = extPlp.issy_output_delay;
            this.npd = extPlp.npd;
            this.plpId = extPlp.plp_id;
            this.bundled = extPlp.bundled;
            this.type = extPlp.type;
            this.groupId = extPlp.group_id;
            this.fecType = extPlp.fec_type;
            this.modulation = extPlp.modulation;
            this.codeRate = extPlp.code_rate;
            this.psiReproc = extPlp.psi_reproc;
            this.hdrCntr = extPlp.hdr_cntr;
            this.tsId = extPlp.ts_id;
            this.onwId = extPlp.onw_id;
            this.ccm = extPlp.ccm;

            // Pattern tests pick the source class from the record's source type. The partial-TS
            // record becomes a TPlpPsInFile with its service id and new TS id. A source record of
            // a type not listed here also leaves the current source unchanged.
            if (extPlp.Source is ModulationParametersDvbC2DSlicePlpPrbs prbs)
                this.plpSource = new TPlpInPrbs(prbs.pid, prbs.p, prbs.q, prbs.rate);
            else if (extPlp.Source is ModulationParametersDvbC2DSlicePlpTsFile tsFile)
                this.plpSource = new TPlpInFile(tsFile.file, tsFile.file_rate, tsFile.rate);
            else if (extPlp.Source is ModulationParametersDvbC2DSlicePlpPartialTs ps)
                this.plpSource = new TPlpPsInFile(ps.file, ps.file_rate, ps.rate, ps.svc_id, ps.new_ts_id);
            else if (extPlp.Source is ModulationParametersDvbC2DSlicePlpGseRamp gseRamp)
                this.plpSource = new TPlpInGseRamp(gseRamp.pdu_size, gseRamp.rate);
            else if (extPlp.Source is ModulationParametersDvbC2DSlicePlpGseFile gseFile)
                this.plpSource = new TPlpInGseFile(gseFile.file, gseFile.rate);
            else if (extPlp.Source is ModulationParametersDvbC2DSlicePlpNoData noData)
                this.plpSource = new TPlpNoData(noData.rate);

            // Replaced by a new list here, unlike op_Assign, which clears in place. Headers keep
            // record order.
            this.acmHeaders = new List<TAcmHeader>();

            for (int i = 0; i < extPlp.AcmHeader.Count; i++)
            {
                TAcmHeader hdr = new TAcmHeader();
                hdr.FromXmlParams(extPlp.AcmHeader[i]);
                this.acmHeaders.Add(hdr);
            }
        }

        /// <summary>
        /// Mirror of the full FromXmlParams above.
        /// </summary>
        public ModulationParametersDvbC2DSlicePlp ToXmlParams()
        {
            ModulationParametersDvbC2DSlicePlp _plp = new ModulationParametersDvbC2DSlicePlp();

            _plp.enabled = this.enabled;
            _plp.hem = this.hem;
            _plp.issy = this.issy;
            _plp.issy_bufs = this.issyBufs;
            _plp.issy_output_delay = this.issyOutputDelay;
            _plp.npd = this.npd;
            _plp.plp_id = this.plpId;
            _plp.bundled = this.bundled;
            _plp.type = this.type;
            _plp.group_id = this.groupId;
            _plp.fec_type = this.fecType;
            _plp.modulation = this.modulation;
            _plp.code_rate = this.codeRate;
            _plp.psi_reproc = this.psiReproc;
            _plp.hdr_cntr = this.hdrCntr;
            _plp.ts_id = this.tsId;
            _plp.onw_id = this.onwId;
            _plp.ccm = this.ccm;

            // Exact types, because TPlpPsInFile derives from TPlpInFile.
            if (this.plpSource.GetType() == typeof(TPlpInPrbs))
            {
                // Each branch writes the rate from PlpTsRate, and the other values are copied as
                // they stand.
                TPlpInPrbs src = (TPlpInPrbs)this.plpSource;
                _plp.Source = new ModulationParametersDvbC2DSlicePlpPrbs { pid = src.Pid, p = src.P, q = src.Q, rate = src.PlpTsRate };
            }
            else if (this.plpSource.GetType() == typeof(TPlpInFile))
            {
                TPlpInFile src = (TPlpInFile)this.plpSource;
                _plp.Source = new ModulationParametersDvbC2DSlicePlpTsFile { file = src.TsFile, file_rate = src.TsFileRate, rate = src.PlpTsRate };
            }
            else if (this.plpSource.GetType() == typeof(TPlpPsInFile))
            {
                TPlpPsInFile src = (TPlpPsInFile)this.plpSource;
                // Writes the file fields TPlpPsInFile shares with TPlpInFile, plus the service id
                // and new TS id.
                _plp.Source = new ModulationParametersDvbC2DSlicePlpPartialTs { file = src.TsFile, file_rate = src.TsFileRate, rate = src.PlpTsRate, svc_id = src.SvcId, new_ts_id = src.NewTsId };
            }
            else if (this.plpSource.GetType() == typeof(TPlpInGseRamp))
            {
                TPlpInGseRamp src = (TPlpInGseRamp)this.plpSource;
                _plp.Source = new ModulationParametersDvbC2DSlicePlpGseRamp { pdu_size = src.PduSize, rate = src.PlpTsRate };
            }
            else if (this.plpSource.GetType() == typeof(TPlpInGseFile))
            {
                TPlpInGseFile src = (TPlpInGseFile)this.plpSource;
                _plp.Source = new ModulationParametersDvbC2DSlicePlpGseFile { file = src.GseFile, rate = src.PlpTsRate };
            }
            else if (this.plpSource.GetType() == typeof(TPlpNoData))
            {
                // No cast is needed, because only the rate is written and it is read through the
                // base type.
                _plp.Source = new ModulationParametersDvbC2DSlicePlpNoData { rate = this.plpSource.PlpTsRate };
            }

            // A source whose type matches none of the branches above leaves Source unassigned
            // here. Headers go out in list order, the order FromXmlParams reads them back in.
            for (int i = 0; i < this.acmHeaders.Count; i++)
                _plp.AcmHeader.Add(this.acmHeaders[i].ToXmlParams());

            return _plp;
        }

        /// <summary>
        /// Only the enable flag changes; all other settings, the source and the headers keep their
        /// current values.
        /// </summary>
        public void FromXmlParams(ModulationParametersDvbC2L1ParUpdatesDSliceParUpdatesPlpParUpdates extPlp)
        {
            this.enabled = extPlp.enable;
        }

        /// <summary>
        /// Counterpart of the update FromXmlParams: the record holds only enable.
        /// </summary>
        public ModulationParametersDvbC2L1ParUpdatesDSliceParUpdatesPlpParUpdates ToXmlUpdateParams()
        {
            ModulationParametersDvbC2L1ParUpdatesDSliceParUpdatesPlpParUpdates _plp = new ModulationParametersDvbC2L1ParUpdatesDSliceParUpdatesPlpParUpdates ();

            _plp.enable = this.enabled;

            return _plp;
        }
    }
}
