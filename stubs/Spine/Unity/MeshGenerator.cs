// Stand-in for spine-unity's MeshGenerator (runtime not available here): only named by MeshGeneratorBuffers; no mesh is built.
namespace Spine.Unity
{
    public class MeshGenerator
    {
    }
}
