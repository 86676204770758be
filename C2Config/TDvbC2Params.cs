/*
 * Holds one set of DVB-C2 modulation settings: scalar values, ordered lists of notches, data
 * slices and L1 parameter updates, and a PAPR settings object. Init sets the defaults with empty
 * lists, op_Assign deep-copies another set, Equals compares two sets field by field, and
 * FromXmlParams and ToXmlParams map to and from ModulationParametersDvbC2. The PLP helpers treat
 * the PLPs held inside the data slices as one virtual list, indexed across the slices in list
 * order, and can skip slices whose left and right offsets are equal. The lists are untyped
 * ArrayLists that the methods cast to TC2Notch, TC2DSlice and TC2L1Update, so only those types may
 * be stored in them.
 */
namespace C2Config {
    using System;
    using System.Collections;

    /// <summary>
    /// DVB-C2 modulation parameters.
    /// </summary>
    public class TDvbC2Params {
        public tBandwidth Bandwidth {
            get { return bandwidth; }
            set { bandwidth = value; }
        }

        public int NwId {
            get { return nwId; }
            set { nwId = value; }
        }

        public int C2SystemId {
            get { return c2SystemId; }
            set { c2SystemId = value; }
        }

        public int StartFreq {
            get { return startFreq; }
            set { startFreq = value; }
        }

        public int L1P2ChangeCtr {
            get { return l1P2ChangeCtr; }
            set { l1P2ChangeCtr = value; }
        }

        public int C2Bandwidth {
            get { return c2Bandwidth; }
            set { c2Bandwidth = value; }
        }

        public tGuardItv GuardItv {
            get { return guardItv; }
            set { guardItv = value; }
        }

        /// <summary>
        /// Init, op_Assign, Equals and both XML methods leave numBundledCh out, so this value is
        /// only ever set and read through this property.
        /// </summary>
        public int NumBundledCh {
            get { return numBundledCh; }
            set { numBundledCh = value; }
        }

        public bool ResvdTone {
            get { return resvdTone; }
            set { resvdTone = value; }
        }

        public bool NotchTestEnable {
            get { return notchTestEnable; }
            set { notchTestEnable = value; }
        }

        public int TimeWindowLength {
            get { return timeWindowLength; }
            set { timeWindowLength = value; }
        }

        public tL1TiMode L1TiMode {
            get { return l1TiMode; }
            set { l1TiMode = value; }
        }

        public int OutpFreqOffset {
            get { return outpFreqOffset; }
            set { outpFreqOffset = value; }
        }

        public int OutpBandwidth {
            get { return outpBandwidth; }
            set { outpBandwidth = value; }
        }

        public tC2Version C2Version {
            get { return c2Version; }
            set { c2Version = value; }
        }

        public bool Ews {
            get { return ews; }
            set { ews = value; }
        }

        /// <summary>
        /// The setter stores the list it is given, not a copy, so later changes to that list show
        /// up here; every element must be a TC2Notch, because Equals, op_Assign and ToXmlParams
        /// cast each one.
        /// </summary>
        public ArrayList Notches {
            get { return notches; }
            set { notches = value; }
        }

        /// <summary>
        /// As with Notches, the list is stored as given, and every element must be a TC2DSlice,
        /// because the PLP helpers, Equals, op_Assign and ToXmlParams cast each one.
        /// </summary>
        public ArrayList DSlices {
            get { return dSlices; }
            set { dSlices = value; }
        }

        public ArrayList L1ParUpdates {
            get { return l1ParUpdates; }
            set { l1ParUpdates = value; }
        }

        /// <summary>
        /// op_Assign, Equals and ToXmlParams call into paprConfig without a null check, so the
        /// value set here must not be null.
        /// </summary>
        public TPaprParams PaprConfig {
            get { return paprConfig; }
            set { paprConfig = value; }
        }

