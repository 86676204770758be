/*
 * Static, stateless helpers that turn bandwidth, guard interval and carrier counts into MHz
 * values, a bundle count and a sample rate. GetT supplies a Num/Den pair per bandwidth and GetDx a
 * step per guard interval. C2Bandwidth2FreqMHz, NumDx2FreqMHz and Notch2MHz all pass carrier
 * counts through NumCarriers2FreqMHz.
 */
using System.Security.Permissions;
using C2Config;

namespace C2Utils
{
	public class C2Calcs
	{
		public static void GetT(tBandwidth bw, ref Frac T)
		{
			// T is zeroed first, so a bandwidth outside these four cases leaves 0/0.
			// NumCarriers2FreqMHz then returns NaN, because it divides 0.0 by 0.
			T.Num = 0;
			T.Den = 0;

			switch (bw)
			{
				case tBandwidth.bw_5:
					T.Num = 7;
					T.Den = 40;
					break;
				
				case tBandwidth.bw_6:
					T.Num = 7;
					T.Den = 48;
					break;
				
				case tBandwidth.bw_7:
					T.Num = 1;
					T.Den = 8;
					break;

				case tBandwidth.bw_8:
					T.Num = 7;
					T.Den = 64;
					break;
			}
		}

		public static int GetTu()
		{
			return 4096;
		}
	
		public static int GetDelta(tGuardItv gi)
		{
			switch (gi)
			{
				case tGuardItv.gi_1_128:
					return  32;
				
				case tGuardItv.gi_1_64:
					return  64;

				// Guard intervals other than the two listed return -1.
				default:
					return -1;
				
			}
		}

		public static int GetDx(tGuardItv gi)
		{
			switch (gi)
			{
				case tGuardItv.gi_1_128:
					return  24;

				case tGuardItv.gi_1_64:
					return  12;

				default:
					return -1;

			}
		}

		public static double NumCarriers2FreqMHz(tBandwidth bw, int numCarriers)
		{
			Frac T = new Frac();
			C2Calcs.GetT(bw, ref T);
			// Carrier count times Den over Num times 4096; for 8 MHz (T = 7/64 us), 4096 carriers give
			// 4096*64/(7*4096) = 9.14 MHz.
			return ((double)(T.Den * numCarriers)) / (T.Num * C2Calcs.GetTu());

		}

		
		public static double C2Bandwidth2FreqMHz(tBandwidth bw, tGuardItv gi, int c2Bw)
		{
			// (c2bw * dx) + 1, Carrier 0 is suppressed in C2 signals
			int dx = C2Calcs.GetDx(gi);
			// Example at 8 MHz with gi_1_64 and c2Bw 10: 12*10+1 = 121 carriers, and
			// 121*64/(7*4096) is about 0.27 MHz.
			return NumCarriers2FreqMHz(bw, (dx * c2Bw) + 1); 
		}

		public static int C2Bandwidth2NumBundled(tGuardItv gi, int c2Bw)
		{
			int dx = C2Calcs.GetDx(gi);
			// Integer division; with gi_1_128 and c2Bw 100 this gives (2400+3759)/3584 = 1.
			// C2GetSampRate repeats this formula, so the two must change together.
			return (dx * c2Bw + 3759) / 3584;
		}

		public static void C2GetSampRate(tBandwidth bw, tGuardItv gi, int c2Bw, ref Frac sr)
		{
			int dx = C2Calcs.GetDx(gi);
			int numBundled = (dx * c2Bw + 3759) / 3584;
			
			Frac T = new Frac();
			C2Calcs.GetT(bw, ref T);
			// The result is Den*numBundled*1000000 over Num; at 8 MHz with one bundle that is
			// 64000000/7.
			sr.Num = (T.Den * numBundled) * 1000000;
			sr.Den = T.Num;
		}


		public static double NumDx2FreqMHz(tBandwidth bw, tGuardItv gi, int numDx)
		{
			int dx = C2Calcs.GetDx(gi);
			return C2Calcs.NumCarriers2FreqMHz(bw, dx * numDx);
		}

		/// <summary>
		/// The two results are written through pointers, so callers need an unsafe context and
		/// valid targets.
		/// </summary>
		public static unsafe void Notch2MHz(int startFreq, tBandwidth tBw, tGuardItv gi, 	
														int notchStart, int notchwidth,
														double *notchStartMHz, double *notchWidthMHz)
		{
			int dx = C2Calcs.GetDx(gi);

			// The width count simplifies to notchwidth*dx - 1; with dx 24 and notchwidth 2 it is
			// 47 carriers.
			int arrayPosStart = startFreq + dx * notchStart + 1;

			*notchStartMHz = NumCarriers2FreqMHz(tBw, arrayPosStart);
			*notchWidthMHz = NumCarriers2FreqMHz(tBw,  (notchStart + notchwidth) * dx - arrayPosStart + startFreq);
		}


		public static int GetLdata()
		{
			return 448; 
		}

	}
}
