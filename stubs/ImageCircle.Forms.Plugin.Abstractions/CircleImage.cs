// Stand-in for the ImageCircle plug-in: the circle clip is the renderer's, so this is a plain Image.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
