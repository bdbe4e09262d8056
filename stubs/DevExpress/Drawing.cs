// Stand-in for DevExpress's drawing settings, not the real library: it only holds the engine
// that the caller picks.
namespace DevExpress.Drawing
{
    public enum DrawingEngine
    {
        Default,
        GdiPlus,
        Skia
    }

    public static class Settings
    {
        public static DrawingEngine DrawingEngine { get; set; }
    }
}
