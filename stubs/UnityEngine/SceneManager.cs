// Stand-in for Unity's SceneManager: scenes are builders the host registered; loads happen at the start of the next frame.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.RequestLoad(Engine.scenes.FirstOrDefault(s => s.Value.index == sceneBuildIndex).Key ?? "#" + sceneBuildIndex);
    }
}
