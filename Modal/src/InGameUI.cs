/*
 * Shows a floating "+NN" label whenever GameManager raises its extra-time event, and offers a way
 * back to the menu scene. The label template starts hidden, and each event spawns a temporary copy
 * that fades in and punches in scale. After two seconds the copy fades out and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityQuery;
using DG.Tweening;

public class InGameUI : SceneSingleton<InGameUI>
{
    [SerializeField]
    Text m_ExtraTimeText;

    [SerializeField]
    GameObject parentInGameUI;

    GameManager manager;

    void Start()
    {
        // Hides the template so only spawned copies are ever visible.
        m_ExtraTimeText.color = m_ExtraTimeText.color.WithAlpha(0);

        manager = SceneSingleton<GameManager>.Instance;

        manager.OnGetExtraTime += GameManager_OnGetExtraTime;
    }

    public void QuitToMainMenu()
    {
        // Time.timeScale persists across scene loads, so it is restored to 1 before leaving.
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync("Menu");
    }

    void GameManager_OnGetExtraTime(float arg0)
    {
        Text time = Instantiate(m_ExtraTimeText);

        time.transform.SetParent(m_ExtraTimeText.transform.parent, false);
        time.transform.SetAsLastSibling();

        // "+00" formats 5 as "+05" and 12.4 as "+12".
        time.text = arg0.ToString("+00");

        LeanTween.textColor(time.rectTransform, time.color.WithAlpha(1), 0.1f);
        time.transform.DOPunchScale(time.transform.localScale * 0.8f, 0.15f, 1, 1f);

        WaitFor(2).Then(() =>
        {
            LeanTween.textColor(time.rectTransform, time.color.WithAlpha(0), 0.1f).setOnComplete(() =>
            {
                Destroy(time.gameObject);
            });
        }).Done();
    }
}
