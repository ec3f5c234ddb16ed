// Stand-in for Unity UI Extensions' UILineRenderer: a UI graphic drawing a line through its points; the points are kept, nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        public Vector2[] Points { get; set; }
    }
}
