/*
 * Reads a fixed-layout calibration header from a byte buffer: 16 serial bytes, 48 further bytes,
 * then 75 twelve-byte index records starting at offset 64. The parameterless constructor allocates
 * the arrays but leaves TabIdx with no entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SNA2009
{
	public class HEADERCalbuffer : Component
	{
		public byte[] SN;
		public byte[] Free;
		public List<TABIDX> TabIdx;
		private Container components;

		public HEADERCalbuffer(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// The highest index read is 961, so cal_buffer needs at least 962 bytes or an
		/// IndexOutOfRangeException is thrown.
		/// </summary>
		public HEADERCalbuffer(byte[] cal_buffer)
		{
			this.InitializeComponent();
			this.SN = new byte[16];
			this.Free = new byte[48];
			this.TabIdx = new List<TABIDX>(75);
			checked
			{
				for (int i = 0; i < 16; i = i + 1)
				{
					this.SN[i] = cal_buffer[i];
				}
				for (int i = 0; i < 48; i = i + 1)
				{
					this.Free[i] = cal_buffer[i + 16];
				}
				for (int i = 0; i < 75; i = i + 1)
				{
					this.TabIdx.Add(new TABIDX());
				}
				for (int i = 0; i < 75; i = i + 1)
				{
					// Record i starts at 64 + 12*i (record 2 at 88): offsets 0 to 3 are single
					// bytes, 4 to 5 Point, 6 to 9 Freq, and the last two bytes are not read.
					this.TabIdx[i].Tipo = cal_buffer[i * 12 + 64];
					this.TabIdx[i].Free = cal_buffer[i * 12 + 65];
					this.TabIdx[i].Idx = cal_buffer[i * 12 + 66];
					this.TabIdx[i].Nmax = cal_buffer[i * 12 + 67];
					byte[] pointBytes = new byte[] { cal_buffer[i * 12 + 68], cal_buffer[i * 12 + 69] };
					byte[] freqBytes = new byte[] { cal_buffer[i * 12 + 70], cal_buffer[i * 12 + 71], cal_buffer[i * 12 + 72], cal_buffer[i * 12 + 73] };
					// BitConverter uses the host's byte order.
					this.TabIdx[i].Point = BitConverter.ToUInt16(pointBytes, 0);
					this.TabIdx[i].Freq = BitConverter.ToUInt32(freqBytes, 0);
				}
			}
		}

		public HEADERCalbuffer()
		{
			this.InitializeComponent();
			this.SN = new byte[16];
			this.Free = new byte[48];
			this.TabIdx = new List<TABIDX>(75);
		}

		private void DisposeComponents()
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeComponents();
				}
				finally
				{
					// The finally block makes base disposal run even if disposing the container
					// throws.
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
