/*
 * Holds one exposure request that TakeSGPImage fills and TakeImage posts. X, Y, Width and Height
 * are set only for subframes, and TakeSGPImage never sets Gain or Speed.
 */
namespace SGPClientCameraNS
{
    class SgImage
    {
        public int BinningMode { get; set; }
        public string Iso { get; set; }
        public float ExposureLength { get; set; }
        public string Gain { get; set; }
        public string Speed { get; set; }
        public string FrameType { get; set; }
        public string Path { get; set; }
        public bool UseSubframe { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
