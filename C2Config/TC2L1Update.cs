/*
 * Holds an NumFrames count, an Ews flag and an ordered list of TC2DSlice entries, and converts
 * them to and from the ModulationParametersDvbC2L1ParUpdates XML type. The XML conversions
 * delegate each slice to TC2DSlice's own methods. op_Assign makes a deep copy, and Equals compares
 * the fields and then each slice in order.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace C2Config
{
	public class TC2L1Update
	{
		
		private int fNumFrames;
		public int NumFrames 
		{
			get { return fNumFrames; }
			set { fNumFrames = value; }
		}

		private bool fEws;
		public bool Ews {
			get { return fEws; }
			set { fEws = value; }
		}

		private ArrayList fDSliceUpdates;
		public ArrayList DSliceUpdates 
		{
			get { return fDSliceUpdates; }
			set { fDSliceUpdates = value; }
		}

		/// <summary>
		/// Slices are compared pairwise by position, so the same slices in another order are
		/// unequal. config must be non-null, and both lists may hold only TC2DSlice items or the
		/// cast throws.
		/// </summary>
		public bool Equals(				
			TC2L1Update config)
		{
			if (NumFrames != config.fNumFrames)
				return false;

			if (Ews != config.fEws)
				return false;

			if (fDSliceUpdates.Count != config.fDSliceUpdates.Count)
				return false;

			for (int i = 0; i < fDSliceUpdates.Count; ++i)
			{
				TC2DSlice c1 = (TC2DSlice)fDSliceUpdates[i];
				TC2DSlice c2 = (TC2DSlice)config.fDSliceUpdates[i];

				if (!c1.Equals(c2))
					return false;
			}

			return true;
		}

		
		/// <summary>
		/// Stores the caller's ArrayList itself, not a copy.
		/// </summary>
		public TC2L1Update(ArrayList dsliceUpdates, int numFrames, bool ews)
		{
			this.NumFrames = numFrames;
			this.Ews = ews;
			this.DSliceUpdates = dsliceUpdates;		
		}
        							
		public TC2L1Update()
		{
			this.NumFrames = 0;
			this.Ews = false;
			this.DSliceUpdates = new ArrayList(0);
		}

		/// <summary>
		/// The early return matters: on self-assignment the new empty list would replace the source
		/// and the copy loop would run zero times. Otherwise every slice is cloned, so the two
		/// objects share no slice instances.
		/// </summary>
		public TC2L1Update op_Assign(TC2L1Update @params) 
		{
			if (this == @params) 
			{

			return this;
			}

			this.NumFrames = @params.NumFrames;
			this.Ews = @params.Ews;
		
			{
				this.DSliceUpdates = new ArrayList( @params.DSliceUpdates.Count);
				for (int i = 0; i < @params.DSliceUpdates.Count; ++i) 
				{
					TC2DSlice dsliceUpdate = new TC2DSlice(0);
					dsliceUpdate.op_Assign((TC2DSlice)@params.DSliceUpdates[i]);

					this.DSliceUpdates.Add(dsliceUpdate);
				}

			}

			return this;
		}

		public void FromXmlParams(ModulationParametersDvbC2L1ParUpdates extUpdates)
		{
			NumFrames = extUpdates.num_frames;
			// When the XML marks the flag unspecified, Ews keeps its current value.
			if(extUpdates.early_warning_systemSpecified)
				Ews = extUpdates.early_warning_system;
			
			// Slices are appended to what DSliceUpdates already holds; nothing is cleared first.
			for(int i=0; i < extUpdates.DSliceParUpdates.Count; ++i)
			{
				TC2DSlice dsliceUpdate = new TC2DSlice(0);
				dsliceUpdate.FromXmlParams(extUpdates.DSliceParUpdates[i]);
				DSliceUpdates.Add(dsliceUpdate);
			}

		}

		public ModulationParametersDvbC2L1ParUpdates ToXmlParams()
		{
			ModulationParametersDvbC2L1ParUpdates xmlUpdates = new ModulationParametersDvbC2L1ParUpdates();

			xmlUpdates.num_frames = NumFrames;
			xmlUpdates.early_warning_system = Ews;

			for(int i=0; i < DSliceUpdates.Count; ++i)
			{
				TC2DSlice dsliceUpdate = (TC2DSlice)DSliceUpdates[i];
				xmlUpdates.DSliceParUpdates.Add(dsliceUpdate.ToXmlUpdateParams());
			}

			return xmlUpdates;
		}
		

	}

}
