namespace SNA2009
{
    /// <summary>
    /// One 12-byte entry of the calibration buffer index, as HEADERCalbuffer reads it.
    /// </summary>
    public class TABIDX
    {
        public byte Tipo;
        public byte Free;
        public byte Idx;
        public byte Nmax;
        public ushort Point;
        public uint Freq;
    }
}
