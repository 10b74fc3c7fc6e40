/*
 * Plays the level-up celebration. On opening, it tweens in a row of glyphs one after another, then
 * shows the new level as digit sprites and spawns a level-up effect on the player object. If the
 * effect resource isn't cached locally, it is downloaded and ProcessDownLoaded spawns it
 * afterwards. Update drives the timed sequence from the start times set in PlayFont, and ResetShow
 * rewinds and hides everything after four seconds.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class MobLevelUpUI : UiBase {

    public XffectComponent mXComponent;
    public GameObject showObj;
    public GameObject[] showFont;
    public GameObject NumObj;
    public UISprite[] NumSpr;

    /// <summary>
    /// Index of the next glyph in showFont to animate.
    /// </summary>
    private int playOffect = 0;
    private float overTime = 4f;
    private float overcountTime = 0.15f;
    /// <summary>
    /// Seconds after opening before the level digits appear.
    /// </summary>
    private float showLevelTime = 2.5f;
    private float showTime = 0f;
    private float showCountTime = 0f;
    private int level;

    // Use this for initialization
    void Awake()
    {
        // The effect stays inactive until OpenWindow resets and activates it.
        mXComponent = gameObject.GetComponentInChildren<XffectComponent>();
        mXComponent.DeActive();
        ResetShow();
    }

    public override void OpenWindow()
    {
        PlayFont();
        level = GameClient.Instance.MyMainRole.mLevel;
        setLevel(level);
        mXComponent.gameObject.SetActiveRecursively(true);
        mXComponent.Reset();

        // A zero deathDelay keeps CreateEffect's timed destroy off. The effect is instead
        // destroyed when its current sprite animation ends, or at once if it has none.
        GameObject effect = CreateEffect("effect/Other_levelup.unity3D", Vector3.zero, 0);
        if (effect != null)
        {
            effect.name = "levelup";
            effect.transform.parent = GameClient.Instance.PlayerObject.transform;
            effect.transform.localPosition = Vector3.zero;
            exSpriteAnimation kSpriteAni = effect.GetComponentInChildren<exSpriteAnimation>();
            if (kSpriteAni != null)
                Destroy(effect, kSpriteAni.GetCurrentAnimation().length);
            else
                Destroy(effect);
        }
        else
        {
            // Queues a download of the resource from the resource address plus its relative path.
            // ProcessDownLoaded then spawns the effect the same way as above.
            List<sDownloadInfo> infos = new List<sDownloadInfo>();

            sDownloadInfo info = new sDownloadInfo();
            info.path = UnityNetWork.Instance.ResIPAddress + "effect/Other_levelup.unity3D";
            info.name = "effect/Other_levelup.unity3D";
            info.type = eDownloadResType.T_GameObject;
            info.callback = ProcessDownLoaded;
            infos.Add(info);
            DownLoadConfig.LoadMapResource(infos);
        }
    }

    public void ProcessDownLoaded(string name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
    {
        GameObject effect = CreateEffect("effect/Other_levelup.unity3D", Vector3.zero, 0);
        if (effect != null)
        {
            effect.name = "levelup";
            exSpriteAnimation kSpriteAni = effect.GetComponentInChildren<exSpriteAnimation>();
            effect.transform.parent = GameClient.Instance.PlayerObject.transform;
            effect.transform.localPosition = Vector3.zero;
            if (kSpriteAni != null)
                Destroy(effect, kSpriteAni.GetCurrentAnimation().length);
            else
                Destroy(effect);
        }
    }

    /// <summary>
    /// Returns null when the resource isn't held locally or doesn't instantiate as a GameObject.
    /// deathDelay acts only as a switch: any positive value destroys the effect after half of its
    /// first animation's length. In 2D mode, the main camera is assigned to its child sprite.
    /// </summary>
    public GameObject CreateEffect(string url, Vector3 pos, float deathDelay)
    {
        Object res = DownloadManager.Instance.GetLocalResource(url);
        if (res != null)
        {
            Global.DebugLog("Create Effect --> url =" + url);
            GameObject effect = Instantiate(res, pos, Quaternion.identity) as GameObject;
            if (effect == null)
            {
                return null;
            }
            exSpriteAnimation spAni = effect.GetComponent<exSpriteAnimation>();
            if (deathDelay > 0.0f)
            {
                Destroy(effect, spAni.animations[0].length / 2);
            }
            if (!GameClient.Instance.isGame3D)
            {
                Camera renderCamera = SceneManager.Instance.mMainCamera;

                exSprite sp = effect.GetComponentInChildren<exSprite>();
                if (sp != null)
                {
                    sp.renderCamera = renderCamera;
                }
            }
            return effect;
        }
        return null;
    }

    /// <summary>
    /// Records the start times that every timer in Update measures from, and starts the first glyph
    /// at once.
    /// </summary>
    private void PlayFont()
    {
        showObj.SetActive(true);
        playOffect = 0;
        showTime = Time.time;
        showCountTime = Time.time;
        if (showFont.Length > playOffect)
        {
            TweenPosition tp = showFont[playOffect].GetComponent<TweenPosition>();
            tp.Play(true);
            TweenColor tc = showFont[playOffect].GetComponent<TweenColor>();
            tc.Play(true);
            playOffect++;
        }
    }

    void Update()
    {
        if (showObj.activeSelf)
        {
            // After four seconds, the whole display is rewound and hidden.
            if (Time.time - showTime > overTime)
            {
                ResetShow();
                return;
            }
            // Each next glyph waits 0.15 s plus 0.02 s per glyph already started. The second glyph
            // starts 0.17 s after the first, and the third 0.19 s after that.
            if (showFont.Length > playOffect && Time.time - showCountTime > overcountTime + playOffect * 0.02f)
            {
                TweenPosition tp = showFont[playOffect].GetComponent<TweenPosition>();
                if (tp != null)
                {
                    tp.Play(true);
                }
                TweenColor tc = showFont[playOffect].GetComponent<TweenColor>();
                if (tc != null)
                {
                    tc.Play(true);
                }
                playOffect++;
                showCountTime = Time.time;
            }
            // The digits appear 2.5 s in, and the activeSelf check stops them from replaying.
            if (Time.time - showTime > showLevelTime && !NumObj.activeSelf)
            {
                NumObj.SetActive(true);
                Animation am = NumObj.GetComponent<Animation>();
                if (am != null)
                {
                    am.wrapMode = WrapMode.Once;
                    am.Play();
                }
                playOffect++;
            }
        }
    }

    void ResetShow()
    {
        for (int i = 0; i < showFont.Length; i++)
        {
            TweenPosition tp = showFont[i].GetComponent<TweenPosition>();
            if (tp != null)
            {
                tp.Reset();
                tp.enabled = false;
            }
            TweenColor tc = showFont[i].GetComponent<TweenColor>();
            if (tc != null)
            {
                tc.Reset();
                tc.enabled = false;
            }
            UISprite sp = showFont[i].GetComponent<UISprite>();
            if (sp != null)
            {
                // Zero alpha keeps the glyphs invisible until their color tweens run again.
                sp.color = new Color(1, 1, 1, 0);
            }
        }
        Animation am = NumObj.GetComponent<Animation>();
        if (am != null)
        {
            am.wrapMode = WrapMode.Once;
            am.Stop();
        }

        NumObj.SetActive(false);
        showObj.SetActive(false);
    }

    /// <summary>
    /// Picks one sprite per digit, so 27 uses LvN02 and LvN07. Levels below 10 hide the first
    /// sprite and set only the second.
    /// </summary>
    private void setLevel(int level)
    {
        if (level > 9)
        {
            NumSpr[0].enabled = true;
            NumSpr[0].spriteName = System.String.Format("LvN0{0}", level / 10);
            NumSpr[1].spriteName = System.String.Format("LvN0{0}", level % 10);
        }
        else
        {
            NumSpr[0].enabled = false;
            NumSpr[1].spriteName = System.String.Format("LvN0{0}", level);
        }
    }
}
