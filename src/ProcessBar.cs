/*
 * Loading bar window that hands DownloadManager a reference to itself in Awake. While a download
 * runs, Update eases the slider toward the manager's reported progress; otherwise it fills the
 * slider to 1. Nothing is shown or moved until the manager reports m_bLoadingGameResOK.
 */
using UnityEngine;
using ObneTra;
public class ProcessBar : UiBase
{
    public GameObject background;
    private UISlider script;
    private UISprite[] m_RunNpcs;
    private DownloadManager m_DManager = null;

    private float m_fTime = 0.0f;
    private float m_Value = 0.0f;

    private bool m_bShow = false;
    private float m_StartTime = 0.0f;

    void Awake()
    {
        m_DManager = ObneTra.DownloadManager.Instance;
            m_DManager.m_ProcessBar = this;
            
        script = gameObject.GetComponentInChildren<UISlider>();
        m_RunNpcs = gameObject.GetComponentsInChildren<UISprite>();
        SetEnable(false);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        SetEnable(true);

        m_StartTime = Time.time;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (script)
        {
            script.sliderValue = 0.0f;
        }
    }

    public void SetEnable(bool enable)
    {
        if (!m_DManager.m_bLoadingGameResOK)
        {
            return;
        }

        // m_bShow starts false, so the SetEnable(false) call in Awake changes nothing.
        if (m_bShow == enable) return;

        foreach (UISprite go in m_RunNpcs)
        {
            go.enabled = enable;
        }

        m_bShow = enable;


        if (background)
        {
            foreach (UISprite go in background.GetComponentsInChildren<UISprite>())
            {
                go.enabled = enable;
            }
        }
    }

    public void StartProcessBar()
    {
        Global.DebugLog("StartProcessBar IN");
        script.sliderValue = 0.01f;
    }

    void Update()
    {
        if (m_DManager == null || !m_DManager.m_bLoadingGameResOK)
        {
            return;
        }
        
        float fTemp = 0.01f;
        if (m_DManager.GetDownLoadingState())
        {
            SetEnable(true);
                
            fTemp = m_DManager.m_fCurDownLoadProcess;
            m_Value = fTemp;
            if (script.sliderValue < m_Value)
            {
                // Closes 0.8% of the gap each frame: with the slider at 0.2 and a target of 0.7,
                // it moves by 0.004.
                script.sliderValue += 0.008f * (m_Value - script.sliderValue);
            }
            else if (m_Value < 0.99f)
            {
                // Once caught up, the slider creeps on by 0.005 per frame while the reported value
                // is under 0.99.
                script.sliderValue += 0.005f;
            }
        }
        else
        {
            if (m_fTime < 0.0f)
            {
                m_fTime = Time.time;
            }
            if (script.sliderValue < 1.0f)
            {
                // Without a download the bar fills by 0.02 per frame, taking 50 frames from empty
                // to full.
                script.sliderValue += 0.02f;
                m_fTime = Time.time;
            }
            else if (Time.time - m_fTime > 0.2f)
            {
                m_fTime = -0.001f;
            }
        }
    }
}
