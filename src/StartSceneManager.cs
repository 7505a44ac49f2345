/*
 * Runs the title screen. A horizontal mouse drag longer than threshold, or a call to
 * StartButtonOnClick, starts one coroutine. The coroutine grows the start image, then swaps to a
 * panel of images that fade in and out one by one, and finally loads SampleScene. The cursor
 * switches texture while the mouse button is held, and Esc quits the application.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartSceneManager : MonoBehaviour
{
    [SerializeField]
    private GameObject startPanel;
    [SerializeField]
    private GameObject aniPanel;

    private Image startImage;

    Tween tween;
    Coroutine playing;

    [SerializeField]
    private float fadeInTime = 1f;
    [SerializeField]
    private float fadeOutTime = 1f;
    [SerializeField]
    private float stayTime = 2f;

    List<Image> aniImages = new List<Image>();

    Vector2 startPos;
    Vector2 endPos;
    [SerializeField] float threshold = 50f;

    Texture2D cursorTexture;
    Texture2D cursorClickTexture;

    void Start()
    {
        cursorTexture = Resources.Load<Texture2D>("Cursor");
        cursorClickTexture = Resources.Load<Texture2D>("ClickCursor");
        // Hotspot zero puts the click point at the texture's top-left corner.
        Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.ForceSoftware);

        // Each child of aniPanel must carry an Image, whose alpha is set to 0 so the sequence can
        // fade it in.
        if (aniPanel == null)
        {
            Debug.LogError("aniPanel is null");
        }
        else
        {
            // 遍历aniPanel的所有子物体
            foreach (Transform childTransform in aniPanel.transform)
            {
                // 获取Image组件
                Image image = childTransform.GetComponent<Image>();
                // 初始化透明度为0
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
                // 添加到列表
                aniImages.Add(image);
            }
        }


        if (startPanel == null)
        {
            Debug.LogError("startPanel is null");
            return;
        }
        // The start image must be the first child of startPanel; PlayAnimation scales it.
        startImage = startPanel.transform.GetChild(0).GetComponent<Image>();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Quit");
            Application.Quit();
        }
    
        if (Input.GetMouseButtonDown(0))
        {
            Cursor.SetCursor(cursorClickTexture, Vector2.zero, CursorMode.ForceSoftware);

            // The press position is kept so the release can measure the drag.
            startPos = Input.mousePosition;
        }
        
        if (Input.GetMouseButtonUp(0))
        {
            Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.ForceSoftware);

            endPos = Input.mousePosition;

            // 计算水平滑动长度
            float distance = endPos.x - startPos.x;

            // 取绝对值
            distance = Mathf.Abs(distance);
            // Only the x change counts; for example, a press at x=100 and release at x=170 gives
            // 70, which beats the default 50 and starts the intro.
            Debug.Log("distance:" + distance.ToString());

            // 判断滑动距离
            if (distance > threshold)
            {
                StartButtonOnClick();
            }
        }
    }


    public void StartButtonOnClick()
    {
        // A later drag while the intro plays starts no second run.
        if (playing == null) playing = StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        Vector3 originalScale = startImage.transform.localScale;
        // The image scales to 1 over fadeInTime, but the wait below lasts fadeInTime plus
        // fadeOutTime, 2 seconds with the defaults.
        tween = startImage.transform.DOScale(1F, fadeInTime).SetEase(Ease.Linear);

        yield return new WaitForSeconds(fadeInTime + fadeOutTime);

        // The tween is killed before the panels swap in case it is still running.
        tween.Kill();

        startPanel.SetActive(false);
        aniPanel.SetActive(true);

        int i = 0;
        float originalFadeInTime = fadeInTime;
        foreach (Image image in aniImages)
        {
            if (i == 0)
            {
                // The first image appears at once; every later one fades in over the original
                // fadeInTime. The field itself is changed, so it ends the loop at the original
                // value only when there are at least two images.
                fadeInTime = 0f;
            }
            else
            {
                fadeInTime = originalFadeInTime;
            }

            i++;

            tween = image.DOFade(1F, fadeInTime).SetEase(Ease.Linear);
            tween.OnComplete(() =>
            {
                // The fade-out waits stayTime after full opacity, then lasts fadeOutTime.
                tween = image.DOFade(0F, fadeOutTime).SetEase(Ease.Linear).SetDelay(stayTime);
            });

            // With the defaults, image one shows at t=0 and fades out from t=2. Image two starts
            // fading in at t=2, so each fade-in overlaps the previous fade-out.
            yield return new WaitForSeconds(fadeInTime + stayTime);
        }
        // This extra wait gives the last image's fade-out time to run before the scene changes.
        yield return new WaitForSeconds(fadeOutTime);
        tween.Kill();
        SceneManager.LoadScene("SampleScene");
    }
}