        /// <summary>
        /// Makes this object a deep copy of the given set and returns this so calls can be chained;
        /// the list elements and the PAPR object are built anew, so editing the copy later leaves
        /// the source unchanged.
        /// </summary>
        public TDvbC2Params op_Assign(TDvbC2Params @params) {
            // Returning early on self-assignment is needed because the lists below are replaced
            // before the source lists are read; with this == params the loops would read the
            // freshly emptied lists and wipe all notches, slices and updates.
            if (this == @params) {
                return this;
            }
            bandwidth = @params.bandwidth;
            nwId = @params.nwId;
            c2SystemId = @params.c2SystemId;
            startFreq = @params.startFreq;
            l1P2ChangeCtr = @params.l1P2ChangeCtr;
            c2Bandwidth = @params.c2Bandwidth;
            guardItv = @params.guardItv;
            resvdTone = @params.resvdTone;
            notchTestEnable = @params.notchTestEnable;
            timeWindowLength = @params.timeWindowLength;
            l1TiMode = @params.l1TiMode;
            outpFreqOffset = @params.outpFreqOffset;
            outpBandwidth = @params.outpBandwidth;
            c2Version = @params.c2Version;
            ews = @params.ews;
            // A new list of new notch objects is built instead of sharing the source list, so the
            // two sets never share notches.
            notches = new ArrayList();
            for (int notchIndex = 0; notchIndex < @params.notches.Count; notchIndex++) {
                TC2Notch item = new TC2Notch();
                var notch = (TC2Notch) @params.notches[notchIndex];
                if (item != notch) {
                    item.Start = notch.Start;
                    item.Width = notch.Width;
                }
                notches.Add(item);
            }
            dSlices = new ArrayList();
            for (int sliceIndex = 0; sliceIndex < @params.dSlices.Count; sliceIndex++) {
                // The slice is created with 0 only to have an object to fill; op_Assign then
                // overwrites it with the source slice's values.
                TC2DSlice dslice = new TC2DSlice(0);
                dslice.op_Assign((TC2DSlice) @params.dSlices[sliceIndex]);
                dSlices.Add(dslice);
            }
            l1ParUpdates = new ArrayList();
            for (int updateIndex = 0; updateIndex < @params.l1ParUpdates.Count; updateIndex++) {
                TC2L1Update update = new TC2L1Update();
                update.op_Assign((TC2L1Update) @params.l1ParUpdates[updateIndex]);
                l1ParUpdates.Add(update);
            }
            // The PAPR settings are copied into a new object too, so the two sets never share them.
            paprConfig = new TPaprParams();
            paprConfig.op_Assign(@params.paprConfig);
            return this;
        }

