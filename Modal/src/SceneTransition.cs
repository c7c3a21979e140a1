/*
 * Fades a UI image to opaque, loads a scene by name or build index, fades it clear again, then
 * destroys its own object. LoadScene stores the target in the shared scene field before starting
 * the chain. Update must tick the promise timer every frame so the load wait can resolve.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using DG.Tweening;

public class SceneTransition : AssetSingleton<SceneTransition>
{
    [SerializeField]
    Image m_Image;
    [SerializeField]
    float darkenTime = 1;
    [SerializeField]
    float clearTime = 1;

    /// <summary>
    /// Holds a scene name or build index; LoadScene sets it and Load reads it.
    /// </summary>
    private object scene;
    readonly PromiseTimer timer = new PromiseTimer();

    public float ClearTime { get => clearTime; set => clearTime = value; }

    private void Update()
    {
        timer.Update(Time.deltaTime);
    }

    void PerformTransition()
    {
        PerformDarken()
            .Then(() => Load())
            .Then(() => PerformClear())
            .Then(() => Destroy(gameObject))
            .Done();
    }

    IPromise PerformDarken()
    {
        // SetUpdate(true) runs the fade on unscaled time, so it still plays while Time.timeScale
        // is zero.
        return new Promise((sucess, fail) =>
            DOTween.ToAlpha(() => m_Image.color, (value) => m_Image.color = value, 1, darkenTime).SetUpdate(true).OnComplete(() => sucess.Invoke()));
    }

    IPromise PerformClear()
    {
        return new Promise((sucess, fail) =>
            DOTween.ToAlpha(() => m_Image.color, (value) => m_Image.color = value, 0, clearTime).SetUpdate(true).OnComplete(() => sucess.Invoke()));
    }

    IPromise Load()
    {
        AsyncOperation op = null;

        if (scene is int)
            op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((int)scene);
        else if (scene is string)
            op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((string)scene);

        // Polled once per frame through Update, this resolves when the async load reports done.
        return timer.WaitUntil(data => op.isDone);
    }

    private void OnEnable()
    {
        // The image is made the last sibling so it draws above the other UI.
        transform.SetAsLastSibling();
        // The overlay is kept alive through the scene load so the clear fade can play in the new
        // scene.
        DontDestroyOnLoad(gameObject);
    }

    public static void LoadScene(string sceneName)
    {
        Instance.scene = sceneName;
        Instance.PerformTransition();
    }

    public static void LoadScene(int sceneIndex)
    {
        Instance.scene = sceneIndex;
        Instance.PerformTransition();
    }
}
