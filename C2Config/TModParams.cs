/*
 * Groups three parts of a modulation setup, a TDvbC2Params, one TChanModParams and a TIqOutput,
 * and converts them to and from the ModulationParameters XML type. The first two are optional and
 * held as null when absent. Every constructor and loader path here creates IqOutput, so the other
 * methods use it without a null check. op_Assign and Equals follow the same null convention: a
 * copy stays null where the source is null, and two nulls compare equal.
 */
using System;
using System.Xml.Serialization;

namespace C2Config
{
	public class TModParams
	{
		private TDvbC2Params fDvbC2Params;
		public TDvbC2Params DvbC2Params 
		{
			get { return fDvbC2Params;}
			set { fDvbC2Params = value ; }
		}
		private TChanModParams fChanModParams0 ;
		public TChanModParams ChanModParams0 
		{
			get { return fChanModParams0;}
			set { fChanModParams0 = value ; }
		}
		private TIqOutput fIqOutput ; 
		public TIqOutput IqOutput 
		{
			get { return fIqOutput;}
			set { fIqOutput = value ; }
		}
		public TModParams op_Assign( TModParams @params)
		{
			if (this == @params) 
			{

			return this;
			}
			// Each optional part is reset to null and rebuilt only if the source has one, so no
			// earlier value survives the copy.
			this.fDvbC2Params = null;
			if ( @params.fDvbC2Params != null) 
			{
				this.fDvbC2Params = new TDvbC2Params();
				this.DvbC2Params.op_Assign( @params.fDvbC2Params);
			}
			this.fChanModParams0 = null;
			if ( @params.fChanModParams0 != null) 
			{
				this.fChanModParams0 = new TChanModParams();
				this.ChanModParams0.op_Assign( @params.fChanModParams0);
			}
			// Unlike the optional parts, IqOutput is copied unconditionally.
			this.fIqOutput = new TIqOutput();
			this.IqOutput.op_Assign( @params.fIqOutput);
			return this;

		}


		public bool Equals( TModParams config)
		{
			// The reference test lets two nulls or the same instance pass; when exactly one side
			// is null the objects are unequal.
			if ( this.DvbC2Params != config.fDvbC2Params) 
			{
				if ( this.DvbC2Params == null)
				return false;
				if ( config.fDvbC2Params == null)
				return false;

				if ( !this.DvbC2Params.Equals(config.fDvbC2Params))
				return false;
			}
			if ( this.fChanModParams0 != config.fChanModParams0) 
			{
				if ( this.fChanModParams0 == null)
				return false;
				if ( config.fChanModParams0 == null)
				return false;

				if ( !this.fChanModParams0.Equals(config.fChanModParams0))
				return false;
			}
			return this.fIqOutput.Equals(config.fIqOutput);

		}

		public TModParams()
		 {
			this.fDvbC2Params = null;
			this.fChanModParams0 = null;
			this.fIqOutput = new TIqOutput();

		}


		public void FromXmlParams(ModulationParameters extParams)
		{
			// Clearing first means an XML object without these parts leaves them null instead of
			// keeping earlier values.
			this.fDvbC2Params = null;
			if(extParams._DvbC2 != null)
			{
				fDvbC2Params = new TDvbC2Params();
				fDvbC2Params.FromXmlParams(extParams.DvbC2);
			}

			this.fChanModParams0 = null;
			// Only the first ChannelModelling entry is read. Any further entries are ignored, so
			// ToXmlParams writes back at most one.
			if(extParams.ChannelModelling.Count>=1)
			{
				fChanModParams0 = new TChanModParams();
				fChanModParams0.FromXmlParams(extParams.ChannelModelling[0]);
			}

			fIqOutput = new TIqOutput();
			fIqOutput.FromXmlParams(extParams.IqOutput);
			
		
		}

		public ModulationParameters ToXmlParams()
		{
			ModulationParameters xmlParams = new ModulationParameters();

			if( fDvbC2Params != null ) 
			{
				xmlParams.DvbC2 = fDvbC2Params.ToXmlParams();
			}

			if( fChanModParams0 != null)
			{
				xmlParams.ChannelModelling.Add(fChanModParams0.ToXmlParams());
			}

			xmlParams.IqOutput = fIqOutput.ToXmlParams();
		
			return xmlParams;
		
		}
	}
}