        /// <summary>
        /// Equality check for TDvbC2Params parameters
        /// </summary>
        /// <param name="config">TDvbC2Params parameters to compare against.</param>
        /// <returns>Flag indicating that the global modulation params are equal.</returns>
        public bool Equals(TDvbC2Params config) {
            // Compares the scalars first and stops at the first difference, then the lists element
            // by element in order, and the PAPR settings last. Lists holding the same items in a
            // different order count as unequal. config must not be null, since its fields are read
            // without a check.
            bool result;
            if (bandwidth != config.bandwidth) {
                result = false;
            } else if (nwId != config.nwId) {
                result = false;
            } else if (c2SystemId != config.c2SystemId) {
                result = false;
            } else if (startFreq != config.startFreq) {
                result = false;
            } else if (l1P2ChangeCtr != config.l1P2ChangeCtr) {
                result = false;
            } else if (c2Bandwidth != config.c2Bandwidth) {
                result = false;
            } else if (guardItv != config.guardItv) {
                result = false;
            } else if (resvdTone != config.resvdTone) {
                result = false;
            } else if (notchTestEnable != config.notchTestEnable) {
                result = false;
            } else if (timeWindowLength != config.timeWindowLength) {
                result = false;
            } else if (l1TiMode != config.l1TiMode) {
                result = false;
            } else if (outpFreqOffset != config.outpFreqOffset) {
                result = false;
            } else if (outpBandwidth != config.outpBandwidth) {
                result = false;
            } else if (c2Version != config.c2Version) {
                result = false;
            } else if (ews != config.ews) {
                result = false;
            } else if (notches.Count != config.notches.Count) {
                result = false;
            } else {
                for (int i = 0; i < config.notches.Count; i++) {
                    var notch = (TC2Notch) notches[i];
                    var otherNotch = (TC2Notch) config.notches[i];
                    // Notches are compared here by Start and Width directly, not through a method
                    // of TC2Notch.
                    if (notch.Start != otherNotch.Start || notch.Width != otherNotch.Width) {
                        result = false;
                        return result;
                    }
                }
                if (dSlices.Count != config.dSlices.Count) {
                    result = false;
                } else {
                    for (int i = 0; i < config.dSlices.Count; i++) {
                        // Slices are compared with TC2DSlice.Equals, position by position, so the
                        // slice order is part of equality.
                        if (!((TC2DSlice) dSlices[i]).Equals((TC2DSlice) config.dSlices[i])) {
                            result = false;
                            return result;
                        }
                    }
                    if (l1ParUpdates.Count != config.l1ParUpdates.Count) {
                        result = false;
                    } else {
                        for (int j = 0; j < config.l1ParUpdates.Count; j++) {
                            if (!((TC2L1Update) l1ParUpdates[j]).Equals((TC2L1Update) config.l1ParUpdates[j])) {
                                result = false;
                                return result;
                            }
                        }
                        // The PAPR settings decide the result only when every other field and list
                        // has matched.
                        result = paprConfig.Equals(config.paprConfig);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Calling Init here means the lists and paprConfig are never null right after
        /// construction.
        /// </summary>
        public TDvbC2Params() {
            Init();
        }

        /// <summary>
        /// Sets every field except numBundledCh to its starting value and replaces the lists with
        /// new empty ones, so a list reference obtained before the call keeps its old contents. No
        /// data slice is created here; SetDefault adds one.
        /// </summary>
        public void Init() {
            bandwidth = tBandwidth.bw_8;
            nwId = 0;
            c2SystemId = 0;
            startFreq = 217824;
            l1P2ChangeCtr = 0;
            c2Bandwidth = 284;
            guardItv = tGuardItv.gi_1_64;
            resvdTone = false;
            notchTestEnable = false;
            timeWindowLength = 0;
            l1TiMode = tL1TiMode.none;
            outpFreqOffset = 0;
            outpBandwidth = 0;
            c2Version = tC2Version.v1_3_1;
            ews = false;
            notches = new ArrayList();
            dSlices = new ArrayList();
            l1ParUpdates = new ArrayList(0);
            paprConfig = new TPaprParams();
        }

        /// <summary>
        /// Gives a usable starting configuration: the Init values plus exactly one default data
        /// slice, where Init alone leaves the slice list empty.
        /// </summary>
        public void SetDefault() {
            Init();
            TC2DSlice aC2DSlice = new TC2DSlice(0);
            aC2DSlice.SetDefault(0, 0);
            dSlices.Add(aC2DSlice);
        }

        /// <summary>
        /// Adds up the PLP counts of all data slices in list order. With skipEmptyDSlices set, a
        /// slice whose OffsetLeft equals OffsetRight adds nothing, whatever PLPs it holds. Example:
        /// slices with 2 and 3 PLPs where the second has equal offsets give 2 when skipping and 5
        /// otherwise.
        /// </summary>
        public int GetNumPlps(bool skipEmptyDSlices) {
            int numPlps = 0;
            int i = 0;
            while (i < dSlices.Count) {
                var aC2DSlice = (TC2DSlice) dSlices[i];
                // This is the same slice filter GetPlp uses, which keeps the count and the valid
                // index range of the virtual list in step.
                if (!skipEmptyDSlices || aC2DSlice.OffsetLeft != aC2DSlice.OffsetRight) {
                    numPlps = aC2DSlice.Plps.Count + numPlps;
                }
                i++;
            }
            return numPlps;
        }

        public int GetNumPlps() {
            return GetNumPlps(false);
        }

        /// <summary>
        /// Returns the TC2PlpParams at the specified index.
        /// This is a convenience function to help cope with the new structure and hide some of
        /// the complexity. Specifically, the PLP info is now located in the TC2DSlice and
        /// you can have multiple TC2DSlices. This function helps by providing a single list
        /// of TC2PlpParams.
        /// </summary>
        /// <param name="i">Index to TC2PlpParams on single (virtual list)</param>
        /// <returns>A reference to the PLP params. Null if there is no such index in the list</returns>
        public TC2PlpParams GetPlp(int i, bool skipEmptyDSlices) {
            TC2PlpParams result = null;
            var sliceIndex = 0;
            // Walks the slices in order and subtracts each slice's PLP count from i until i falls
            // inside one slice. Example: with slices of 2 and 3 PLPs, i = 3 is not below 2, so i
            // becomes 1 and the result is Plps[1] of the second slice.
            while (sliceIndex < dSlices.Count) {
                var aC2DSlice = (TC2DSlice) dSlices[sliceIndex];
                // Skipped slices neither hold the index nor reduce it, so the indices match what
                // GetNumPlps counts with the same flag.
                if (!skipEmptyDSlices || aC2DSlice.OffsetLeft != aC2DSlice.OffsetRight) {
                    if (i < aC2DSlice.Plps.Count) {
                        result = (TC2PlpParams) aC2DSlice.Plps[i];
                        break;
                    }
                    i -= aC2DSlice.Plps.Count;
                }
                sliceIndex++;
            }
            // An index at or past the total PLP count runs off the last slice and leaves result
            // null.
            return result;
        }

        public TC2PlpParams GetPlp(int i) {
            return GetPlp(i, false);
        }

        /// <summary>
        /// Get all PLP params as an array.
        /// This is a convenience function to help cope with the new structure and hide some of
        /// the complexity. Specifically, the PLP info is now located in the TC2DSlice and
        /// you can have multiple TC2DSlices. This function helps by providing a single list
        /// of TC2PlpParams.
        /// </summary>
        /// <returns>An array of TC2PlpParams. Empty if there are no TC2PlpParams objects</returns>
        public TC2PlpParams[] GetPlps() {
            // This always includes slices with equal offsets. Each GetPlp call walks the slices
            // from the first one, so the array comes out in slice order, then in PLP order within
            // each slice.
            var numPlps = GetNumPlps(false);
            var plps = new TC2PlpParams[numPlps];
            var i = 0;
            while (i < numPlps) {
                plps[i] = GetPlp(i, false);
                i++;
            }
            return plps;
        }

        /// <summary>
        /// Returns a list of all unique PLPs
        /// This is a convenience function to help cope with the new structure and hide more
        /// the complexity. Specifically, the PLP info is now located in the TC2DSlice and
        /// you can have multiple TC2DSlices. This function helps by providing a single list
        /// of TC2PlpParams. However, it give you a list of unique TC2PlpParams only.
        /// </summary>
        /// <returns>A list of TC2PlpParams all of which have unique PlpID elements</returns>
        public TC2PlpParams[] GetUniquePlps(bool skipEmptyDSlices) {
            // The array is first sized for every PLP and trimmed at the end to the number actually
            // kept.
            var numPlps = GetNumPlps(skipEmptyDSlices);
            var uniquePlps = new TC2PlpParams[numPlps];
            var numUnique = 0;
            var i = 0;
            while (i < numPlps) {
                var plp = GetPlp(i, skipEmptyDSlices);
                // The exact runtime type is compared, so only a source of type TPlpNoData itself
                // is left out; a subclass of it would still be kept.
                if (plp.PlpSource.GetType() != typeof(TPlpNoData)) {
                    var duplicate = false;
                    var j = 0;
                    while (j < numUnique) {
                        // A PLP whose PlpId is already in the result is dropped, so the first PLP
                        // in slice order wins for each ID. Example: IDs 1, 2, 1 give two entries,
                        // the first PLP with ID 1 and the PLP with ID 2.
                        if (plp.PlpId == uniquePlps[j].PlpId) {
                            duplicate = true;
                            break;
                        }
                        j++;
                    }
                    if (!duplicate) {
                        uniquePlps[numUnique] = plp;
                        numUnique++;
                    }
                }
                i++;
            }
            // Array.Resize shrinks the array to numUnique, so no trailing null entries are
            // returned.
            Array.Resize(ref uniquePlps, numUnique);
            return uniquePlps;
        }

        public TC2PlpParams[] GetUniquePlps() {
            return GetUniquePlps(false);
        }

        /// <summary>
        /// Returns a count of all unique PLPs
        /// </summary>
        /// <param name="skipEmptyDSlices">Whether data slices with equal left and right offsets are ignored</param>
        /// <returns>A count of the number of PLPs</returns>
        public int GetNumUniquePlps(bool skipEmptyDSlices) {
            // Uses the same filtering and de-duplication as GetUniquePlps, so the count equals the
            // length of the array that method returns; any change to one must be made to the
            // other.
            var numPlps = GetNumPlps(skipEmptyDSlices);
            var uniquePlps = new TC2PlpParams[numPlps];
            var numUnique = 0;
            var i = 0;
            while (i < numPlps) {
                var plp = GetPlp(i, skipEmptyDSlices);
                if (plp.PlpSource.GetType() != typeof(TPlpNoData)) {
                    var duplicate = false;
                    var j = 0;
                    while (j < numUnique) {
                        if (plp.PlpId == uniquePlps[j].PlpId) {
                            duplicate = true;
                            break;
                        }
                        j++;
                    }
                    if (!duplicate) {
                        uniquePlps[numUnique] = plp;
                        numUnique++;
                    }
                }
                i++;
            }
            return numUnique;
        }

        public int GetNumUniquePlps() {
            return GetNumUniquePlps(false);
        }

        /// <summary>
        /// Copies the values in extParams over this object. The required General values are always
        /// written, while an optional one is taken only when its Specified flag is set; otherwise
        /// the current value is kept, so call Init first for defaults in place of left-over values.
        /// </summary>
        public void FromXmlParams(ModulationParametersDvbC2 extParams) {
            bandwidth = extParams.General.bandwidth;
            nwId = extParams.General.nw_id;
            c2SystemId = extParams.General.c2_system_id;
            startFreq = extParams.General.start_frequency;
            if (extParams.General.l1_part2_change_counterSpecified) {
                l1P2ChangeCtr = extParams.General.l1_part2_change_counter;
            }
            c2Bandwidth = extParams.General.c2_bandwidth;
            guardItv = extParams.General.guard_interval;
            resvdTone = extParams.General.reserved_tone;
            if (extParams.General.notch_test_enableSpecified) {
                notchTestEnable = extParams.General.notch_test_enable;
            }
            if (extParams.General.time_window_lengthSpecified) {
                timeWindowLength = extParams.General.time_window_length;
            }
            l1TiMode = extParams.General.l1_ti_mode;
            if (extParams.General.outp_freq_offsetSpecified) {
                outpFreqOffset = extParams.General.outp_freq_offset;
            }
            if (extParams.General.outp_bandwidthSpecified) {
                outpBandwidth = extParams.General.outp_bandwidth;
            }
            if (extParams.General.c2_versionSpecified) {
                c2Version = extParams.General.c2_version;
            }
            if (extParams.General.early_warning_systemSpecified) {
                ews = extParams.General.early_warning_system;
            }
            // Unlike the optional values, the lists are always replaced wholesale with new
            // elements built from the XML items, in the order the XML gives them.
            notches = new ArrayList();
            var notchIndex = 0;
            while (notchIndex < extParams.Notch.Count) {
                TC2Notch notch = new TC2Notch();
                notch.FromXmlParams(extParams.Notch[notchIndex]);
                notches.Add(notch);
                notchIndex++;
            }
            dSlices = new ArrayList();
            var sliceIndex = 0;
            while (sliceIndex < extParams.DSlice.Count) {
                TC2DSlice dslice = new TC2DSlice(0);
                dslice.FromXmlParams(extParams.DSlice[sliceIndex]);
                dSlices.Add(dslice);
                ++sliceIndex;
            }
            l1ParUpdates = new ArrayList();
            var updateIndex = 0;
            while (updateIndex < extParams.L1ParUpdates.Count) {
                TC2L1Update update = new TC2L1Update();
                update.FromXmlParams(extParams.L1ParUpdates[updateIndex]);
                l1ParUpdates.Add(update);
                ++updateIndex;
            }
            // The new PAPR object is installed before it is filled, so if its FromXmlParams
            // throws, paprConfig holds a fresh default object, not the previous one.
            var papr = new TPaprParams();
            paprConfig = papr;
            papr.FromXmlParams(extParams._Papr);
        }

        /// <summary>
        /// Mirror of FromXmlParams. The optional General values are all written, so they read
        /// back as given.
        /// </summary>
        public ModulationParametersDvbC2 ToXmlParams() {
            // The notches, slices and updates are converted one by one with each element's own
            // ToXmlParams and added in list order, so the order survives a trip through the XML
            // form.
            var extParams = new ModulationParametersDvbC2();
            extParams.General.bandwidth = bandwidth;
            extParams.General.nw_id = nwId;
            extParams.General.c2_system_id = c2SystemId;
            extParams.General.start_frequency = startFreq;
            extParams.General.l1_part2_change_counter = l1P2ChangeCtr;
            extParams.General.c2_bandwidth = c2Bandwidth;
            extParams.General.guard_interval = guardItv;
            extParams.General.reserved_tone = resvdTone;
            extParams.General.notch_test_enable = notchTestEnable;
            extParams.General.time_window_length = timeWindowLength;
            extParams.General.l1_ti_mode = l1TiMode;
            extParams.General.outp_freq_offset = outpFreqOffset;
            extParams.General.outp_bandwidth = outpBandwidth;
            extParams.General.c2_version = c2Version;
            extParams.General.early_warning_system = ews;
            for (var i = 0; i < notches.Count; i++) {
                extParams.Notch.Add(((TC2Notch) notches[i]).ToXmlParams());
            }
            for (var i = 0; i < dSlices.Count; i++) {
                extParams.DSlice.Add(((TC2DSlice) dSlices[i]).ToXmlParams());
            }
            for (var i = 0; i < l1ParUpdates.Count; i++) {
                extParams.L1ParUpdates.Add(((TC2L1Update) l1ParUpdates[i]).ToXmlParams());
            }
            extParams.Papr = paprConfig.ToXmlParams();
            return extParams;
        }

        // Fields
        private tBandwidth bandwidth;
        private int nwId;
        private int c2SystemId;
        private int startFreq;
        private int l1P2ChangeCtr;
        private int c2Bandwidth;
        private tGuardItv guardItv;
        private int numBundledCh;
        private bool resvdTone;
        private bool notchTestEnable;
        private int timeWindowLength;
        private tL1TiMode l1TiMode;
        private int outpFreqOffset;
        private int outpBandwidth;
        private tC2Version c2Version;
        private bool ews;
        /// <summary>
        /// TC2Notch items, compared and copied position by position.
        /// </summary>
        private ArrayList notches;
        /// <summary>
        /// TC2DSlice items; each slice holds its own list of PLPs, which the PLP helpers join into
        /// one virtual list.
        /// </summary>
        private ArrayList dSlices;
        /// <summary>
        /// TC2L1Update items, copied with op_Assign and compared with their own Equals.
        /// </summary>
        private ArrayList l1ParUpdates;
        /// <summary>
        /// Created in Init and replaced in op_Assign and FromXmlParams, so it is not shared with
        /// another settings set unless assigned through PaprConfig.
        /// </summary>
        private TPaprParams paprConfig;
    }
} // end of root namespace
