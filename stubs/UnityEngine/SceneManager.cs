// Stands in for UnityEngine.SceneManagement: the code only imports the namespace; scenes load through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
