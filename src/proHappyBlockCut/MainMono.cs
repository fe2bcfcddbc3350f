/*
 * Acts as the scene entry point and the MonoBehaviour the managers receive through SetComponent
 * for scene references, coroutines and audio sources. Start seeds saved defaults on first run and
 * clones the audio pool. It then hands this component to MainManager, ToolsManager, DataManager
 * and UIManager and initialises them in that order, before showing the game panel and entering the
 * game. Afterwards Update and FixedUpdate forward each frame to MainManager, and two looping
 * coroutines drive its one-second and 0.05-second ticks. The remaining methods load images from
 * Resources, local files or URLs and assign them to RawImage or Button targets once loading ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
#pragma warning disable 0618

namespace proHappyBlockCut
{
    /// <summary>
    /// 游戏入口
    /// </summary>
    public class MainMono : MonoBehaviour
    {
        public Transform m_tranCanvas;
        /// <summary>
        /// Default parent for effects spawned by EffectHandle when no parent is passed.
        /// </summary>
        public Transform m_tranEffectGroup;
        public Transform m_tranBg;
        public Transform m_tranBoxGroup;
        public RenderTexture m_renGet;
        public RenderTexture m_renWin;

        public AudioSource m_auBG;
        /// <summary>
        /// Template whose GameObject CreateAudio clones AudioNumber times; the clones keep its
        /// AudioSource settings.
        /// </summary>
        public AudioSource m_auFront;
        public AudioSource m_auFrontLoop;
        public List<AudioSource> m_listAudio;
        public int AudioNumber; //当前播放个数 

        public TextAsset m_txtDataName;
        public TextAsset m_txtDataIcon;

        public Camera UICamera;

        public Color[] defaultHouseBgColor;

        /// <summary>
        /// 读取本地住宅图片
        /// </summary>
        /// <param name="index"></param>
        /// <param name="raw"></param>
        public void ReadPictrue(int index, RawImage raw)
        {
            __ReadPictrue(index, raw);
        }

        /// <summary>
        /// 读取网络图片
        /// </summary>
        /// <param name="pathf">地址</param>
        /// <param name="callback">回调</param>
        public void ReadNetImage(string pathf, Action<object> callback)
        {
            StartCoroutine(LoadImage(pathf, callback));
        }

        /// <summary>
        /// 读取胜利界面图片
        /// </summary>
        /// <param name="raw"></param>
        public void ReadWinPictrue(RawImage raw)
        {
            __ReadWinPictrue(raw);
        }

        /// <summary>
        /// 读取网络图片
        /// </summary>
        /// <param name="pathf">地址</param>
        /// <param name="size">大小</param>
        /// <param name="raw">节点</param>
        public void ReadNetImage2(string pathf, Vector2 size, RawImage raw)
        {
            StartCoroutine(GetText(pathf, size, raw));
        }

        public void CheckSDKButton(Button button, string url)
        {
            StartCoroutine(CheckSDKButtonCoroutine(button, url));
        }

        /// <summary>
        /// 初始化单例管理及绑定
        /// </summary>
        void Start()
        {
            //备份第一次存储数据
            if (PlayerPrefs.GetInt("MyBest") <= 0)
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so this block runs on a fresh
                // install. Setting MyBest to 1 at the end keeps it from resetting progress on
                // later launches.
                PlayerPrefs.SetInt("ToolsScore", 0);
                PlayerPrefs.SetInt("CurBoxType", 0);
                PlayerPrefs.SetInt("CurKnifeType", 0);
                PlayerPrefs.SetInt("CurTailType", 0);
                // Each of these strings holds nine comma-separated flags with only the first set
                // to 1.
                PlayerPrefs.SetString("HasBoxType", "1,0,0,0,0,0,0,0,0");
                PlayerPrefs.SetString("HasKnifeType", "1,0,0,0,0,0,0,0,0");
                PlayerPrefs.SetString("HasTailType", "1,0,0,0,0,0,0,0,0");
                PlayerPrefs.SetInt("UnlockBoxProgress", 0);
                PlayerPrefs.SetInt("CurLevel", 0);
                PlayerPrefs.SetInt("CurMap", 1);

                PlayerPrefs.SetInt("MyBest", 1);
            }
            // The pool is built before any manager is initialised, so m_listAudio is already
            // filled when the managers receive this component.
            CreateAudio();

            // Each manager gets this component before its Init runs, in the order Main, Tools,
            // Data, UI. The game panel is shown and EnterGame called only after all four are set
            // up.
            MainManager.Instance.SetComponent(this);
            MainManager.Instance.Init();

            ToolsManager.Instance.SetComponent(this);
            ToolsManager.Instance.Init();

            DataManager.Instance.SetComponent(this);
            DataManager.Instance.Init();

            UIManager.Instance.SetComponent(this);
            UIManager.Instance.Init();

            UIManager.Instance.ShowPanel<PanelGame>(panelLevel.Normal);
            MainManager.Instance.EnterGame();
            StartCoroutine(OnOneSecond());

            StartCoroutine(OnFixedTimeSecond());
            ToolsManager.Instance.PlayBgAudio(0, false);
        }

        private void FixedUpdate()
        {
            MainManager.Instance.InvokeFixedUpdate();
        }

        void Update()
        {
            MainManager.Instance.InvokeUpdate();
        }

        /// <summary>
        /// 1秒计时器
        /// </summary>
        /// <returns></returns>
        IEnumerator OnOneSecond()
        {
            while (true)
            {
                // WaitForSeconds uses scaled time and resumes on a frame, so ticks pause while
                // timeScale is 0 and can arrive late at low frame rates.
                yield return new WaitForSeconds(1);
                MainManager.Instance.InvokeOneSecond();
            }
        }

        /// <summary>
        /// 0.05秒物理指定帧更新
        /// </summary>
        /// <returns></returns>
        IEnumerator OnFixedTimeSecond()
        {
            while (true)
            {
                // Nominally 20 ticks per second, but never more than one per frame, so below 20
                // frames per second the ticks fall behind.
                yield return new WaitForSeconds(0.05f);
                MainManager.Instance.InvokeFixedTime();
            }
        }

        /// <summary>
        /// 读取本地住宅图片
        /// </summary>
        /// <param name="index"></param>
        private void __ReadPictrue(int index, RawImage raw)
        {
            // Example: index 5 first tries Resources "LobbyPicture/house5"; index 40 skips
            // Resources and loads House40.jpg from persistentDataPath.
            if (!__GetHouseDefault(index, raw))
            {
                string text = "file:///" + Application.persistentDataPath + "/House" + index + ".jpg";
                StartCoroutine(LoadImage(text,raw));
            }
        }

        /// <summary>
        /// 取得本地最先住宅图片
        /// </summary>
        /// <param name="index"></param>
        /// <param name="raw"></param>
        private bool __GetHouseDefault(int index,RawImage raw)
        {
            // Indices above 36 are never looked up in Resources; negative ones still are.
            if (index <= 36)
            {
                Texture texture = Resources.Load("LobbyPicture/house" + index) as Texture;
                if (raw != null)
                {
                    // raw is assigned even when the load returned null, so a missing resource
                    // clears raw before the file fallback runs.
                    raw.texture = texture;
                }
                if (texture != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 读取胜利界面图片
        /// </summary>
        /// <param name="raw"></param>
        private void __ReadWinPictrue(RawImage raw)
        {
            string text = "file:///" + Application.persistentDataPath + "/Win.jpg";
            StartCoroutine(LoadImage(text,raw));
        }

        public IEnumerator LoadImage(string path, RawImage callback)
        {
            using (WWW www = new WWW(path))
            {
                yield return www;
                // An error and an unfinished request both fall back to the same default texture
                // from Resources. A null RawImage makes the call a download with no visible
                // effect.
                if (www.error != null)
                {
                    if (callback != null)
                    {
                        Texture tex = Resources.Load("Default/6666667") as Texture;
                        callback.texture = tex;
                    }
                }
                else if (www.isDone)
                {
                    if (callback != null)
                    {
                        callback.texture = www.texture;
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        Texture tex = Resources.Load("Default/6666667") as Texture;
                        callback.texture = tex;
                    }
                }
            }
        }

        IEnumerator LoadImage(string pathf, Action<object> callback)
        {
            using (WWW www = new WWW(pathf))
            {
                yield return www;
                // Only success reaches the callback, with the Texture2D passed as object; on
                // failure the callback is never invoked.
                if (www.error == null && www.isDone)
                {
                    if (callback != null)
                    {
                        callback.Invoke(www.texture);
                    }
                }
            }
        }

        IEnumerator GetText(string pathf, Vector2 size, RawImage raw)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(pathf))
            {
                yield return www.Send();
                // On a network or HTTP error raw keeps its current texture.
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    // The size only sets the initial texture dimensions, since Texture2D.LoadImage
                    // resizes the texture to the decoded image.
                    int width = (int)size.x;
                    int height = (int)size.y;
                    byte[] bytes = www.downloadHandler.data;
                    Texture2D texture = new Texture2D(width, height);
                    texture.LoadImage(bytes);
                    yield return new WaitForSeconds(0.01f);
                    raw.texture = texture;
                    yield return new WaitForSeconds(0.01f);
                    // Runs only after the new texture is assigned to raw, so Unity unloads assets
                    // no longer referenced while raw's new texture stays in use.
                    Resources.UnloadUnusedAssets();
                }
            }
        }

        private void CreateAudio()
        {
            m_listAudio = new List<AudioSource>();
            // An AudioNumber of 0 or less leaves the pool empty. Each clone is parented to this
            // object, so it lives as long as the entry point.
            for (int i = 0; i < AudioNumber; i++)
            {
                GameObject newAudio = Instantiate(m_auFront.gameObject);
                if(newAudio != null)
                {
                    AudioSource audio = newAudio.GetComponent<AudioSource>();
                    newAudio.transform.SetParent(transform);
                    m_listAudio.Add(audio);
                }
            }
        }
        private IEnumerator CheckSDKButtonCoroutine(Button button, string url)
        {
            using (WWW targetFile = new WWW(url))
            {
                // Polls isDone once per frame until the download ends. A failed download leaves
                // the button's image as it was.
                yield return new WaitUntil(() => targetFile.isDone);
                if (targetFile.error != null) yield break;

                Texture2D texture = targetFile.texture;
                // The sprite covers the whole downloaded texture with its pivot at the centre.
                // SetNativeSize then sizes the Image to the texture's pixel dimensions.
                Sprite sprite = Sprite.Create(targetFile.texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                // The button needs an Image on its own GameObject for the downloaded picture to be
                // shown.
                Image buttonImage = button.GetComponent<Image>();

                buttonImage.sprite = sprite;
                buttonImage.SetNativeSize();

                // Only the button's own active flag is set; if a parent is inactive, the button
                // stays hidden.
                if (!button.gameObject.activeInHierarchy)
                {
                    button.gameObject.SetActive(true);
                }
            }
        }

    }
}
