using System.Windows.Media;

namespace UnifyTool.Module.Configuration.ViewModels
{
    /// <summary>
    /// One detection zone of a motion editor: its label and rule name, colour, corner points in
    /// canvas units and the rule settings sent with it.
    /// </summary>
    public class PolygonInfo
    {
        public string StrName { get; set; }

        /// <summary>
        /// The rule name; an empty one marks a zone that is not in use.
        /// </summary>
        public string NickName { get; set; }

        public Brush ItmColor { get; set; }

        public bool Armed { get; set; }

        public int ItemSize { get; set; }

        public int Sensitivityame { get; set; }

        /// <summary>
        /// True once the zone holds points read from or drawn for the camera.
        /// </summary>
        public bool CurrentSetData { get; set; }

        public PointCollection LstPoints { get; set; }

        /// <summary>
        /// Seconds an object must stay in the zone before it is reported.
        /// </summary>
        public double DetectTime { get; set; }

        public string[] ClassFilter { get; set; }
    }
}
