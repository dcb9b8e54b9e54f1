/*
 * Stand-in for FFImageLoading.Transformations' CircleTransformation: it names the circular crop
 * that a renderer would apply; nothing is drawn here.
 */
namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }

        public string Key => "Circle," + BorderSize + "," + BorderHexColor;
    }
}
