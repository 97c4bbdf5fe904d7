// Stand-in for the WebGL Input plug-in: the component type that a web build adds to an input field (nothing to do off the web).
namespace WebGLSupport
{
    public class WebGLInput : UnityEngine.MonoBehaviour
    {
    }
}
