// Stand-in for the Shapes2D asset's Shape renderer: it holds its fill colours; nothing is drawn.
using UnityEngine;

namespace Shapes2D
{
    public class Shape : Component
    {
        public ShapeSettings settings = new ShapeSettings();
    }

    public class ShapeSettings
    {
        public Color fillColor = Color.white;
        public Color fillColor2 = Color.black;
    }
}
