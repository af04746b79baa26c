namespace UnifyTool.Module.Configuration.ViewModels
{
    /// <summary>
    /// A point on the drawing canvas.
    /// </summary>
    public class MyPoint
    {
        public double XPoint { get; set; }

        public double YPoint { get; set; }
    }
}
